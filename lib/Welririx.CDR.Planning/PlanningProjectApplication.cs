/*
 * Links one project application to the planning application it comes under; the Viewer partial
 * loads, adds, updates and deletes the link and counts the planning conditions the project has
 * inherited.
 */
using System;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.CDR.Project;

namespace Welririx.CDR.Planning
{
	/// <summary>
	/// The link of a project application to the planning application it comes under.
	/// </summary>
	public partial interface IPlanningProjectApplication : IComponent
	{
		int PlanningProjectApplicationKey { get; set; }
		/// <summary>
		/// Both this and ProjectApplication need a foreign key above 1: otherwise LoadByID returns
		/// no data found, AddPlanningProjectApplication fails with code 2020 and the condition
		/// count is 0.
		/// </summary>
		IPlanningApplication PlanningApplication { get; }
		IProjectApplication ProjectApplication { get; }
	}

	public partial interface IPlanningProjectApplicationCollection : IComponentCollection
	{
	}

	public partial class PlanningProjectApplication : BusinessComponent, IPlanningProjectApplication
	{
		#region Properties
		public int PlanningProjectApplicationKey { get { return Get<int>(); } set { Set(value); } }
		public IPlanningApplication PlanningApplication { get { return Ref<IPlanningApplication>(); } }
		public IProjectApplication ProjectApplication { get { return Ref<IProjectApplication>(); } }
		#endregion
	}

	public partial class PlanningProjectApplicationCollection : ComponentCollection<PlanningProjectApplication>, IPlanningProjectApplicationCollection
	{
	}
}
