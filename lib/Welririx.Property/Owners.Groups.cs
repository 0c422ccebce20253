using System;
using System.Collections;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.Property
{
	/// <summary>
	/// An address and the parcel it lies on (the view addressparcellink of address.parcelkey).
	/// </summary>
	public interface IAddressParcelLink : IComponent
	{
		int AddressParcelLinkKey { get; set; }
		IAddress Address { get; }
		IParcel Parcel { get; }
	}

	public interface IAddressParcelLinkCollection : IComponentCollection
	{
	}

	[Table("addressparcellink")]
	public class AddressParcelLink : BusinessComponent, IAddressParcelLink, IReadOnlyComponent
	{
		public int AddressParcelLinkKey { get { return Get<int>(); } set { Set(value); } }
		public IAddress Address { get { return Ref<IAddress>(); } }
		public IParcel Parcel { get { return Ref<IParcel>(); } }
	}

	public class AddressParcelLinkCollection : ComponentCollection<AddressParcelLink>, IAddressParcelLinkCollection
	{
	}

	/// <summary>The parcels an address lies on.</summary>
	public partial interface IAddress
	{
		IAddressParcelLinkCollection AddressParcelLinks { get; }
	}

	/// <summary>The addresses on a parcel.</summary>
	public partial interface IParcel
	{
		IAddressParcelLinkCollection AddressParcelLinks { get; }
	}

	public partial class Address
	{
		public IAddressParcelLinkCollection AddressParcelLinks { get { return Children<IAddressParcelLinkCollection>(); } }
	}

	public partial class Parcel
	{
		public IAddressParcelLinkCollection AddressParcelLinks { get { return Children<IAddressParcelLinkCollection>(); } }
	}

	/// <summary>The current owners of an address: those of the property its parcel belongs to.</summary>
	public interface IAddressContactLinkCollection
	{
		void GetCurrentOwners(ArrayList contacts, int addressKey);
	}

	/// <summary>The current owners of a parcel: those of the property it belongs to; the first is its primary owner.</summary>
	public interface IParcelContactLinkCollection
	{
		void GetCurrentOwners(ArrayList contacts, int parcelKey, ref int primaryOwner);
	}

	/// <summary>The current owners of a property (table propertyowner); the first is its primary owner.</summary>
	public interface IPropertyInformationContactCollection
	{
		void GetCurrentOwners(ArrayList contacts, int propertyKey, ref int primaryOwner);
	}

	public class AddressContactLinkCollection : IAddressContactLinkCollection
	{
		/// <summary>Adds the contact keys of the owners to the list.</summary>
		public void GetCurrentOwners(ArrayList contacts, int addressKey)
		{
			int primary = 0;
			PropertyOwners.Add(contacts, "SELECT o.contactkey FROM address a JOIN parcel p ON p.parcelkey = a.parcelkey JOIN propertyowner o ON o.propertykey = p.propertykey WHERE a.addresskey = @p0 ORDER BY o.propertyownerkey", addressKey, ref primary);
		}
	}

	public class ParcelContactLinkCollection : IParcelContactLinkCollection
	{
		public void GetCurrentOwners(ArrayList contacts, int parcelKey, ref int primaryOwner)
		{
			PropertyOwners.Add(contacts, "SELECT o.contactkey FROM parcel p JOIN propertyowner o ON o.propertykey = p.propertykey WHERE p.parcelkey = @p0 ORDER BY o.propertyownerkey", parcelKey, ref primaryOwner);
		}
	}

	public class PropertyInformationContactCollection : IPropertyInformationContactCollection
	{
		public void GetCurrentOwners(ArrayList contacts, int propertyKey, ref int primaryOwner)
		{
			PropertyOwners.Add(contacts, "SELECT contactkey FROM propertyowner WHERE propertykey = @p0 ORDER BY propertyownerkey", propertyKey, ref primaryOwner);
		}
	}

	internal static class PropertyOwners
	{
		/// <summary>Adds the contact keys the query finds for the key; the first is the primary owner.</summary>
		internal static void Add(ArrayList contacts, string sql, int key, ref int primaryOwner)
		{
			if (contacts == null || key <= 1) return;
			DataTable owners = Database.Query(sql, key);
			foreach (DataRow row in owners.Rows)
			{
				int contact = Convert.ToInt32(row[0]);
				if (primaryOwner <= 1) primaryOwner = contact;
				contacts.Add(contact);
			}
		}
	}
}
