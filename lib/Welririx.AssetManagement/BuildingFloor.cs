/*
 * Maps a floor of a building asset to the buildingfloor table; BuildingApplication.BuildingFloor
 * refers to one.
 */
using System;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.AssetManagement
{
	/// <summary>
	/// A floor of a building asset.
	/// </summary>
	public interface IBuildingFloor : IComponent
	{
		int FloorDetailKey { get; set; }
		string FloorNumber { get; set; }
	}

	/// <summary>
	/// Key names FloorDetailKey as the property that holds the row's key.
	/// </summary>
	[Table("buildingfloor", Key = "FloorDetailKey")]
	public class BuildingFloor : BusinessComponent, IBuildingFloor
	{
		#region Properties
		public int FloorDetailKey { get { return Get<int>(); } set { Set(value); } }
		public string FloorNumber { get { return Get<string>(); } set { Set(value); } }
		#endregion
	}
}
