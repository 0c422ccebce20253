using System;
using Welririx.Core;
using Welririx.Core.AccessControl;
using Welririx.Core.Business;

namespace Welririx.CDR.Project
{
	/// <summary>
	/// The approval a supervisor gives on a page: the supervisor's user, entered by user name
	/// (SupervisorApproval.Supervisor.UserName) and loaded with Supervisor.Load(). It is kept on
	/// the page only, in no table.
	/// </summary>
	public partial interface ISupervisorApproval : IComponent
	{
		IAccessUser Supervisor { get; set; }
	}

	public partial class SupervisorApproval : BusinessComponent, ISupervisorApproval
	{
		#region Properties
		/// <summary>The supervisor's user; Clear() empties it.</summary>
		public IAccessUser Supervisor { get { return Ref<IAccessUser>(); } set { SetRef(value); } }
		#endregion
	}
}
