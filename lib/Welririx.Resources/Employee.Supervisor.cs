using System;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.Resources
{
	/// <summary>
	/// Whether the employee is a supervisor (one who may approve what needs a supervisor's
	/// approval) and until when the employee may act (no date: always).
	/// </summary>
	public partial interface IEmployee
	{
		bool IsSupervisor { get; set; }
		DateTime ExpireDate { get; set; }
	}

	public partial class Employee
	{
		#region Properties
		public bool IsSupervisor { get { return Get<bool>(); } set { Set(value); } }
		/// <summary>
		/// The last day the employee may act; DateTime(1,1,1) (no date) means no expiry.
		/// </summary>
		public DateTime ExpireDate { get { return Get<DateTime>(); } set { Set(value); } }
		#endregion
	}
}
