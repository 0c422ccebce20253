using System;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.CDR.Project
{
	/// <summary>
	/// A model home of a project application, or an option of one (a model with a parent model).
	/// </summary>
	public partial interface IProjectModel : IComponent
	{
		int ProjectModelKey { get; set; }
		IProjectApplication ProjectApplication { get; set; }
		IProjectModel ParentModel { get; }
		string ModelTitle { get; set; }
		string Comments { get; set; }
		IProjectModelCollection Options { get; }
		Result Delete();
		Result BeginTransaction();
		Result CommitTransaction();
		Result RollBackTransaction();
	}

	/// <summary>
	/// The model homes of an application (set ProjectApplication to its key); LoadByModelType(true)
	/// loads the base models alone, without their options.
	/// </summary>
	public partial interface IProjectModelCollection : IComponentCollection
	{
		int ProjectApplication { get; set; }
		Result LoadByModelType(bool baseModels);
	}

	public partial class ProjectModel : BusinessComponent, IProjectModel
	{
		#region Properties
		public int ProjectModelKey { get { return Get<int>(); } set { Set(value); } }
		public IProjectApplication ProjectApplication { get { return Ref<IProjectApplication>(); } set { SetRef(value); } }
		/// <summary>The model this one is an option of; none for a base model.</summary>
		public IProjectModel ParentModel { get { return Ref<IProjectModel>(); } }
		public string ModelTitle { get { return Get<string>(); } set { Set(value); } }
		public string Comments { get { return Get<string>(); } set { Set(value); } }
		/// <summary>The options of the model.</summary>
		public IProjectModelCollection Options { get { return Children<IProjectModelCollection>(); } }
		#endregion

		/// <summary>
		/// Deletes the model; with ProcessCollectionsRecursively its options first.
		/// </summary>
		public new Result Delete()
		{
			Result result = Result.Success;
			if (ProcessCollectionsRecursively)
			{
				foreach (IProjectModel option in Options) result += DeleteByKey(typeof(ProjectModel), option.ProjectModelKey);
			}
			if (result.HasFailed) return result;
			return result + base.Delete();
		}
	}

	public partial class ProjectModelCollection : ComponentCollection<ProjectModel>, IProjectModelCollection
	{
		#region Filters
		/// <summary>The key of the application whose models are loaded.</summary>
		public int ProjectApplication { get { return Filter<int>(); } set { SetFilter(value); } }
		#endregion

		/// <summary>Loads the application's base models (true) or all its models and options.</summary>
		public Result LoadByModelType(bool baseModels)
		{
			if (ProjectApplication <= 1) return Result.NoDataFound;
			return LoadWhere("projectapplicationkey = @p0" + (baseModels ? " AND parentmodelkey IS NULL" : ""), ProjectApplication);
		}
	}
}
