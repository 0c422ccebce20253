using System;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.CDR.Planning;

namespace Welririx.CDR.Project
{
	/// <summary>
	/// A status of planning conditions; while its text is editable a condition may be deleted.
	/// </summary>
	public interface IPlanningConditionStatus : IComponent
	{
		int PlanningConditionStatusKey { get; set; }
		string Code { get; set; }
		bool IsConditionTextEditable { get; set; }
	}

	/// <summary>
	/// A change of the status of a planning condition.
	/// </summary>
	public interface IPlanningConditionLogEntry : IComponent
	{
		int PlanningConditionLogEntryKey { get; set; }
		IPlanningCondition PlanningCondition { get; }
		IPlanningConditionStatus Status { get; }
		DateTime LogDateTime { get; set; }
	}

	public interface IPlanningConditionLogEntryCollection : IComponentCollection
	{
	}

	/// <summary>
	/// A planning condition on a project application: a condition of the planning application it
	/// comes under (PlanningApplication), or one of its own.
	/// </summary>
	public partial interface IPlanningCondition : IComponent
	{
		int PlanningConditionKey { get; set; }
		IProjectApplication ProjectApplication { get; }
		IPlanningApplication PlanningApplication { get; }
		IPlanningConditionStatus Status { get; }
		string ConditionText { get; set; }
		IPlanningConditionLogEntryCollection PlanningConditionLogEntries { get; }
	}

	/// <summary>
	/// The planning conditions of a project application: set ProjectApplication, then Load.
	/// </summary>
	public partial interface IPlanningConditionCollection : IComponentCollection
	{
		int ProjectApplication { get; set; }
	}

	public class PlanningConditionStatus : BusinessComponent, IPlanningConditionStatus
	{
		#region Properties
		public int PlanningConditionStatusKey { get { return Get<int>(); } set { Set(value); } }
		public string Code { get { return Get<string>(); } set { Set(value); } }
		public bool IsConditionTextEditable { get { return Get<bool>(); } set { Set(value); } }
		#endregion
	}

	public class PlanningConditionLogEntry : BusinessComponent, IPlanningConditionLogEntry
	{
		#region Properties
		public int PlanningConditionLogEntryKey { get { return Get<int>(); } set { Set(value); } }
		public IPlanningCondition PlanningCondition { get { return Ref<IPlanningCondition>(); } }
		public IPlanningConditionStatus Status { get { return Ref<IPlanningConditionStatus>(); } }
		public DateTime LogDateTime { get { return Get<DateTime>(); } set { Set(value); } }
		#endregion
	}

	public class PlanningConditionLogEntryCollection : ComponentCollection<PlanningConditionLogEntry>, IPlanningConditionLogEntryCollection
	{
	}

	public partial class PlanningCondition : BusinessComponent, IPlanningCondition
	{
		#region Properties
		public int PlanningConditionKey { get { return Get<int>(); } set { Set(value); } }
		public IProjectApplication ProjectApplication { get { return Ref<IProjectApplication>(); } }
		public IPlanningApplication PlanningApplication { get { return Ref<IPlanningApplication>(); } }
		public IPlanningConditionStatus Status { get { return Ref<IPlanningConditionStatus>(); } }
		public string ConditionText { get { return Get<string>(); } set { Set(value); } }
		public IPlanningConditionLogEntryCollection PlanningConditionLogEntries { get { return Children<IPlanningConditionLogEntryCollection>(); } }
		#endregion
	}

	public partial class PlanningConditionCollection : ComponentCollection<PlanningCondition>, IPlanningConditionCollection
	{
		#region Filters
		/// <summary>The key of the application whose planning conditions are loaded.</summary>
		public int ProjectApplication { get { return Filter<int>(); } set { SetFilter(value); } }
		#endregion
	}
}
