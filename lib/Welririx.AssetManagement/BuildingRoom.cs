/*
 * Maps a room of a building asset to the buildingroom table; BuildingApplication.BuildingRoom
 * refers to one.
 */
using System;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.AssetManagement
{
	/// <summary>
	/// A room of a building asset.
	/// </summary>
	public interface IBuildingRoom : IComponent
	{
		int RoomDetailKey { get; set; }
		string RoomNumber { get; set; }
	}

	/// <summary>
	/// Key names RoomDetailKey as the property that holds the row's key.
	/// </summary>
	[Table("buildingroom", Key = "RoomDetailKey")]
	public class BuildingRoom : BusinessComponent, IBuildingRoom
	{
		#region Properties
		public int RoomDetailKey { get { return Get<int>(); } set { Set(value); } }
		public string RoomNumber { get { return Get<string>(); } set { Set(value); } }
		#endregion
	}
}
