using System;
using Welririx.Core;
using Welririx.Search;

namespace Welririx.CDR
{
	/// <summary>
	/// The property picker: lists the properties (Welririx.Property.PropertyInformation), narrowed
	/// by the start of their property ID, and answers the parent's callback with its results grid,
	/// whose SelectedKey is the PropertyKey of the row the user picked. Cancel closes it with no
	/// answer. The parents pass true: it is opened as a picker.
	/// </summary>
	public class PropertySearchPopupApplet : ListPopupApplet
	{
		protected override string PopupView { get { return "PropertySearchPopup.ascx"; } }
		protected override string RootNamespace { get { return "Property"; } }
		protected override string Root { get { return "PropertyInformation"; } }
		protected override string OrderBy { get { return "PropertyInformation.PropertyID"; } }
	}
}
