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

	[Table("propertyinformation", Key = "PropertyKey")]
	public partial class PropertyInformation : BusinessComponent, IPropertyInformation
	{
		#region Properties
		public int PropertyKey { get { return Get<int>(); } set { Set(value); } }
		public string PropertyID { get { return Get<string>(); } set { Set(value); } }
		#endregion
	}
}
