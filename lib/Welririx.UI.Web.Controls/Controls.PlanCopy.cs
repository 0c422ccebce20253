using System;
using System.Web;
using System.Web.UI;
using Welririx.Core;
using Welririx.UI.Web;

namespace Welririx.UI.Web.Controls
{
	#region Grid
	/// <summary>
	/// A column with an Event shows a button in each row that calls that applet method with the
	/// row's value of the column (a model's number), or the row's key where it has none (a log
	/// history column); a column the applet hides (HideAlways) stays hidden in the grid's rows
	/// across requests.
	/// </summary>
	public partial class GridColumn
	{
		/// <summary>The applet method a row's button in the column calls with the row's value of it (or key).</summary>
		public string Event { get; set; }

		/// <summary>Shows or hides the column in the rows of its grid.</summary>
		private void ShowInGrid(bool visible)
		{
			Grid grid = Parent as Grid;
			if (grid != null) grid.ShowColumn(ID, visible);
		}
	}

	public partial class Grid
	{
		/// <summary>Shows or hides the column of that ID in the grid's rows.</summary>
		internal void ShowColumn(string columnId, bool visible)
		{
			GridState gs = CurrentState;
			if (gs == null || columnId == null) return;
			foreach (GridState.ColumnInfo c in gs.Columns)
			{
				if (c.ID == columnId) c.Visible = visible;
			}
		}

		/// <summary>
		/// Writes a cell: its text (its lines and HTML line breaks as line breaks), in a column with
		/// an Event a button that calls it for the row, or in an editable column of a grid that
		/// CanEdit a box to type the value in.
		/// </summary>
		private void RenderCell(HtmlTextWriter w, GridState gs, GridState.GridRow r, GridState.GridCell cell)
		{
			GridColumn column = cell.Column.ID == null ? null : FindControl(cell.Column.ID) as GridColumn;
			if (column != null && !String.IsNullOrEmpty(column.Event))
			{
				w.Write("<td class=\"eventcell\">");
				string text = Converter.CastToString(cell.Value);
				Button.RenderEventButton(w, ClientID + "_" + column.ID + r.Index, ClientID, column.Event + "|" + r.Index + "|" + column.ID, text.Length > 0 ? text : (column.Title ?? column.ID), "open");
				w.Write("</td>");
				return;
			}
			if (CanEdit && cell.Column.Editable)
			{
				w.Write("<td><input type=\"text\" name=\"" + UniqueID + "$" + r.Index + "$" + cell.Column.ID + "\" value=\""
					+ HttpUtility.HtmlAttributeEncode(Converter.CastToString(cell.Value)) + "\" /></td>");
				return;
			}
			w.Write("<td" + gs.CellStyle(r, cell) + ">" + HttpUtility.HtmlEncode(HTMLComments.Lines(Converter.CastToString(cell.Value))).Replace("\n", "<br />") + "</td>");
		}
	}
	#endregion
}

namespace Welririx.UI.Web.Controls
{
	#region Value controls
	public partial class EditBox
	{
		/// <summary>
		/// False when the box is a Date box (DataType.Date) and its value is a text that is not a
		/// date; an empty box, and a box of another kind, hold a valid date.
		/// </summary>
		public bool HoldsValidDate(object value)
		{
			if (DataType != DataType.Date || value is DateTime) return true;
			string text = Converter.CastToString(value).Trim();
			DateTime d;
			return text.Length == 0 || DateTime.TryParse(text, out d);
		}
	}
	#endregion
}
