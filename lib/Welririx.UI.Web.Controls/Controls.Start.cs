using System;
using Welririx.Core;

namespace Welririx.UI.Web.Controls
{
	public partial class Label
	{
		/// <summary>
		/// The right (its number) the user must hold to zoom into what the label shows; 0: none.
		/// </summary>
		public int ZoomAccessId { get; set; }
	}

	public partial class DropDownItem
	{
		/// <summary>The image shown with the item's text; empty for none.</summary>
		public string Image { get; set; }
	}

	public partial class AssetControl
	{
		/// <summary>Whether an asset must be given.</summary>
		public bool AssetRequired { get; set; }
	}

	public partial class GridState
	{
		/// <summary>Whether the user may add, change and delete the grid's rows.</summary>
		public bool CanAdd = true;
		public bool CanEdit = true;
		public bool CanDelete = true;
	}
}

namespace Welririx.UI.Web.Controls
{
	/// <summary>
	/// A container that embeds an applet of its own (Moniker): when the page's applet has none in
	/// it, the applet is started there, bound to the path of the container's UCCBindOverride.
	/// </summary>
	public partial class UserControlContainer
	{
		public string Moniker { get; set; }

		protected override void OnInit(System.EventArgs e)
		{
			base.OnInit(e);
			if (System.String.IsNullOrEmpty(Moniker)) return;
			Page page = Page as Page;
			VisualApplet applet = page == null ? null : page.AppletInstance;
			if (applet == null || applet.IsEmbedded || applet.EmbeddedChildIn(ID) != null) return;
			string bind = null;
			foreach (System.Web.UI.Control c in Controls)
			{
				if (c is UCCBindOverride) bind = ((UCCBindOverride)c).Bind;
			}
			applet.AddChildAppletEx(null, Moniker, ID, bind, new object[0]);
		}
	}
}
