using System;

namespace Welririx.UI.Web.Controls
{
	public partial class AssetControl
	{
		/// <summary>
		/// Whether the user may change the asset of the control; true unless set (kept across
		/// postbacks).
		/// </summary>
		public bool AssetControlEnabled
		{
			get { object v = ViewState["AssetControlEnabled"]; return !(v is bool) || (bool)v; }
			set { ViewState["AssetControlEnabled"] = value; }
		}
	}

	public partial class Button
	{
		/// <summary>
		/// Whether pressing the button checks the required fields of the page first
		/// (ValidatePageControls); true unless set (kept across postbacks).
		/// </summary>
		public bool ValidatesPageControls
		{
			get { object v = ViewState["ValidatesPageControls"]; return !(v is bool) || (bool)v; }
			set { ViewState["ValidatesPageControls"] = value; }
		}
	}

	public partial class DropDownBox
	{
		/// <summary>Whether a choice must be made (kept across postbacks).</summary>
		public bool Required
		{
			get { object v = ViewState["Required"]; return v is bool && (bool)v; }
			set { ViewState["Required"] = value; }
		}

		/// <summary>Whether the box is shown (Visible).</summary>
		public bool IsVisible
		{
			get { return Visible; }
			set { Visible = value; }
		}
	}
}
