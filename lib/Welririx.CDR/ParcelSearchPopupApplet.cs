using System;
using Welririx.Core;
using Welririx.Search;

namespace Welririx.CDR
{
	/// <summary>
	/// The parcel picker: lists the parcels (Welririx.Property.Parcel), narrowed by the start of
	/// their parcel ID, and answers the parent's callback with its results grid, whose SelectedKey
	/// is the ParcelKey of the row the user picked. Cancel closes it with no answer. The parents
	/// pass true: it is opened as a picker.
	/// </summary>
	public class ParcelSearchPopupApplet : ListPopupApplet
	{
		protected override string PopupView { get { return "ParcelSearchPopup.ascx"; } }
		protected override string RootNamespace { get { return "Property"; } }
		protected override string Root { get { return "Parcel"; } }
		protected override string OrderBy { get { return "Parcel.ParcelID"; } }
	}
}
