/*
 * Declares the address component and its class, whose properties all read and write through
 * BusinessComponent's Get and Set rather than fields of their own. FullAddress is stored like the
 * other parts and is not built from them here.
 */
using System;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.Property
{
	/// <summary>
	/// A street address.
	/// </summary>
	public partial interface IAddress : IComponent
	{
		int AddressKey { get; set; }
		string StreetNumber { get; set; }
		string StreetName { get; set; }
		string City { get; set; }
		string Zip { get; set; }
		string FullAddress { get; set; }
	}

	public partial class Address : BusinessComponent, IAddress
	{
		#region Properties
		/// <summary>
		/// AddressFullApplet treats a key of 1 or less as no address and loads only greater keys.
		/// </summary>
		public int AddressKey { get { return Get<int>(); } set { Set(value); } }
		public string StreetNumber { get { return Get<string>(); } set { Set(value); } }
		public string StreetName { get { return Get<string>(); } set { Set(value); } }
		public string City { get { return Get<string>(); } set { Set(value); } }
		public string Zip { get { return Get<string>(); } set { Set(value); } }
		/// <summary>
		/// The whole address on one line, as lists show it.
		/// </summary>
		public string FullAddress { get { return Get<string>(); } set { Set(value); } }
		#endregion
	}
}
