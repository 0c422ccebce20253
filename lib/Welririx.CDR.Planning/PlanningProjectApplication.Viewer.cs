using System;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.CDR.Planning
{
	/// <summary>
	/// The link of a project application to a planning application kept up from the viewer.
	/// </summary>
	public partial interface IPlanningProjectApplication
	{
		Result AddPlanningProjectApplication();
		Result UpdatePlanningProjectApplication();
		Result DeletePlanningProjectApplication();
		int GetInheritedPlanningConditionCount();
	}

	public partial class PlanningProjectApplication
	{
		/// <summary>Loads the link of the planning and project applications set.</summary>
		public override Result LoadByID()
		{
			int planning = ForeignKey("PlanningApplication"), project = ForeignKey("ProjectApplication");
			if (planning <= 1 || project <= 1) return Result.NoDataFound;
			return LoadWhere("planningapplicationkey = @p0 AND projectapplicationkey = @p1", planning, project);
		}

		public Result AddPlanningProjectApplication()
		{
			if (ForeignKey("PlanningApplication") <= 1 || ForeignKey("ProjectApplication") <= 1)
				return new Result(this, 2020, ResultSeverity.Error, "The link has no planning or no project application.");
			return Add();
		}

		public Result UpdatePlanningProjectApplication()
		{
			return Update();
		}

		public Result DeletePlanningProjectApplication()
		{
			return Delete();
		}

		/// <summary>The conditions of the planning application the project has inherited.</summary>
		public int GetInheritedPlanningConditionCount()
		{
			if (Key > 1 && !IsLoaded) LoadByKey();
			int planning = ForeignKey("PlanningApplication"), project = ForeignKey("ProjectApplication");
			if (planning <= 1 || project <= 1) return 0;
			return Convert.ToInt32(Database.Scalar("SELECT count(*) FROM planningcondition WHERE planningapplicationkey = @p0 AND projectapplicationkey = @p1", planning, project));
		}
	}
}
