using System;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.CDR.Project
{
	/// <summary>
	/// The number of an approval: 1 (no record) for one not given yet; the change of applicants
	/// sets it back to 1 for the next application of several.
	/// </summary>
	public partial interface ISupervisorApproval
	{
		int SupervisorApprovalKey { get; set; }
	}

	public partial class SupervisorApproval
	{
		#region Properties
		public int SupervisorApprovalKey { get { return Get<int>(); } set { Set(value); } }
		#endregion
	}
}
