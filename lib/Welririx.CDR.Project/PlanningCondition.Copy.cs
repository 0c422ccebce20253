using System;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.CDR.Project
{
	/// <summary>
	/// Planning conditions copied from one application to others.
	/// </summary>
	public partial interface IPlanningCondition
	{
		Result AddCopy(IProjectApplication application);
	}

	/// <summary>
	/// Planning conditions gathered to be copied: Add takes one in.
	/// </summary>
	public partial interface IPlanningConditionCollection
	{
		Result Add(IPlanningCondition condition);
	}

	public partial class PlanningCondition
	{
		/// <summary>
		/// Adds a copy of the condition to the application: a new planning condition of its own,
		/// of the same planning application, status and text.
		/// </summary>
		public Result AddCopy(IProjectApplication application)
		{
			if (application == null || application.ProjectApplicationKey <= 1) return Result.NoDataFound;
			PlanningCondition copy = (PlanningCondition)ServerApplication.NewComponent(typeof(PlanningCondition), CurrentUser);
			copy.SetRef(application, "ProjectApplication");
			copy.SetRef(PlanningApplication, "PlanningApplication");
			copy.SetRef(Status, "Status");
			copy.ConditionText = ConditionText;
			return copy.Add();
		}
	}

	public partial class PlanningConditionCollection
	{
		/// <summary>Takes a planning condition into the collection.</summary>
		public Result Add(IPlanningCondition condition)
		{
			if (condition == null) return Result.NoDataFound;
			base.Add(condition);
			return Result.Success;
		}
	}
}
