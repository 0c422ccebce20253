using System;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.AssetManagement
{
	/// <summary>An asset as the sites of every family's applications know it: its key.</summary>
	public interface IAssetBase : IComponent
	{
		int AssetKey { get; set; }
	}

	public partial interface IAsset : IAssetBase
	{
	}
}
