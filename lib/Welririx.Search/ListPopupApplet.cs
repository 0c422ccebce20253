using System;
using Welririx.Core;
using Welririx.Core.Data;

namespace Welririx.Search
{
	/// <summary>
	/// A picker that lists the rows of one component, ordered by one of its paths: the view lists
	/// them all when it opens, Search narrows them by the form, and OnSelect / OnCancel (of the
	/// search base) close it with the grid picked or with no answer.
	/// </summary>
	public abstract class ListPopupApplet : SearchApplet
	{
		/// <summary>The user control of the picker, under PagePath.</summary>
		protected abstract string PopupView { get; }
		/// <summary>The namespace of the listed component ("Property").</summary>
		protected abstract string RootNamespace { get; }
		/// <summary>The listed component ("Parcel").</summary>
		protected abstract string Root { get; }
		/// <summary>The object path the rows are ordered by ("Parcel.ParcelID").</summary>
		protected abstract string OrderBy { get; }

		#region Views
		public override Result InitView()
		{
			return base.InitView(true, PagePath + "/" + PopupView);
		}

		/// <summary>Lists every row when the picker opens.</summary>
		protected override Result InitialLoad()
		{
			return PerformSearch();
		}
		#endregion

		#region Events
		/// <summary>Searches with the form's criteria; the query's root is the listed component.</summary>
		public override Result PerformSearch()
		{
			SqlBuilder builder = new SqlBuilder();
			builder.AddTableToQuery(RootNamespace, Root);
			builder.AddOrderBy(new IDOperative(RootNamespace, OrderBy));
			return PerformSearch(new DBOperativeCollection(), false, builder);
		}
		#endregion
	}
}
