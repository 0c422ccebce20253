using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Welririx.Core;

namespace Welririx.UI.Web.Controls
{
	/// <summary>
	/// A control whose value the applet reads and writes through VisualContext.ControlValues,
	/// under its client ID, and whose bound object path is in ControlBinds.
	/// </summary>
	public interface IBoundControl
	{
		/// <summary>Enters the control's first value and bind path where the applet has none.</summary>
		void Register(VisualContext ctx);
		/// <summary>Reads the posted value into the context.</summary>
		void Collect(NameValueCollection form, VisualContext ctx);
		/// <summary>Shows the context's value.</summary>
		void Apply(VisualContext ctx);
	}

	#region Value controls
	/// <summary>
	/// A text box bound to an object path; with PopupEvent it has a button that calls that applet
	/// method (a picker).
	/// </summary>
	public partial class EditBox : WebControl, IBoundControl
	{
		public string Text { get { return (string)ViewState["Text"] ?? ""; } set { ViewState["Text"] = value; } }
		public string Bind { get; set; }
		public string Title { get; set; }
		public string PopupEvent { get; set; }
		public bool ReadOnly { get { return Kept(this, "ReadOnly", m_readOnly); } set { m_readOnly = value; Keep(this, "ReadOnly", value); } }
		private bool m_readOnly;
		public bool Multiline { get; set; }
		public event EventHandler TextChanged;

		public virtual void Register(VisualContext ctx)
		{
			if (!ctx.ControlValues.ContainsKey(ClientID)) ctx.ControlValues[ClientID] = TypedValue(Text);
			if (Bind != null) ctx.ControlBinds[ClientID] = Bind;
		}
		public virtual void Collect(NameValueCollection form, VisualContext ctx)
		{
			string v = form[UniqueID];
			if (v != null && !ReadOnly) ctx.ControlValues[ClientID] = TypedValue(v);
		}
		public virtual void Apply(VisualContext ctx)
		{
			Text = Converter.CastToString(ctx.ControlValues[ClientID]);
		}
		protected override void Render(HtmlTextWriter w)
		{
			if (!Visible) return;
			w.Write("<span class=\"field\">");
			if (Title != null) w.Write("<label for=\"" + ClientID + "\">" + HttpUtility.HtmlEncode(Title) + "</label> ");
			if (Multiline)
				w.Write("<textarea id=\"" + ClientID + "\" name=\"" + UniqueID + "\"" + (ReadOnly ? " readonly" : "") + ">" + HttpUtility.HtmlEncode(HTMLComments.Lines(Text)) + "</textarea>");
			else
				w.Write("<input type=\"" + InputType + "\" id=\"" + ClientID + "\" name=\"" + UniqueID + "\" value=\"" + HttpUtility.HtmlAttributeEncode(ShownText) + "\"" + (ReadOnly ? " readonly" : "") + (Enabled ? "" : " disabled") + ChangeScript + " />");
			if (PopupEvent != null) Button.RenderEventButton(w, ClientID + "_popup", ClientID, PopupEvent, "...", "popup");
			w.Write("</span>");
		}
	}

	/// <summary>
	/// A multi-line box for comments in HTML: their line breaks (&lt;br&gt;) show as lines, and
	/// the lines typed go back as line breaks.
	/// </summary>
	public class HTMLComments : EditBox
	{
		public HTMLComments() { Multiline = true; }

		public override void Collect(NameValueCollection form, VisualContext ctx)
		{
			string v = form[UniqueID];
			if (v != null && !ReadOnly) ctx.ControlValues[ClientID] = Regex.Replace(v, "\r?\n", "<br />");
		}

		/// <summary>A comment's text with its HTML line breaks as lines ("\n").</summary>
		public static string Lines(string comments)
		{
			return Regex.Replace(comments, "<br\\s*/?>", "\n", RegexOptions.IgnoreCase);
		}
	}

	/// <summary>
	/// Text bound to an object path; it shows the value and posts nothing.
	/// </summary>
	public partial class Label : WebControl, IBoundControl
	{
		/// <summary>
		/// The text; set by the applet, it is kept in the applet's context too, so that it shows
		/// when the view is shown again (also when it was set while another view was shown).
		/// </summary>
		public string Text
		{
			get { return (string)ViewState["Text"] ?? ""; }
			set
			{
				ViewState["Text"] = value;
				VisualContext ctx = EditBox.HostContext(this);
				if (ctx != null) ctx.ControlValues[ClientID] = value;
			}
		}
		public string Bind { get; set; }
		public void Register(VisualContext ctx)
		{
			if (Bind != null && !ctx.ControlValues.ContainsKey(ClientID)) ctx.ControlValues[ClientID] = Text;
		}
		public void Collect(NameValueCollection form, VisualContext ctx) { }
		public void Apply(VisualContext ctx)
		{
			if (ctx.ControlValues.ContainsKey(ClientID)) Text = Converter.CastToString(ctx.ControlValues[ClientID]);
		}
		protected override void Render(HtmlTextWriter w)
		{
			if (!Visible) return;
			if (!String.IsNullOrEmpty(InfoViewer) && InfoViewerEnabled)
			{
				Button.RenderEventButton(w, ClientID, ClientID, InfoViewer, Text, "textbutton");
				return;
			}
			w.Write("<span id=\"" + ClientID + "\" class=\"label" + (String.IsNullOrEmpty(CssClass) ? "" : " " + CssClass) + "\">" + HttpUtility.HtmlEncode(Text) + "</span>");
		}
	}

	/// <summary>
	/// A check box; its value is a bool (true when checked), as applets cast it.
	/// </summary>
	public partial class CheckBox : WebControl, IBoundControl
	{
		public string Text { get; set; }
		public string Bind { get; set; }
		public bool Checked { get { return ViewState["Checked"] is bool && (bool)ViewState["Checked"]; } set { ViewState["Checked"] = value; } }
		public void Register(VisualContext ctx)
		{
			if (!ctx.ControlValues.ContainsKey(ClientID)) ctx.ControlValues[ClientID] = Checked;
			if (Bind != null) ctx.ControlBinds[ClientID] = Bind;
		}
		public void Collect(NameValueCollection form, VisualContext ctx)
		{
			ctx.ControlValues[ClientID] = form[UniqueID] != null;
		}
		public void Apply(VisualContext ctx)
		{
			Checked = Converter.CastToBool(ctx.ControlValues[ClientID]);
		}
		protected override void Render(HtmlTextWriter w)
		{
			if (!Visible) return;
			w.Write("<span class=\"field\"><input type=\"checkbox\" id=\"" + ClientID + "\" name=\"" + UniqueID + "\" value=\"True\"" + (Checked ? " checked" : "") + ClickScript + " />");
			w.Write("<label for=\"" + ClientID + "\">" + HttpUtility.HtmlEncode(Text) + "</label></span>");
		}
	}

	/// <summary>
	/// An item of a drop-down box.
	/// </summary>
	public partial class DropDownItem : Control
	{
		public string Text { get; set; }
		public string Value { get; set; }
		public string ItemValue { get { return Value ?? Text; } }
	}

	/// <summary>
	/// A drop-down box of its DropDownItem children and the items the applet adds.
	/// </summary>
	[ParseChildren(false)]
	public partial class DropDownBox : WebControl, IBoundControl
	{
		public string Bind { get; set; }
		public string Title { get; set; }
		public string SelectedValue { get { return (string)ViewState["Value"]; } set { ViewState["Value"] = value; } }

		private ArrayList Added
		{
			get
			{
				ArrayList a = ViewState["Added"] as ArrayList;
				if (a == null) { a = new ArrayList(); ViewState["Added"] = a; }
				return a;
			}
		}

		/// <summary>Adds an item; it stays in the box across postbacks.</summary>
		public void AddItem(DropDownItem item)
		{
			if (item != null) Added.Add(new Pair(item.Text, item.ItemValue));
		}

		public DropDownItemList Items
		{
			get
			{
				DropDownItemList items = new DropDownItemList(this);
				foreach (Control c in Controls)
				{
					DropDownItem i = c as DropDownItem;
					if (i != null && !IsRemoved(i.ItemValue)) items.Add(new Pair(i.Text, i.ItemValue));
				}
				foreach (Pair p in Added)
				{
					if (!IsRemoved((string)p.Second)) items.Add(p);
				}
				return items;
			}
		}

		public void Register(VisualContext ctx)
		{
			if (!ctx.ControlValues.ContainsKey(ClientID))
			{
				List<Pair> items = Items;
				ctx.ControlValues[ClientID] = SelectedValue ?? (items.Count > 0 ? (string)items[0].Second : "");
			}
			if (Bind != null) ctx.ControlBinds[ClientID] = Bind;
		}
		public void Collect(NameValueCollection form, VisualContext ctx)
		{
			if (form[UniqueID] != null) ctx.ControlValues[ClientID] = form[UniqueID];
		}
		public void Apply(VisualContext ctx)
		{
			SelectedValue = Converter.CastToString(ctx.ControlValues[ClientID]).Trim();
		}
		protected override void Render(HtmlTextWriter w)
		{
			if (!Visible) return;
			w.Write("<span class=\"field\">");
			if (Title != null) w.Write("<label for=\"" + ClientID + "\">" + HttpUtility.HtmlEncode(Title) + "</label> ");
			w.Write("<select id=\"" + ClientID + "\" name=\"" + UniqueID + "\"" + ChangeScript + ">");
			foreach (Pair p in Items)
			{
				string v = (string)p.Second;
				w.Write("<option value=\"" + HttpUtility.HtmlAttributeEncode(v) + "\"" + (v == SelectedValue ? " selected" : "") + ">" + HttpUtility.HtmlEncode((string)p.First) + "</option>");
			}
			w.Write("</select></span>");
		}
	}

	/// <summary>
	/// A from-to range of a search field: its values are under ClientID_From and ClientID_To.
	/// </summary>
	public partial class SearchRange : WebControl, IBoundControl
	{
		public string Bind { get; set; }
		public string Title { get; set; }
		private string From { get { return (string)ViewState["From"] ?? ""; } set { ViewState["From"] = value; } }
		private string To { get { return (string)ViewState["To"] ?? ""; } set { ViewState["To"] = value; } }
		public void Register(VisualContext ctx)
		{
			foreach (string part in new string[] { "_From", "_To" })
			{
				if (!ctx.ControlValues.ContainsKey(ClientID + part)) ctx.ControlValues[ClientID + part] = "";
				if (Bind != null) ctx.ControlBinds[ClientID + part] = Bind;
			}
		}
		public void Collect(NameValueCollection form, VisualContext ctx)
		{
			if (form[UniqueID + "_From"] != null) ctx.ControlValues[ClientID + "_From"] = form[UniqueID + "_From"];
			if (form[UniqueID + "_To"] != null) ctx.ControlValues[ClientID + "_To"] = form[UniqueID + "_To"];
		}
		public void Apply(VisualContext ctx)
		{
			From = Converter.CastToString(ctx.ControlValues[ClientID + "_From"]);
			To = Converter.CastToString(ctx.ControlValues[ClientID + "_To"]);
		}
		protected override void Render(HtmlTextWriter w)
		{
			if (!Visible) return;
			w.Write("<span class=\"field range\"><label>" + HttpUtility.HtmlEncode(Title) + "</label> ");
			w.Write("<input type=\"text\" placeholder=\"from\" id=\"" + ClientID + "_From\" name=\"" + UniqueID + "_From\" value=\"" + HttpUtility.HtmlAttributeEncode(From) + "\" /> - ");
			w.Write("<input type=\"text\" placeholder=\"to\" id=\"" + ClientID + "_To\" name=\"" + UniqueID + "_To\" value=\"" + HttpUtility.HtmlAttributeEncode(To) + "\" /></span>");
		}
	}
	#endregion

	#region Grid
	/// <summary>
	/// A column of a grid, bound to an object path.
	/// </summary>
	public partial class GridColumn : Control
	{
		public string Bind { get; set; }
		public string Title { get; set; }
		public bool Hidden { get; set; }
		/// <summary>The cells of the bound column are typed in while the grid CanEdit.</summary>
		public bool Editable { get; set; }
	}

	/// <summary>
	/// A grid of rows the applet fills (a GridState), with a check box a row to select rows; its
	/// GridColumn children are its columns and its MenuCommand children the commands on the
	/// selected rows. With OpenEvent each row has a button that selects it and calls that
	/// applet method; with SelectEvent a tick of a row posts the ticks and calls that one.
	/// </summary>
	[ParseChildren(false)]
	public partial class Grid : WebControl, IBoundControl
	{
		public string Title { get; set; }
		public string KeyBind { get; set; }
		public string OpenEvent { get; set; }
		public string SelectEvent { get; set; }
		public bool SingleSelect { get; set; }

		public void Register(VisualContext ctx)
		{
			if (ctx.ControlValues[ClientID] is GridState) return;
			GridState gs = new GridState { KeyBind = KeyBind, ID = ClientID, Bind = Bind, InfoViewer = InfoViewer };
			foreach (Control c in Controls)
			{
				GridColumn col = c as GridColumn;
				if (col == null) continue;
				GridState.ColumnInfo info = gs.AddColumn(col.ID, col.Bind, col.Title);
				info.Visible = !col.Hidden;
				info.Editable = col.Editable && col.Bind != null;
			}
			ctx.ControlValues[ClientID] = gs;
		}
		public void Collect(NameValueCollection form, VisualContext ctx)
		{
			GridState gs = ctx.ControlValues[ClientID] as GridState;
			if (gs == null) return;
			List<int> sel = new List<int>();
			string[] values = form.GetValues(UniqueID + "$sel");
			if (values != null) foreach (string v in values) sel.Add(Converter.CastToInt(v));
			gs.Select(sel);
			Page page = Page as Page;
			if (page != null && page.AppletInstance != null) gs.TakeTypedValues(form, UniqueID, page.AppletInstance.CompList);
		}
		public void Apply(VisualContext ctx)
		{
			m_state = ctx.ControlValues[ClientID] as GridState;
		}
		private GridState m_state;

		protected override void Render(HtmlTextWriter w)
		{
			if (!Visible) return;
			GridState gs = m_state ?? new GridState();
			w.Write("<div class=\"grid\" id=\"" + ClientID + "\">");
			if (Title != null) w.Write("<div class=\"gridtitle\">" + HttpUtility.HtmlEncode(Title) + "</div>");
			w.Write("<table><thead><tr><th></th>");
			foreach (GridState.ColumnInfo c in gs.Columns)
			{
				if (c.Visible) w.Write("<th>" + HttpUtility.HtmlEncode(c.Title ?? c.ID) + "</th>");
			}
			string change = CanEdit ? ChangeEvent : null;
			if (OpenEvent != null) w.Write("<th></th>");
			if (change != null) w.Write("<th></th>");
			w.Write("</tr></thead><tbody>");
			foreach (GridState.GridRow r in gs.Rows)
			{
				w.Write("<tr><td><input type=\"" + (SingleSelect ? "radio" : "checkbox") + "\" name=\"" + UniqueID + "$sel\" value=\"" + r.Index + "\"" + (r.Selected ? " checked" : "")
					+ (SelectEvent == null ? "" : PostScript.Attribute("onchange", ClientID, SelectEvent)) + " /></td>");
				foreach (GridState.GridCell cell in r.Cells)
				{
					if (cell.Column.Visible) RenderCell(w, gs, r, cell);
				}
				if (OpenEvent != null)
				{
					w.Write("<td>");
					Button.RenderEventButton(w, ClientID + "_open" + r.Index, ClientID, OpenEvent + "|" + r.Index, "Open", "open");
					w.Write("</td>");
				}
				if (change != null)
				{
					w.Write("<td>");
					Button.RenderEventButton(w, ClientID + "_change" + r.Index, ClientID, change + "|" + r.Index, "Edit", "open");
					w.Write("</td>");
				}
				w.Write("</tr>");
				RenderSubRows(w, gs, r);
			}
			w.Write("</tbody></table>");
			if (gs.Rows.Count == 0) w.Write("<div class=\"norows\">No records.</div>");
			if (CanAdd && AddEvent != null) Button.RenderEventButton(w, ClientID + "_add", ClientID, AddEvent, "Add", "menucommand");
			if (CanDelete && DeleteEvent != null) Button.RenderEventButton(w, ClientID + "_delete", ClientID, DeleteEvent, "Delete", "menucommand");
			foreach (Control c in Controls)
			{
				if (c is MenuCommand) c.RenderControl(w);
			}
			w.Write("</div>");
		}
	}
	#endregion

	#region Commands
	/// <summary>
	/// A button that posts the form and calls the applet method named by Event.
	/// </summary>
	public partial class Button : WebControl
	{
		public string Text { get { return EditBox.Kept(this, "Text", (string)ViewState["Text"] ?? ""); } set { ViewState["Text"] = value; EditBox.Keep(this, "Text", value); } }
		public string Event { get; set; }

		/// <summary>
		/// Writes a submit button that names the source control and the applet method.
		/// </summary>
		public static void RenderEventButton(HtmlTextWriter w, string id, string sourceId, string eventName, string text, string cssClass)
		{
			w.Write("<button type=\"submit\" class=\"" + cssClass + "\" id=\"" + id + "\" name=\"__WEVENT\" value=\""
				+ HttpUtility.HtmlAttributeEncode(sourceId + "|" + eventName) + "\">" + HttpUtility.HtmlEncode(text) + "</button>");
		}
		protected override void Render(HtmlTextWriter w)
		{
			if (Visible && Enabled) RenderEventButton(w, ClientID, ClientID, Event, Text, "button");
		}
	}

	/// <summary>
	/// A command of a grid's or a page's menu.
	/// </summary>
	public class MenuCommand : Button
	{
		protected override void Render(HtmlTextWriter w)
		{
			if (Visible && Enabled) RenderEventButton(w, ClientID, ClientID, Event, Text, "menucommand");
		}
	}

	/// <summary>
	/// A button shown as a line of text.
	/// </summary>
	public class TextButton : Button
	{
		public event EventHandler Click;
		protected override void Render(HtmlTextWriter w)
		{
			if (!Visible) return;
			string style = Font.Underline ? " style=\"text-decoration:underline\"" : "";
			w.Write("<button type=\"submit\" class=\"textbutton\"" + style + " id=\"" + ClientID + "\" name=\"__WEVENT\" value=\""
				+ HttpUtility.HtmlAttributeEncode(ClientID + "|" + Event) + "\">" + HttpUtility.HtmlEncode(Text) + "</button>");
		}
	}
	#endregion

	#region Containers
	/// <summary>
	/// A container that writes its children inside an element of a CSS class, with a title.
	/// </summary>
	[ParseChildren(false)]
	public abstract class ContainerControl : WebControl
	{
		public string Title { get; set; }
		protected abstract string CssClassName { get; }
		protected override void Render(HtmlTextWriter w)
		{
			if (!Visible) return;
			w.Write("<div class=\"" + CssClassName + "\" id=\"" + ClientID + "\" data-name=\"" + ID + "\">");
			if (!String.IsNullOrEmpty(Title)) w.Write("<div class=\"" + CssClassName + "title\">" + HttpUtility.HtmlEncode(Title) + "</div>");
			RenderChildren(w);
			w.Write("</div>");
		}
	}

	public partial class GroupBox : ContainerControl { protected override string CssClassName { get { return "groupbox"; } } }
	public class GroupArea : ContainerControl { protected override string CssClassName { get { return "grouparea"; } } }
	public partial class NavigationBar : ContainerControl { protected override string CssClassName { get { return "navbar"; } } }
	public partial class TextTemplate : ContainerControl { protected override string CssClassName { get { return "texttemplate"; } } }
	public class SearchGridLayout : ContainerControl { protected override string CssClassName { get { return "searchlayout"; } } }
	public partial class SubProcessBox : ContainerControl { protected override string CssClassName { get { return "subprocess"; } } }

	/// <summary>
	/// A place for an embedded applet's user control.
	/// </summary>
	public partial class UserControlContainer : ContainerControl { protected override string CssClassName { get { return "ucc"; } } }
	public class UCCBindOverride : Control { public string Bind { get; set; } }

	/// <summary>
	/// Places of other modules' parts (maps, assets, attachments): this program shows them
	/// empty.
	/// </summary>
	public class MapDrawer : ContainerControl { protected override string CssClassName { get { return "map"; } } }
	public class GridMapCoordinatorControl : Control { }
	public partial class AssetControl : ContainerControl { protected override string CssClassName { get { return "asset"; } } }
	public partial class AttachmentsCtl : ContainerControl { protected override string CssClassName { get { return "attachments"; } } }
	#endregion
}
