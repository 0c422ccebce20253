/*
 * Links a project application to a building application as a stored component. The link is found
 * by its pair of application keys and is added only when both keys are set. Updates and deletes go
 * straight to the base component, and the link can report how many planning conditions its project
 * holds.
 */
using System;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.CDR.Building;

namespace Welririx.CDR.Project
{
	/// <summary>
	/// A building application that comes under a project application.
	/// </summary>
	public interface IProjectBuildingApplication : IComponent
	{
		int ProjectBuildingApplicationKey { get; set; }
		IProjectApplication ProjectApplication { get; }
		IBuildingApplication BuildingApplication { get; }
		string Comments { get; set; }
		Result AddProjectBuilding();
		Result UpdateProjectBuilding();
		Result DeleteProjectBuilding();
		int GetInheritedPlanningConditionCount();
	}

	/// <summary>
	/// The building applications of a project application.
	/// </summary>
	public interface IProjectBuildingApplicationCollection : IComponentCollection
	{
	}

	public class ProjectBuildingApplication : BusinessComponent, IProjectBuildingApplication
	{
		#region Properties
		public int ProjectBuildingApplicationKey { get { return Get<int>(); } set { Set(value); } }
		public IProjectApplication ProjectApplication { get { return Ref<IProjectApplication>(); } }
		public IBuildingApplication BuildingApplication { get { return Ref<IBuildingApplication>(); } }
		public string Comments { get { return Get<string>(); } set { Set(value); } }
		#endregion

		#region Business methods
		/// <summary>Loads the link of the project and building applications set.</summary>
		public override Result LoadByID()
		{
			// Keys of 1 or less count as unset, so a link missing either application gives no data
			// found instead of a query.
			int project = ForeignKey("ProjectApplication"), building = ForeignKey("BuildingApplication");
			if (project <= 1 || building <= 1) return Result.NoDataFound;
			return LoadWhere("projectapplicationkey = @p0 AND buildingapplicationkey = @p1", project, building);
		}

		public Result AddProjectBuilding()
		{
			// Both ends must be set before the row is written; otherwise the result has code 2016
			// and Add is not called.
			if (ForeignKey("ProjectApplication") <= 1 || ForeignKey("BuildingApplication") <= 1)
				return new Result(this, 2016, ResultSeverity.Error, "The link has no project or no building application.");
			return Add();
		}

		public Result UpdateProjectBuilding()
		{
			return Update();
		}

		public Result DeleteProjectBuilding()
		{
			return Delete();
		}

		/// <summary>The planning conditions the project passes down to the building application.</summary>
		public int GetInheritedPlanningConditionCount()
		{
			// A link known only by its key is loaded first so its project key can be read.
			if (Key > 1 && !IsLoaded) LoadByKey();
			int project = ForeignKey("ProjectApplication");
			if (project <= 1) return 0;
			// Counts every planning condition of the project application, not only those tied to
			// this building application.
			return Convert.ToInt32(Database.Scalar("SELECT count(*) FROM planningcondition WHERE projectapplicationkey = @p0", project));
		}
		#endregion
	}

	public class ProjectBuildingApplicationCollection : ComponentCollection<ProjectBuildingApplication>, IProjectBuildingApplicationCollection
	{
	}
}
