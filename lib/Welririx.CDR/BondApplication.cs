/*
 * Declares a bond of an application and the collection of bonds: number and amount are stored
 * values read and written through Get and Set, while the application is a reference read through
 * Ref with no setter.
 */
using System;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.CDR
{
	/// <summary>
	/// A bond (security deposit) put up for an application.
	/// </summary>
	public partial interface IBondApplication : IComponent
	{
		int BondApplicationKey { get; set; }
		IApplication Application { get; }
		string BondNumber { get; set; }
		decimal Amount { get; set; }
		Result DeleteBondApplication();
	}

	/// <summary>
	/// The bonds of an application.
	/// </summary>
	public partial interface IBondApplicationCollection : IComponentCollection
	{
	}

	public partial class BondApplication : BusinessComponent, IBondApplication
	{
		#region Properties
		public int BondApplicationKey { get { return Get<int>(); } set { Set(value); } }
		public IApplication Application { get { return Ref<IApplication>(); } }
		public string BondNumber { get { return Get<string>(); } set { Set(value); } }
		public decimal Amount { get { return Get<decimal>(); } set { Set(value); } }
		#endregion

		/// <summary>
		/// Removes the bond through the base component's Delete and returns that Result unchanged.
		/// </summary>
		public Result DeleteBondApplication()
		{
			return Delete();
		}
	}

	public partial class BondApplicationCollection : ComponentCollection<BondApplication>, IBondApplicationCollection
	{
	}
}
