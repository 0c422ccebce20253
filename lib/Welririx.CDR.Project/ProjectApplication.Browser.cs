using System;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.CDR.Project
{
	/// <summary>
	/// The application as the browser information shows it (job 33): its changes of status and
	/// milestone.
	/// </summary>
	public partial interface IProjectApplication
	{
		IStatusLogCollection StatusLogs { get; }
	}

	public partial class ProjectApplication
	{
		#region Collections
		/// <summary>The changes of the status and milestone of the application.</summary>
		public IStatusLogCollection StatusLogs { get { return Children<IStatusLogCollection>(); } }
		#endregion
	}
}
