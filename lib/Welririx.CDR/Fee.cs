using System;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.CDR
{
	/// <summary>
	/// A fee charged on an application. A fee keeps its application: the database refuses to
	/// delete an application that has fees.
	/// </summary>
	public partial interface IFee : IComponent
	{
		int FeeKey { get; set; }
		IApplication Application { get; }
		decimal Amount { get; set; }
	}

	/// <summary>
	/// The fees of an application: set Application to the application key, then Load.
	/// </summary>
	public interface IFeeCollection : IComponentCollection
	{
		int Application { get; set; }
	}

	public partial class Fee : BusinessComponent, IFee
	{
		#region Properties
		public int FeeKey { get { return Get<int>(); } set { Set(value); } }
		public IApplication Application { get { return Ref<IApplication>(); } }
		public decimal Amount { get { return Get<decimal>(); } set { Set(value); } }
		#endregion
	}

	public class FeeCollection : ComponentCollection<Fee>, IFeeCollection
	{
		#region Filters
		/// <summary>
		/// The key of the application whose fees are loaded.
		/// </summary>
		public int Application { get { return Filter<int>(); } set { SetFilter(value); } }
		#endregion
	}
}
