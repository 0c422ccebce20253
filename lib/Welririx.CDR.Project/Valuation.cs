using System;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.CDR.Project
{
	/// <summary>
	/// A valuation of part of the work of a project application: the units (building area when
	/// figured by square footage) times the set-up's multiplier.
	/// </summary>
	public partial interface IValuation : IComponent
	{
		int ValuationKey { get; set; }
		IProjectApplication ProjectApplication { get; }
		IValuationSetup ValuationSetup { get; set; }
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

	public partial class Valuation : BusinessComponent, IValuation
	{
		#region Properties
		public int ValuationKey { get { return Get<int>(); } set { Set(value); } }
		public IProjectApplication ProjectApplication { get { return Ref<IProjectApplication>(); } }
		public IValuationSetup ValuationSetup { get { return Ref<IValuationSetup>(); } set { SetRef(value); } }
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
