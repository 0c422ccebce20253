using System;
using System.Web.UI;
using Welririx.Core;
using Welririx.UI.Web;

namespace Welririx.UI.Web.Controls
{
	#region Value controls
	/// <summary>
	/// A value the applet puts into a box while its view is being filled (Value), and a box whose
	/// text is a password: it shows no text the user typed.
	/// </summary>
	public partial class EditBox
	{
		/// <summary>
		/// The kind of value the box holds: a Number box's value is an int (0 for no number).
		/// </summary>
		public DataType DataType { get; set; }

		/// <summary>The value of a text as the box holds it (see DataType).</summary>
		private object TypedValue(string text)
		{
			return DataType == DataType.Number ? (object)Converter.CastToInt(text) : text;
		}

		/// <summary>A password box: its input hides the text and is not sent back filled in.</summary>
		public bool Password { get; set; }

		/// <summary>
		/// The box's value. Set by the applet, it is the value the box shows (and, bound, what goes
		/// into its component), as SetControlValue would give it.
		/// </summary>
		public string Value
		{
			get
			{
				VisualContext ctx = HostContext(this);
				return ctx != null && ctx.ControlValues.ContainsKey(ClientID) ? Converter.CastToString(ctx.ControlValues[ClientID]) : Text;
			}
			set
			{
				Text = value;
				VisualContext ctx = HostContext(this);
				if (ctx == null) return;
				ctx.ControlValues[ClientID] = value;
				if (!ctx.ShownValues.ContainsKey(ClientID)) ctx.ShownValues[ClientID] = null;
			}
		}

		private string InputType { get { return Password ? "password" : "text"; } }

		/// <summary>A password box shows only a text the applet put into it while it is locked.</summary>
		private string ShownText { get { return Password && Enabled ? "" : Text; } }

		/// <summary>The context of the applet of the page the control is on; null off such a page.</summary>
		internal static VisualContext HostContext(Control c)
		{
			Page page = c.Page as Page;
			return page == null || page.AppletInstance == null ? null : page.AppletInstance.VContext;
		}

		/// <summary>
		/// Keeps a setting the applet gives a control on its page (not one of the markup, set before
		/// the control is on a page), so that the control has it at each request while the view stays.
		/// </summary>
		internal static void Keep(Control c, string setting, object value)
		{
			VisualContext ctx = HostContext(c);
			if (ctx != null) ctx.KeptSettings[c.ClientID + "|" + setting + "|" + ((Page)c.Page).ViewPage] = value;
		}

		/// <summary>The setting kept for the control (see Keep), or the one it has.</summary>
		internal static T Kept<T>(Control c, string setting, T value)
		{
			VisualContext ctx = HostContext(c);
			object kept = ctx == null ? null : ctx.KeptSettings[c.ClientID + "|" + setting + "|" + ((Page)c.Page).ViewPage];
			return kept is T ? (T)kept : value;
		}
	}

	/// <summary>
	/// The value a drop-down box starts with (DefaultValue): the applet sets it when it fills the
	/// box for the first time.
	/// </summary>
	public partial class DropDownBox
	{
		public string DefaultValue
		{
			get { return (string)ViewState["Default"]; }
			set
			{
				ViewState["Default"] = value;
				SelectedValue = value;
				VisualContext ctx = EditBox.HostContext(this);
				if (ctx != null) ctx.ControlValues[ClientID] = value;
			}
		}
	}
	#endregion
}
