using System;

namespace Welririx.CDR
{
	/// <summary>
	/// The kinds of site an application can have: its primary site is one of them, and each
	/// associated site has one. The value is kept in associatedproperty.type and
	/// templatesetup.propertyoption as an integer, so the numbers must not change. The e-, upper
	/// case and other names are other names of the same kinds (TaxLot and PropertyInventory are a
	/// property, SiteAddress and Site an address). AddressSearch asks for the sites linked to the
	/// address the application has, without setting it.
	/// </summary>
	public enum ApplicationSiteOption
	{
		// The names of a kind are declared in this order so that the name of a value (ToString,
		// which the applets lower-case to compare with the site types of their pages) is the kind's
		// own: Address, Parcel, Property, Asset. With several names for a value the runtime gives
		// one of them by a search that depends on the order of declaration.
		None = 0,
		ADDRESS = Address,
		eAddress = Address,
		Address = 1,
		Site = Address,
		SiteAddress = Address,
		eParcel = Parcel,
		PARCEL = Parcel,
		Parcel = 2,
		eProperty = Property,
		TaxLot = Property,
		PropertyInventory = Property,
		PROPERTY = Property,
		Property = 3,
		eAsset = Asset,
		Asset = 4,
		ASSET = Asset,
		AddressSearch = 5
	}
}
