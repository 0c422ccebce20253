using System;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.CDR.Project
{
	/// <summary>
	/// A supervisor's override of an application's milestone: the milestone the application is at
	/// (MilestoneFrom) and the one the override moves it to (MilestoneTo), shown on the override
	/// page.
	/// </summary>
	public partial interface ISupervisorApproval
	{
		IApplicationProcessState MilestoneFrom { get; }
		IApplicationProcessState MilestoneTo { get; }
	}

	public partial class SupervisorApproval
	{
		#region Properties
		public IApplicationProcessState MilestoneFrom { get { return Ref<IApplicationProcessState>(); } }
		public IApplicationProcessState MilestoneTo { get { return Ref<IApplicationProcessState>(); } }
		#endregion
	}
}
