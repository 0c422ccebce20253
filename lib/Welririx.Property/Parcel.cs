using System;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.Property
{
	/// <summary>
	/// A parcel of land, known by its parcel ID.
	/// </summary>
	public partial interface IParcel : IComponent
	{
		int ParcelKey { get; set; }
		string ParcelID { get; set; }
	}

	public partial class Parcel : BusinessComponent, IParcel
	{
		#region Properties
		public int ParcelKey { get { return Get<int>(); } set { Set(value); } }
		public string ParcelID { get { return Get<string>(); } set { Set(value); } }
		#endregion
	}
}
