using System;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Property;

namespace Welririx.CDR.Planning
{
	/// <summary>
	/// A planning application as a new project application under it sees it: its site, and
	/// when it expires.
	/// </summary>
	public partial interface IPlanningApplication
	{
		IAddress Address { get; }
		IParcel Parcel { get; }
		IPropertyInformation Property { get; }
		DateTime ExpireDateTime { get; set; }
		Result CheckInDatabase();
	}

	public partial class PlanningApplication
	{
		public IAddress Address { get { return Ref<IAddress>(); } }
		public IParcel Parcel { get { return Ref<IParcel>(); } }
		public IPropertyInformation Property { get { return Ref<IPropertyInformation>(); } }
		public DateTime ExpireDateTime { get { return Get<DateTime>(); } set { Set(value); } }
	}
}

namespace Welririx.CDR.Planning
{
	/// <summary>
	/// The planning links of a new application copied from another's.
	/// </summary>
	public partial interface IPlanningProjectApplicationCollection
	{
		Result CopyFrom(IComponentCollection other);
	}
}
