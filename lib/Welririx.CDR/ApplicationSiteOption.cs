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
		None = 0,
		Address = 1,
		eAddress = Address,
		ADDRESS = Address,
		SiteAddress = Address,
		Site = Address,
		Parcel = 2,
		eParcel = Parcel,
		PARCEL = Parcel,
		Property = 3,
		eProperty = Property,
		PROPERTY = Property,
		TaxLot = Property,
		PropertyInventory = Property,
		Asset = 4,
		eAsset = Asset,
		ASSET = Asset,
		AddressSearch = 5
	}
}
