using System;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.CDR
{
	/// <summary>
	/// The set-up of a product family (one row a family).
	/// </summary>
	public partial interface ITemplateSetup : IComponent
	{
		int TemplateSetupKey { get; set; }
		CDRProductFamily CDRProductFamily { get; set; }
		bool ShowAsset { get; set; }
	}

	public partial class TemplateSetup : BusinessComponent, ITemplateSetup
	{
		#region Properties
		public int TemplateSetupKey { get { return Get<int>(); } set { Set(value); } }
		public CDRProductFamily CDRProductFamily { get { return Get<CDRProductFamily>(); } set { Set(value); } }
		/// <summary>
		/// Whether the family's screens offer assets.
		/// </summary>
		public bool ShowAsset { get { return Get<bool>(); } set { Set(value); } }
		#endregion

		/// <summary>
		/// Loads the set-up of the product family set in CDRProductFamily.
		/// </summary>
		public override Result LoadByKey()
		{
			return LoadWhere("cdrproductfamily = @p0", (int)CDRProductFamily);
		}
	}
}
