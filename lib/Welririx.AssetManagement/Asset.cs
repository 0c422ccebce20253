using System;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.AssetManagement
{
	/// <summary>
	/// An asset (a structure, a piece of infrastructure) an application can be about.
	/// </summary>
	public partial interface IAsset : IComponent
	{
		int AssetKey { get; set; }
		string AssetID { get; set; }
		IAssetType AssetType { get; }
	}

	public partial class Asset : BusinessComponent, IAsset
	{
		#region Properties
		public int AssetKey { get { return Get<int>(); } set { Set(value); } }
		public string AssetID { get { return Get<string>(); } set { Set(value); } }
		public IAssetType AssetType { get { return Ref<IAssetType>(); } }
		#endregion
	}
}
