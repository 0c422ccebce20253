/*
 * Builds a picker from a class name and an object path: InitView resolves the class the path ends
 * in, saves it as the query root and sets up a grid and a find box bound to its last property, and
 * PerformSearch, also run on opening, queries from that saved root.
 */
using System;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.UI.Web.Controls;

namespace Welririx.Search
{
	/// <summary>
	/// The system's search popup (SearchApplet.SystemPopupSearch): lists the components an
	/// object path ends in, filtered by the text of its column, and answers the grid with the
	/// row picked.
	/// </summary>
	public class SystemPopupSearchApplet : SearchApplet
	{
		private const string m_GRID = "_ctl0_gdSearch";
		private const string m_FIND = "_ctl0_ebFind";

		public override string PagePath { get { return "Search"; } }

		public override Result InitView()
		{
			string className = (string)Arguments[0];
			string[] names = ((string)Arguments[1]).Split('.');
			string ns = className.Substring(0, className.LastIndexOf('.'));
			Type cls = ServerApplication.ResolveClass(SqlBuilder.RootClass(ns.Substring("Welririx.".Length), names[0]));
			// Names between the first and the last each step through a reference: for
			// "ProjectApplication.Parcel.ParcelID" the loop moves from the root to Parcel, and
			// ParcelID becomes the column.
			for (int i = 1; i < names.Length - 1; i++)
			{
				cls = ComponentMeta.For(cls).ReferenceClass(names[i]);
			}
			ComponentMeta meta = ComponentMeta.For(cls);
			string column = cls.Name + "." + names[names.Length - 1];
			SaveStateValue("Namespace", cls.Namespace.Substring("Welririx.".Length));
			SaveStateValue("Root", cls.Name);
			GridState gs = new GridState { KeyBind = cls.Name + "." + meta.KeyProperty };
			gs.AddColumn("gcKey", gs.KeyBind, "Key").Visible = false;
			gs.AddColumn("gcValue", column, names[names.Length - 1]);
			VContext.ControlValues[m_GRID] = gs;
			// Binding the find box to the column makes AddFormCriteria filter on it, with a Like
			// criterion when the property is text.
			VContext.ControlBinds[m_FIND] = column;
			return base.InitView(false, PagePath + "/SystemPopupSearch.ascx");
		}

		public override Result PerformSearch()
		{
			SqlBuilder builder = new SqlBuilder();
			builder.AddTableToQuery((string)GetStateValue("Namespace"), (string)GetStateValue("Root"));
			return PerformSearch(new DBOperativeCollection(), false, builder);
		}

		protected override Result InitialLoad()
		{
			return PerformSearch();
		}


	}
}
