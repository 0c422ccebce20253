using System;
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.Search;
using Welririx.UI.Web.Controls;

namespace Welririx.CDR
{
	/// <summary>
	/// The property picker: lists the properties (Welririx.Property.PropertyInformation), narrowed
	/// by the start of their property ID, and answers the parent's callback with its results grid,
	/// whose SelectedKey is the PropertyKey of the row the user picked. Cancel closes it with no
	/// answer. The parents pass true: it is opened as a picker.
	/// </summary>
	public class PropertySearchPopupApplet : SearchApplet
	{
		/// <summary>
		/// Full constructor
		/// </summary>
		public PropertySearchPopupApplet() : base()
		{
		}

		#region Views
		public override Result InitView()
		{
			return base.InitView(true, PagePath + "/PropertySearchPopup.ascx");
		}

		/// <summary>
		/// Lists every property when the popup opens.
		/// </summary>
		protected override Result InitialLoad()
		{
			return PerformSearch();
		}
		#endregion

		#region Events
		/// <summary>
		/// Searches the properties with the form's criteria; the query's root is PropertyInformation.
		/// </summary>
		public override Result PerformSearch()
		{
			SqlBuilder builder = new SqlBuilder();
			builder.AddTableToQuery("Property", "PropertyInformation");
			builder.AddOrderBy(new IDOperative("Property", "PropertyInformation.PropertyID"));
			return PerformSearch(new DBOperativeCollection(), false, builder);
		}
		#endregion
	}
}
