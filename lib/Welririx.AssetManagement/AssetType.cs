/*
 * Gives an asset type its integer key, code and description; each value is read and written
 * through the Get and Set of its BusinessComponent base, and IAsset.AssetType refers to one.
 */
using System;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.AssetManagement
{
	/// <summary>
	/// A type of asset.
	/// </summary>
	public interface IAssetType : IComponent
	{
		int AssetTypeKey { get; set; }
		string Code { get; set; }
		string Description { get; set; }
	}

	public class AssetType : BusinessComponent, IAssetType
	{
		#region Properties
		public int AssetTypeKey { get { return Get<int>(); } set { Set(value); } }
		public string Code { get { return Get<string>(); } set { Set(value); } }
		public string Description { get { return Get<string>(); } set { Set(value); } }
		#endregion
	}
}
