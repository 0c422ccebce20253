using System;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.CDR.Project
{
	/// <summary>
	/// The application found by its number (LoadByID), and the planning conditions copied from
	/// one application to others: those the application gives, and those it takes.
	/// </summary>
	public partial interface IProjectApplication
	{
		Result LoadNewPlanningConditions(ref IPlanningConditionCollection conditions);
		Result AddNewPlanningConditions(IPlanningConditionCollection conditions);
	}

	public partial class ProjectApplication
	{
		/// <summary>
		/// Loads the application of the number set (ApplicationNumber); no data found for a blank
		/// number or one no application has.
		/// </summary>
		public override Result LoadByID()
		{
			string number = ApplicationNumber.Trim();
			if (number.Length == 0) return Result.NoDataFound;
			return LoadWhere("applicationnumber = @p0", number);
		}

		/// <summary>
		/// Loads into the collection the planning conditions of the application, which can be
		/// copied to other applications; no data found when it has none.
		/// </summary>
		public Result LoadNewPlanningConditions(ref IPlanningConditionCollection conditions)
		{
			if (conditions == null || ProjectApplicationKey <= 1) return Result.NoDataFound;
			return conditions.LoadWhere("projectapplicationkey = @p0", ProjectApplicationKey);
		}

		/// <summary>
		/// Adds a copy of each of the planning conditions to the application (see
		/// PlanningCondition.AddCopy), all or none.
		/// </summary>
		public Result AddNewPlanningConditions(IPlanningConditionCollection conditions)
		{
			if (ProjectApplicationKey <= 1) return Result.NoDataFound;
			if (conditions == null || conditions.Count == 0) return Result.Success;
			return Database.InOneTransaction(delegate
			{
				Result result = Result.Success;
				foreach (IPlanningCondition condition in conditions)
				{
					result = condition.AddCopy(this);
					if (result.HasFailed) break;
				}
				return result;
			});
		}
	}
}
