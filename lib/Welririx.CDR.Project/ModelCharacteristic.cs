using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.CDR;

namespace Welririx.CDR.Project
{
	/// <summary>What a project model is: a model home, or an option of one.</summary>
	public enum ModelType
	{
		Home = 1,
		Option = 2
	}

	/// <summary>
	/// A group of the characteristics the model homes of an application are described by (the
	/// application's ModelCharacteristicGroup).
	/// </summary>
	public interface ICharacteristicGroup : IComponentCode
	{
		int CharacteristicGroupKey { get; set; }
	}

	/// <summary>
	/// A characteristic of a group that a model home (or an option of one) states a value for:
	/// "Bedrooms", "Garage bays".
	/// </summary>
	public interface IModelCharacteristicType : IComponent
	{
		int ModelCharacteristicTypeKey { get; set; }
		ICharacteristicGroup CharacteristicGroup { get; }
		ModelType ModelType { get; set; }
		string Description { get; set; }
		int DisplayOrder { get; set; }
	}

	/// <summary>
	/// The characteristics of a group (set ModelHomeCharacteristicGroup to its code):
	/// LoadByModelType(true) those of model homes, (false) those of options.
	/// </summary>
	public interface IModelCharacteristicTypeCollection : IComponentCollection
	{
		string ModelHomeCharacteristicGroup { get; set; }
		Result LoadByModelType(bool homes);
	}

	/// <summary>The value a model (or option) has for a characteristic.</summary>
	public interface IProjectModelCharacteristic : IComponent
	{
		int ProjectModelCharacteristicKey { get; set; }
		IProjectModel ProjectModel { get; set; }
		IModelCharacteristicType ModelCharacteristicType { get; }
		string Value { get; set; }
		Result Update();
		Result RollBackTransaction();
	}

	/// <summary>The characteristic values of a model.</summary>
	public interface IProjectModelCharacteristicCollection : IComponentCollection
	{
		Result Add(IProjectModelCharacteristic item);
	}

	public class CharacteristicGroup : BusinessComponent, ICharacteristicGroup
	{
		#region Properties
		public int CharacteristicGroupKey { get { return Get<int>(); } set { Set(value); } }
		public string Code { get { return Get<string>(); } set { Set(value); } }
		public string Description { get { return Get<string>(); } set { Set(value); } }
		#endregion

		/// <summary>The group as the screens name it: its code ("" for none).</summary>
		public override string ToString()
		{
			return Code;
		}
	}

	public class ModelCharacteristicType : BusinessComponent, IModelCharacteristicType
	{
		#region Properties
		public int ModelCharacteristicTypeKey { get { return Get<int>(); } set { Set(value); } }
		public ICharacteristicGroup CharacteristicGroup { get { return Ref<ICharacteristicGroup>(); } }
		/// <summary>Whether model homes or their options state the characteristic.</summary>
		public ModelType ModelType { get { return Get<ModelType>(); } set { Set(value); } }
		public string Description { get { return Get<string>(); } set { Set(value); } }
		public int DisplayOrder { get { return Get<int>(); } set { Set(value); } }
		#endregion
	}

	public class ModelCharacteristicTypeCollection : ComponentCollection<ModelCharacteristicType>, IModelCharacteristicTypeCollection
	{
		/// <summary>The code of the group whose characteristics are loaded.</summary>
		public string ModelHomeCharacteristicGroup { get; set; }

		/// <summary>
		/// Loads the characteristics of the group stated by model homes (true) or by options
		/// (false), in their display order.
		/// </summary>
		public Result LoadByModelType(bool homes)
		{
			Result result = LoadWhere("modeltype = @p0 AND characteristicgroupkey = (SELECT characteristicgroupkey FROM characteristicgroup WHERE code = @p1)",
				(int)(homes ? ModelType.Home : ModelType.Option), ModelHomeCharacteristicGroup ?? "");
			m_items.Sort((a, b) => ((IModelCharacteristicType)a).DisplayOrder.CompareTo(((IModelCharacteristicType)b).DisplayOrder));
			return result;
		}
	}

	public class ProjectModelCharacteristic : BusinessComponent, IProjectModelCharacteristic
	{
		#region Properties
		public int ProjectModelCharacteristicKey { get { return Get<int>(); } set { Set(value); } }
		public IProjectModel ProjectModel { get { return Ref<IProjectModel>(); } set { SetRef(value); } }
		public IModelCharacteristicType ModelCharacteristicType { get { return Ref<IModelCharacteristicType>(); } }
		public string Value { get { return Get<string>(); } set { Set(value); } }
		#endregion

		/// <summary>
		/// Saves the value: as a new row when it did not come from the database (a characteristic
		/// of a model not saved yet keeps a number of the editor's until then).
		/// </summary>
		public new Result Update()
		{
			return IsLoaded ? base.Update() : base.Add();
		}
	}

	public class ProjectModelCharacteristicCollection : ComponentCollection<ProjectModelCharacteristic>, IProjectModelCharacteristicCollection
	{
		public Result Add(IProjectModelCharacteristic item)
		{
			base.Add(item);
			return Result.Success;
		}
	}
}
