using System;
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.Search;
using Welririx.UI.Web.Controls;

namespace Welririx.CDR
{
	/// <summary>
	/// The parcel picker: lists the parcels (Welririx.Property.Parcel), narrowed by the start of
	/// their parcel ID, and answers the parent's callback with its results grid, whose SelectedKey
	/// is the ParcelKey of the row the user picked. Cancel closes it with no answer. The parents
	/// pass true: it is opened as a picker.
	/// </summary>
	public class ParcelSearchPopupApplet : SearchApplet
	{
		/// <summary>
		/// Full constructor
		/// </summary>
		public ParcelSearchPopupApplet() : base()
		{
		}

		#region Views
		public override Result InitView()
		{
			return base.InitView(true, PagePath + "/ParcelSearchPopup.ascx");
		}

		/// <summary>
		/// Lists every parcel when the popup opens.
		/// </summary>
		protected override Result InitialLoad()
		{
			return PerformSearch();
		}
		#endregion

		#region Events
		/// <summary>
		/// Searches the parcels with the form's criteria; the query's root is Parcel.
		/// </summary>
		public override Result PerformSearch()
		{
			SqlBuilder builder = new SqlBuilder();
			builder.AddTableToQuery("Property", "Parcel");
			builder.AddOrderBy(new IDOperative("Property", "Parcel.ParcelID"));
			return PerformSearch(new DBOperativeCollection(), false, builder);
		}
		#endregion
	}
}
