using System;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.CDR.Project
{
	/// <summary>
	/// The capacity in which an applicant acts on a project application (e.g. AGENT).
	/// </summary>
	public interface ICapacity : IComponent
	{
		int CapacityKey { get; set; }
		string Code { get; set; }
		string Description { get; set; }
	}

	public class Capacity : BusinessComponent, ICapacity
	{
		#region Properties
		public int CapacityKey { get { return Get<int>(); } set { Set(value); } }
		public string Code { get { return Get<string>(); } set { Set(value); } }
		public string Description { get { return Get<string>(); } set { Set(value); } }
		#endregion
	}
}
