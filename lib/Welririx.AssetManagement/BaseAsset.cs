using System;

namespace Welririx.AssetManagement
{
	/// <summary>
	/// An asset as the asset module's own classes give it (by its key). Assets are not part of
	/// this program: sites taken from that module come as such.
	/// </summary>
	public interface IBaseAsset
	{
		int AssetKey { get; set; }
	}
}
