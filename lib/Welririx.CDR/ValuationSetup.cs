using System;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.CDR
{
	/// <summary>
	/// How a kind of work is valued: an amount a unit (Multiplier), by square footage or not. A
	/// set-up is named by the combination of its use group, construction type and valuation
	/// modifier (LoadByID), and the modifier's factor scales what it gives.
	/// </summary>
	public partial interface IValuationSetup : IComponent
	{
		int ValuationSetupKey { get; set; }
		string Code { get; set; }
		string Description { get; set; }
		double Multiplier { get; set; }
		bool UseSquareFootage { get; set; }
		IUseGroup UseGroup { get; }
		IConstructionType ConstructionType { get; }
		IValuationModifier ValuationModifier { get; }
	}

	/// <summary>The use (occupancy) group of a building, as the valuation table has it.</summary>
	public interface IUseGroup : IComponentCode
	{
		int UseGroupKey { get; set; }
	}

	/// <summary>The type of construction of a building, as the valuation table has it.</summary>
	public interface IConstructionType : IComponentCode
	{
		int ConstructionTypeKey { get; set; }
	}

	/// <summary>
	/// A factor a valuation is multiplied by (a finish better than standard, a site harder to
	/// build on): 1 leaves it as it is.
	/// </summary>
	public interface IValuationModifier : IComponentCode
	{
		int ValuationModifierKey { get; set; }
		double ValuationModifier { get; set; }
	}

	public partial class ValuationSetup : BusinessComponent, IValuationSetup
	{
		#region Properties
		public int ValuationSetupKey { get { return Get<int>(); } set { Set(value); } }
		public string Code { get { return Get<string>(); } set { Set(value); } }
		public string Description { get { return Get<string>(); } set { Set(value); } }
		/// <summary>The amount a unit (a square foot when UseSquareFootage).</summary>
		public double Multiplier { get { return Get<double>(); } set { Set(value); } }
		public bool UseSquareFootage { get { return Get<bool>(); } set { Set(value); } }
		public IUseGroup UseGroup { get { return Ref<IUseGroup>(); } }
		public IConstructionType ConstructionType { get { return Ref<IConstructionType>(); } }
		public IValuationModifier ValuationModifier { get { return Ref<IValuationModifier>(); } }
		#endregion

		/// <summary>
		/// Loads the set-up of the use group, construction type and modifier whose codes have been
		/// set; no data found when no set-up has that combination.
		/// </summary>
		public override Result LoadByID()
		{
			string useGroup = UseGroup.Code, constructionType = ConstructionType.Code, modifier = ValuationModifier.Code;
			try
			{
				DataTable found = Database.Query(
					"SELECT s.valuationsetupkey FROM valuationsetup s" +
					" JOIN usegroup u ON u.usegroupkey = s.usegroupkey" +
					" JOIN constructiontype c ON c.constructiontypekey = s.constructiontypekey" +
					" JOIN valuationmodifier m ON m.valuationmodifierkey = s.valuationmodifierkey" +
					" WHERE u.code = @p0 AND c.code = @p1 AND m.code = @p2", useGroup, constructionType, modifier);
				if (found.Rows.Count == 0) return Result.NoDataFound;
				ValuationSetupKey = Convert.ToInt32(found.Rows[0][0]);
				return LoadByKey();
			}
			catch (Exception ex)
			{
				return Result.FromException(ex);
			}
		}
	}

	public class UseGroup : BusinessComponent, IUseGroup
	{
		#region Properties
		public int UseGroupKey { get { return Get<int>(); } set { Set(value); } }
		public string Code { get { return Get<string>(); } set { Set(value); } }
		public string Description { get { return Get<string>(); } set { Set(value); } }
		#endregion
	}

	public class ConstructionType : BusinessComponent, IConstructionType
	{
		#region Properties
		public int ConstructionTypeKey { get { return Get<int>(); } set { Set(value); } }
		public string Code { get { return Get<string>(); } set { Set(value); } }
		public string Description { get { return Get<string>(); } set { Set(value); } }
		#endregion
	}

	/// <summary>
	/// A valuation modifier (its class is named apart from its factor, ValuationModifier).
	/// </summary>
	[Table("valuationmodifier", Key = "ValuationModifierKey")]
	public class ValuationModifierFactor : BusinessComponent, IValuationModifier
	{
		#region Properties
		public int ValuationModifierKey { get { return Get<int>(); } set { Set(value); } }
		public string Code { get { return Get<string>(); } set { Set(value); } }
		public string Description { get { return Get<string>(); } set { Set(value); } }
		/// <summary>The factor.</summary>
		public double ValuationModifier { get { return Get<double>(); } set { Set(value); } }
		#endregion
	}
}
