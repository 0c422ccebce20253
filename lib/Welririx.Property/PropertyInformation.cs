using System;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.Property
{
	/// <summary>
	/// A property (a real-estate unit), known by its property ID.
	/// </summary>
	public partial interface IPropertyInformation : IComponent
	{
		int PropertyKey { get; set; }
		string PropertyID { get; set; }
	}

	/// <summary>The parcels of a property.</summary>
	public interface IParcelCollection : IComponentCollection
	{
	}

	/// <summary>The addresses on the parcels of a property.</summary>
	public interface IAddressCollection : IComponentCollection
	{
	}

	[Table("propertyinformation", Key = "PropertyKey")]
	public partial class PropertyInformation : BusinessComponent, IPropertyInformation
	{
		#region Properties
		public int PropertyKey { get { return Get<int>(); } set { Set(value); } }
		public string PropertyID { get { return Get<string>(); } set { Set(value); } }
		/// <summary>The parcels of the property, and the addresses on them (the property panel's grids).</summary>
		public IParcelCollection Parcels { get { return Children<IParcelCollection>(); } }

		public IAddressCollection Addresses
		{
			get
			{
				IAddressCollection addresses = (IAddressCollection)ServerApplication.NewComponent(typeof(IAddressCollection), CurrentUser);
				if (PropertyKey > 1) addresses.LoadWhere("parcelkey IN (SELECT parcelkey FROM parcel WHERE propertykey = @p0)", PropertyKey);
				return addresses;
			}
		}
		#endregion
	}

	public class ParcelCollection : ComponentCollection<Parcel>, IParcelCollection
	{
	}

	public class AddressCollection : ComponentCollection<Address>, IAddressCollection
	{
	}
}
