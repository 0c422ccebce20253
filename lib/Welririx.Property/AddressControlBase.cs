using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using Welririx.UI.Web.Controls;

namespace Welririx.Property
{
	/// <summary>
	/// The base of the places for the address of a site: how the place is used (Type).
	/// </summary>
	public abstract class AddressControlBase : ContainerControl
	{
		/// <summary>
		/// How an address control is used: Edit, the user looks up and picks an address; Display,
		/// the address is shown and cannot be changed.
		/// </summary>
		public enum ControlType
		{
			Edit = 0,
			Display = 1
		}

		/// <summary>How the control is used; Edit unless set (kept across postbacks).</summary>
		public ControlType Type
		{
			get { object v = ViewState["Type"]; return v is ControlType ? (ControlType)v : ControlType.Edit; }
			set { ViewState["Type"] = value; }
		}

		/// <summary>
		/// A control that displays its address only has the fields and buttons of the address it
		/// holds turned off, and the list of addresses to pick from hidden.
		/// </summary>
		protected override void OnPreRender(EventArgs e)
		{
			base.OnPreRender(e);
			if (Type == ControlType.Display) DisplayOnly(this);
		}

		private static void DisplayOnly(Control parent)
		{
			foreach (Control c in parent.Controls)
			{
				if (c is EditBox || c is Welririx.UI.Web.Controls.Button) ((WebControl)c).Enabled = false;
				else if (c is Grid) c.Visible = false;
				DisplayOnly(c);
			}
		}
	}
}
