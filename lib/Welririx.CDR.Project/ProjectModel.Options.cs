using System;
using System.Collections;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.CDR.Project
{
	/// <summary>
	/// A model as its editor works on it: a model home or an option (ModelType), the model an
	/// option belongs to (BaseModel), its characteristic values, its checks, its save with its
	/// characteristics and options (ProcessCollectionsRecursively), and the delete of an option.
	/// </summary>
	public partial interface IProjectModel
	{
		ModelType ModelType { get; set; }
		IProjectModel BaseModel { get; set; }
		IProjectModelCharacteristicCollection ProjectModelCharacteristics { get; }
		Result ValidateProjectModelForAddOrUpdate(int projectApplicationKey, int projectModelKey, bool isAdd);
		Result Add();
		Result Update();
		Result DeleteModel();
		Result BeginTransaction(string name);
		Result CommitTransaction(string name);
		Result RollBackTransaction(string name);
	}

	/// <summary>
	/// The options of a base model (set BaseModel to its key, then Load), and the models an editor
	/// keeps in hand.
	/// </summary>
	public partial interface IProjectModelCollection
	{
		int BaseModel { get; set; }
		IProjectModel this[int index] { get; }
		Result Add(IProjectModel item);
		Result Remove(IProjectModel item);
	}

	public partial class ProjectModel
	{
		#region Properties
		public ModelType ModelType { get { return Get<ModelType>(); } set { Set(value); } }

		/// <summary>The model this one is an option of (its ParentModel); none for a model home.</summary>
		[NotStored]
		public IProjectModel BaseModel
		{
			get { return ParentModel; }
			set { SetRef(value, "ParentModel"); }
		}

		/// <summary>The values of the model's characteristics.</summary>
		public IProjectModelCharacteristicCollection ProjectModelCharacteristics { get { return Children<IProjectModelCharacteristicCollection>(); } }
		#endregion

		#region Checks
		/// <summary>
		/// A model needs a title, and no other model home of the application may have the same
		/// title (projectModelKey is the model itself when it is updated, 1 when it is added).
		/// </summary>
		public Result ValidateProjectModelForAddOrUpdate(int projectApplicationKey, int projectModelKey, bool isAdd)
		{
			if (ModelTitle.Trim().Length == 0)
				return new Result(this, 4275001, ResultSeverity.Warning, "Must provide a Model title");
			try
			{
				object same = Database.Scalar(
					"SELECT 1 FROM projectmodel WHERE projectapplicationkey = @p0 AND parentmodelkey IS NULL AND modeltitle = @p1 AND projectmodelkey <> @p2 LIMIT 1",
					projectApplicationKey, ModelTitle, isAdd ? 1 : projectModelKey);
				if (same != null && !(same is DBNull))
					return new Result(this, 4275002, ResultSeverity.Warning, "This Model title already exists");
				return Result.Success;
			}
			catch (Exception ex)
			{
				return Result.FromException(ex);
			}
		}
		#endregion

		#region Save
		/// <summary>
		/// Saves the model as a new row; with ProcessCollectionsRecursively its characteristic
		/// values and its options (with theirs) too.
		/// </summary>
		public new Result Add()
		{
			Result result = base.Add();
			if (result.IsSuccess && ProcessCollectionsRecursively) result += SaveCollections();
			return result;
		}

		/// <summary>
		/// Saves the changes of the model; with ProcessCollectionsRecursively its characteristic
		/// values and its options too: those that did not come from the database are added.
		/// </summary>
		public new Result Update()
		{
			Result result = base.Update();
			if (result.IsSuccess && ProcessCollectionsRecursively) result += SaveCollections();
			return result;
		}

		private Result SaveCollections()
		{
			Result result = Result.Success;
			foreach (IProjectModelCharacteristic characteristic in new ArrayList((ICollection)((ComponentCollection)ProjectModelCharacteristics).Items))
			{
				if (result.HasFailed) break;
				characteristic.ProjectModel = this;
				result += characteristic.Update();
			}
			foreach (ProjectModel option in new ArrayList((ICollection)((ComponentCollection)Options).Items))
			{
				if (result.HasFailed) break;
				option.BaseModel = this;
				option.ProjectApplication = ProjectApplication;
				option.ModelType = ModelType.Option;
				option.ProcessCollectionsRecursively = true;
				result += option.IsLoaded ? option.Update() : option.Add();
			}
			return result;
		}

		/// <summary>
		/// Deletes the model with its options (their characteristic values go with them).
		/// </summary>
		public Result DeleteModel()
		{
			ProcessCollectionsRecursively = true;
			return Delete();
		}
		#endregion
	}

	public partial class ProjectModelCollection
	{
		#region Filters
		/// <summary>The key of the model whose options are loaded.</summary>
		public int BaseModel { get { return Filter<int>("ParentModel"); } set { SetFilter(value, "ParentModel"); } }
		#endregion

		IProjectModel IProjectModelCollection.this[int index] { get { return (IProjectModel)m_items[index]; } }

		public Result Add(IProjectModel item)
		{
			base.Add(item);
			return Result.Success;
		}

		/// <summary>Takes the model out of the collection (it is not deleted).</summary>
		public Result Remove(IProjectModel item)
		{
			if (item == null || !m_items.Contains(item)) return Result.NoDataFound;
			base.Remove(item);
			return Result.Success;
		}
	}
}
