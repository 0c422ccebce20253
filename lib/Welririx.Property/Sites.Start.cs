using System;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.Property
{
	/// <summary>
	/// The parcel an address lies on.
	/// </summary>
	public partial interface IAddress
	{
		IParcel Parcel { get; set; }
	}

	/// <summary>
	/// The property a parcel belongs to.
	/// </summary>
	public partial interface IParcel
	{
		IPropertyInformation Property { get; set; }
	}

	public partial class Address
	{
		public IParcel Parcel { get { return Ref<IParcel>(); } set { SetRef(value); } }
	}

	public partial class Parcel
	{
		public IPropertyInformation Property { get { return Ref<IPropertyInformation>(); } set { SetRef(value); } }
	}
}
