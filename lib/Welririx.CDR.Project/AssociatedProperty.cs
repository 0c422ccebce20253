using System;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Property;
using Welririx.AssetManagement;

namespace Welririx.CDR.Project
{
	/// <summary>
	/// A further site of a project application: an address, parcel, property or asset (with
	/// floor and room) besides its primary one. A linked location (isLinkedLocation, kept as "Y"
	/// or "N") is one the application's site was taken from.
	/// </summary>
	public partial interface IAssociatedProperty : IComponent
	{
		int AssociatedPropertyKey { get; set; }
		IProjectApplication ProjectApplication { get; }
		bool isLinkedLocation { get; set; }
		IAddress Address { get; set; }
		IParcel Parcel { get; set; }
		IPropertyInformation Property { get; set; }
		IAsset Asset { get; set; }
		IBuildingFloor BuildingFloor { get; set; }
		IBuildingRoom BuildingRoom { get; set; }
	}

	/// <summary>
	/// The associated sites of a project application.
	/// </summary>
	public partial interface IAssociatedPropertyCollection : IComponentCollection
	{
	}

	public partial class AssociatedProperty : BusinessComponent, IAssociatedProperty
	{
		#region Properties
		public int AssociatedPropertyKey { get { return Get<int>(); } set { Set(value); } }
		/// <summary>
		/// The application the site belongs to.
		/// </summary>
		public IProjectApplication ProjectApplication { get { return Ref<IProjectApplication>(); } }
		public bool isLinkedLocation { get { return Get<bool>(); } set { Set(value); } }
		public IAddress Address { get { return Ref<IAddress>(); } set { SetRef(value); } }
		public IParcel Parcel { get { return Ref<IParcel>(); } set { SetRef(value); } }
		public IPropertyInformation Property { get { return Ref<IPropertyInformation>(); } set { SetRef(value); } }
		public IAsset Asset { get { return Ref<IAsset>(); } set { SetRef(value); } }
		public IBuildingFloor BuildingFloor { get { return Ref<IBuildingFloor>(); } set { SetRef(value); } }
		public IBuildingRoom BuildingRoom { get { return Ref<IBuildingRoom>(); } set { SetRef(value); } }
		#endregion
	}

	public partial class AssociatedPropertyCollection : ComponentCollection<AssociatedProperty>, IAssociatedPropertyCollection
	{
	}
}
