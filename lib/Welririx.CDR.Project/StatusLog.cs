using System;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.CDR.Project
{
	/// <summary>
	/// A change of the status and milestone of an application: from and to which, by whom, when,
	/// and the comments the user gave (the change page binds StatusLog.Comments).
	/// </summary>
	public interface IStatusLog : IComponent
	{
		int StatusLogKey { get; set; }
		IProjectApplication ProjectApplication { get; set; }
		IProjectStatusCode OldStatus { get; set; }
		IProjectStatusCode NewStatus { get; set; }
		IProcessState OldProcessState { get; set; }
		IProcessState NewProcessState { get; set; }
		string Comments { get; set; }
		string UserName { get; set; }
		DateTime LogDateTime { get; set; }
		Result AddStatusLog();
	}

	/// <summary>
	/// The status changes of an application (filter ProjectApplication: its key).
	/// </summary>
	public interface IStatusLogCollection : IComponentCollection
	{
		int ProjectApplication { get; set; }
	}

	public class StatusLog : BusinessComponent, IStatusLog
	{
		#region Properties
		public int StatusLogKey { get { return Get<int>(); } set { Set(value); } }
		public IProjectApplication ProjectApplication { get { return Ref<IProjectApplication>(); } set { SetRef(value); } }
		public IProjectStatusCode OldStatus { get { return Ref<IProjectStatusCode>(); } set { SetRef(value); } }
		public IProjectStatusCode NewStatus { get { return Ref<IProjectStatusCode>(); } set { SetRef(value); } }
		public IProcessState OldProcessState { get { return Ref<IProcessState>(); } set { SetRef(value); } }
		public IProcessState NewProcessState { get { return Ref<IProcessState>(); } set { SetRef(value); } }
		public string Comments { get { return Get<string>(); } set { Set(value); } }
		/// <summary>The user who made the change (or the supervisor who approved it).</summary>
		public string UserName { get { return Get<string>(); } set { Set(value); } }
		public DateTime LogDateTime { get { return Get<DateTime>(); } set { Set(value); } }
		#endregion

		#region Business methods
		/// <summary>Adds the change as a new row; it must name its application.</summary>
		public Result AddStatusLog()
		{
			if (ForeignKey("ProjectApplication") <= 1) return new Result(this, 2017, ResultSeverity.Error, "The status change has no application.");
			return Add();
		}
		#endregion
	}

	public class StatusLogCollection : ComponentCollection<StatusLog>, IStatusLogCollection
	{
		public int ProjectApplication { get { return Filter<int>(); } set { SetFilter(value); } }
	}
}
