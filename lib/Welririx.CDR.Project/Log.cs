using System;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.CDR.Project
{
	/// <summary>
	/// An entry of the event log of a project application: what happened, when.
	/// </summary>
	public interface ILog : IComponent
	{
		int LogKey { get; set; }
		IProjectApplication ProjectApplication { get; }
		DateTime LogDateTime { get; set; }
		string EventType { get; set; }
		string Comments { get; set; }
		Result AddLog();
		Result UpdateLog();
	}

	/// <summary>
	/// The event log of an application.
	/// </summary>
	public interface ILogCollection : IComponentCollection
	{
	}

	public class Log : BusinessComponent, ILog
	{
		#region Properties
		public int LogKey { get { return Get<int>(); } set { Set(value); } }
		public IProjectApplication ProjectApplication { get { return Ref<IProjectApplication>(); } }
		public DateTime LogDateTime { get { return Get<DateTime>(); } set { Set(value); } }
		public string EventType { get { return Get<string>(); } set { Set(value); } }
		public string Comments { get { return Get<string>(); } set { Set(value); } }
		#endregion

		#region Business methods
		/// <summary>
		/// Saves a new entry of the application's log; without a date it is dated now.
		/// </summary>
		public Result AddLog()
		{
			if (ForeignKey("ProjectApplication") <= 1) return new Result(this, 2015, ResultSeverity.Error, "The log entry has no application.");
			if (LogDateTime == DateTime.MinValue) LogDateTime = ServerApplication.GetDateNow();
			return Add();
		}

		public Result UpdateLog()
		{
			return Update();
		}
		#endregion
	}

	public class LogCollection : ComponentCollection<Log>, ILogCollection
	{
	}
}
