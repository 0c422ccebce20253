using System;
using System.Collections.Generic;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Welririx.Core;

namespace Welririx.UI.Web.Controls
{
	#region Value controls
	public partial class EditBox
	{
		/// <summary>
		/// A required field: ValidatePageControls asks for it. Set by the applet (a constraint of
		/// the application's milestone), it stays set on the page's next requests.
		/// </summary>
		public bool Required
		{
			get { return ViewState["Required"] is bool && (bool)ViewState["Required"]; }
			set { ViewState["Required"] = value; }
		}
	}

	public partial class Label
	{
		/// <summary>
		/// The applet method the label calls when clicked; without one it is plain text.
		/// </summary>
		public string InfoViewer { get; set; }

		/// <summary>Whether the label calls its method (InfoViewer) when clicked.</summary>
		public bool InfoViewerEnabled
		{
			get { return !(ViewState["InfoViewerEnabled"] is bool) || (bool)ViewState["InfoViewerEnabled"]; }
			set { ViewState["InfoViewerEnabled"] = value; }
		}
	}
	/// <summary>
	/// The edit boxes of a range (it shows two inputs of its own and has none).
	/// </summary>
	public partial class SearchRange
	{
		public List<Control> Items
		{
			get
			{
				List<Control> list = new List<Control>();
				foreach (Control c in Controls)
				{
					if (c is EditBox) list.Add(c);
				}
				return list;
			}
		}
	}
	#endregion

	#region Commands
	/// <summary>
	/// A button's Argument is passed to the applet method it calls.
	/// </summary>
	public partial class Button : IEventArguments
	{
		public string Argument { get; set; }

		public object[] EventArguments { get { return Argument == null ? new object[0] : new object[] { Argument }; } }
	}
	#endregion

	#region Grid
	public partial class GridColumn
	{
		/// <summary>The applet method called after the user zoomed into the column's cell.</summary>
		public string ZoomDelegate { get; set; }
	}

	/// <summary>
	/// A grid bound to a collection (Bind) shows a row an item; AddEvent and DeleteEvent are its
	/// Add and Delete commands (on the selected rows), ChangeEvent a row's Edit button, each shown
	/// while the applet allows it (CanAdd, CanDelete, CanEdit). A grid with an InfoViewer applet
	/// opens it on a row's Open button (OpenEvent).
	/// </summary>
	public partial class Grid
	{
		private bool m_canAdd = true, m_canEdit = true, m_canDelete = true;

		public string Bind { get; set; }
		public string InfoViewer { get; set; }
		public string AddEvent { get; set; }
		public string ChangeEvent { get; set; }
		public string DeleteEvent { get; set; }
		public bool CanAdd { get { return EditBox.Kept(this, "CanAdd", m_canAdd); } set { m_canAdd = value; EditBox.Keep(this, "CanAdd", value); } }
		public bool CanEdit { get { return EditBox.Kept(this, "CanEdit", m_canEdit); } set { m_canEdit = value; EditBox.Keep(this, "CanEdit", value); } }
		public bool CanDelete { get { return EditBox.Kept(this, "CanDelete", m_canDelete); } set { m_canDelete = value; EditBox.Keep(this, "CanDelete", value); } }

		/// <summary>The columns of the grid.</summary>
		public GridColumnCollection Columns
		{
			get { return new GridColumnCollection(this); }
		}

		/// <summary>The rows the grid shows now.</summary>
		public GridState State { get { return CurrentState; } }

		/// <summary>Fills the grid from a table (see GridState.AddData).</summary>
		public Result AddData(DataTable table, bool append)
		{
			return CurrentState == null ? Result.NoDataFound : CurrentState.AddData(table, append);
		}
	}
	#endregion

	#region Containers
	public partial class GroupBox
	{
		public string GroupBoxTitle { get { return Title; } set { Title = value; } }
	}

	public partial class TextTemplate
	{
		/// <summary>The labels of the template.</summary>
		public List<Label> Labels
		{
			get
			{
				List<Label> list = new List<Label>();
				foreach (Control c in Controls)
				{
					if (c is Label) list.Add((Label)c);
				}
				return list;
			}
		}
	}

	public partial class UserControlContainer : ISwapContainer
	{
		public bool ShowsSwappedView { get { return true; } }
	}

	/// <summary>
	/// A box with a text of the applet's (Inner) shown in it.
	/// </summary>
	public partial class SubProcessBox
	{
		public string Inner { get; set; }

		protected override void Render(HtmlTextWriter w)
		{
			if (!Visible) return;
			w.Write("<div class=\"subprocess\" id=\"" + ClientID + "\">");
			if (!String.IsNullOrEmpty(Title)) w.Write("<div class=\"subprocesstitle\">" + HttpUtility.HtmlEncode(Title) + "</div>");
			w.Write("<div class=\"subprocesstext\">" + HttpUtility.HtmlEncode(Inner ?? "") + "</div>");
			RenderChildren(w);
			w.Write("</div>");
		}
	}

	/// <summary>
	/// The attachments of another module: the applet sets which rights the user has on them (0:
	/// allowed, -1: not).
	/// </summary>
	public partial class AttachmentsCtl
	{
		public int ViewAccessId { get; set; }
		public int DeleteAccessId { get; set; }
		public int AddAccessId { get; set; }
	}
	#endregion
}
