using System;
using Welririx.Core;

namespace Welririx.UI.Web
{
	/// <summary>
	/// An applet another applet starts as its child: it shows its page (PageUrl) in a window of
	/// its own over the parent, and hands its answer back when that window closes.
	/// </summary>
	public abstract class ChildVisualApplet : VisualApplet
	{
		protected ChildVisualApplet()
		{
		}

		/// <summary>The page the applet shows.</summary>
		protected virtual string PageUrl { get { return null; } }

		/// <summary>Shows the applet's page.</summary>
		public override Result InitView()
		{
			if (String.IsNullOrEmpty(PageUrl)) return new Result(this, 1, ResultSeverity.Error, GetType().Name + " has no page.");
			return OpenModalWindow(PageUrl, 0, 0, null);
		}

		/// <summary>Shows the applet's page for the record of that key.</summary>
		public virtual Result InitView(object key)
		{
			return InitView();
		}
	}
}
