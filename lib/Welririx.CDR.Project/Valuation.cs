using System;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.CDR.Project
{
	/// <summary>
	/// How a kind of work is valued: an amount a unit (Multiplier), by square footage or not.
	/// </summary>
	public partial interface IValuationSetup : IComponent
	{
		int ValuationSetupKey { get; set; }
		string Code { get; set; }
		string Description { get; set; }
		decimal Multiplier { get; set; }
		bool UseSquareFootage { get; set; }
	}

	/// <summary>
	/// A valuation of part of the work of a project application: the units (building area when
	/// figured by square footage) times the set-up's multiplier.
	/// </summary>
	public partial interface IValuation : IComponent
	{
		int ValuationKey { get; set; }
		IProjectApplication ProjectApplication { get; }
		IValuationSetup ValuationSetup { get; }
		int BuildingArea { get; set; }
		decimal CalculatedValuation { get; set; }
		Result DeleteValuation();
	}

	/// <summary>
	/// The valuations of a project application.
	/// </summary>
	public partial interface IValuationCollection : IComponentCollection
	{
	}

	public partial class ValuationSetup : BusinessComponent, IValuationSetup
	{
		#region Properties
		public int ValuationSetupKey { get { return Get<int>(); } set { Set(value); } }
		public string Code { get { return Get<string>(); } set { Set(value); } }
		public string Description { get { return Get<string>(); } set { Set(value); } }
		public decimal Multiplier { get { return Get<decimal>(); } set { Set(value); } }
		public bool UseSquareFootage { get { return Get<bool>(); } set { Set(value); } }
		#endregion
	}

	public partial class Valuation : BusinessComponent, IValuation
	{
		#region Properties
		public int ValuationKey { get { return Get<int>(); } set { Set(value); } }
		public IProjectApplication ProjectApplication { get { return Ref<IProjectApplication>(); } }
		public IValuationSetup ValuationSetup { get { return Ref<IValuationSetup>(); } }
		public int BuildingArea { get { return Get<int>(); } set { Set(value); } }
		public decimal CalculatedValuation { get { return Get<decimal>(); } set { Set(value); } }
		#endregion

		public Result DeleteValuation()
		{
			return Delete();
		}
	}

	public partial class ValuationCollection : ComponentCollection<Valuation>, IValuationCollection
	{
	}
}
