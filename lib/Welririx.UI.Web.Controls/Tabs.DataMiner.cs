using System;
using Welririx.Core;
using Welririx.UI.Web;

namespace Welririx.UI.Web.Controls
{
	/// <summary>
	/// A page of a tab pane that belongs to an applet of its own (Moniker, a data miner of the
	/// record the page's applet shows): the page's applet embeds that applet when the page is
	/// made, and the page's Method (an applet method of the embedded one) gets the page's client
	/// ID and the key of the record (KeyBind, a bind path of the page's applet) when it fills the
	/// page.
	/// </summary>
	public partial class TabPage
	{
		/// <summary>The bind path of the key of the record the page is about; null for none.</summary>
		public string KeyBind { get; set; }

		/// <summary>The key the bind path gives among the page's applet's components; null for none.</summary>
		private object BoundKey()
		{
			Page page = Page as Page;
			VisualApplet applet = page == null ? null : page.AppletInstance;
			object key;
			if (applet == null || !Binding.TryGet(applet.CompList, KeyBind, out key)) return null;
			return key;
		}

		protected override void OnInit(EventArgs e)
		{
			base.OnInit(e);
			if (String.IsNullOrEmpty(Moniker)) return;
			Page page = Page as Page;
			VisualApplet applet = page == null ? null : page.AppletInstance;
			if (applet == null || applet.IsEmbedded || applet.FindChild(Moniker) != null) return;
			applet.AddChildAppletEx(null, Moniker, null, null, new object[0]);
		}
	}
}
