using System;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.CDR.Project
{
	/// <summary>
	/// A link between two project applications: the child comes under the parent (and inherits
	/// its planning conditions).
	/// </summary>
	public interface IParentChildRelationship : IComponent
	{
		int ParentChildRelationshipKey { get; set; }
		IProjectApplication ParentApplication { get; set; }
		IProjectApplication ChildApplication { get; set; }
		string Comments { get; set; }
		ICapacity Capacity { get; }
		Result AddParentChildRelationship();
		Result UpdateParentChildRelationship();
		Result DeleteParentChildRelationship();
		Result Update();
		int GetInheritedPlanningConditionCount();
	}

	/// <summary>
	/// The parent links of an application (set ChildApplication) or its child links (set
	/// ParentApplication), loaded with LoadByID.
	/// </summary>
	public interface IParentChildRelationshipCollection : IComponentCollection
	{
		int ParentApplication { get; set; }
		int ChildApplication { get; set; }
	}

	public class ParentChildRelationship : BusinessComponent, IParentChildRelationship
	{
		#region Properties
		public int ParentChildRelationshipKey { get { return Get<int>(); } set { Set(value); } }
		public IProjectApplication ParentApplication { get { return Ref<IProjectApplication>(); } set { SetRef(value); } }
		public IProjectApplication ChildApplication { get { return Ref<IProjectApplication>(); } set { SetRef(value); } }
		public string Comments { get { return Get<string>(); } set { Set(value); } }
		/// <summary>In what capacity the child comes under the parent (a group add's link to its source).</summary>
		public ICapacity Capacity { get { return Ref<ICapacity>(); } }
		#endregion

		#region Business methods
		/// <summary>
		/// Saves a new link. Both applications must be given: the child by its key, the parent by
		/// its key or its number.
		/// </summary>
		public Result AddParentChildRelationship()
		{
			Result result = ResolveApplications();
			if (result.HasFailed) return result;
			return Add();
		}

		public Result UpdateParentChildRelationship()
		{
			Result result = ResolveApplications();
			if (result.HasFailed) return result;
			return Update();
		}

		/// <summary>
		/// Loads the link of its key; without one, the link of its two applications (the parent
		/// may be given by its number alone).
		/// </summary>
		public override Result Load()
		{
			if (Key <= 1)
			{
				Result result = ResolveApplications();
				if (result.HasFailed) return result;
			}
			return base.Load();
		}

		public Result DeleteParentChildRelationship()
		{
			return Delete();
		}

		/// <summary>
		/// Saves the changes of the loaded link (its comments) as they are.
		/// </summary>
		public new Result Update()
		{
			return base.Update();
		}

		/// <summary>
		/// The planning conditions the parent passes down to the child.
		/// </summary>
		public int GetInheritedPlanningConditionCount()
		{
			if (Key > 1 && !IsLoaded) LoadByKey();
			int parent = ForeignKey("ParentApplication");
			if (parent <= 1) return 0;
			return Convert.ToInt32(Database.Scalar("SELECT count(*) FROM planningcondition WHERE projectapplicationkey = @p0", parent));
		}

		/// <summary>
		/// Finds the key of an application of the link given by its number alone.
		/// </summary>
		private Result ResolveApplications()
		{
			foreach (IProjectApplication app in new IProjectApplication[] { ParentApplication, ChildApplication })
			{
				if (String.IsNullOrEmpty(app.ApplicationNumber)) continue;
				if (app.ProjectApplicationKey > 1)
				{
					// A number typed over that of the application found before names another
					// application: that one is found by its number.
					object number = Database.Scalar("SELECT applicationnumber FROM projectapplication WHERE projectapplicationkey = @p0", app.ProjectApplicationKey);
					if (number is string && (string)number == app.ApplicationNumber) continue;
					string given = app.ApplicationNumber;
					app.Clear();
					app.ApplicationNumber = given;
				}
				Result result = app.Load();
				if (result.HasFailed) return result;
				if (result.IsNoDataFound) return new Result(this, 2013, ResultSeverity.Error, "No application exists with this number.");
			}
			if (ForeignKey("ParentApplication") <= 1 || ForeignKey("ChildApplication") <= 1)
				return new Result(this, 2014, ResultSeverity.Error, "The link has no parent or no child application.");
			return Result.Success;
		}
		#endregion
	}

	public class ParentChildRelationshipCollection : ComponentCollection<ParentChildRelationship>, IParentChildRelationshipCollection
	{
		#region Filters
		/// <summary>The key of the parent application of the links loaded.</summary>
		public int ParentApplication { get { return Filter<int>(); } set { SetFilter(value); } }
		/// <summary>The key of the child application of the links loaded.</summary>
		public int ChildApplication { get { return Filter<int>(); } set { SetFilter(value); } }
		#endregion
	}
}
