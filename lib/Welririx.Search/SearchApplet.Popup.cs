using System;
using Welririx.Core;

namespace Welririx.Search
{
	/// <summary>
	/// A search opened as a picker: its view is the user control PageUrl names, and its results
	/// go to the window it is shown in (SearchPerformToWindow).
	/// </summary>
	public abstract partial class SearchApplet
	{
		/// <summary>The user control the search shows; null when the applet sets its view itself.</summary>
		protected virtual string PageUrl { get { return null; } }

		/// <summary>Whether the results are shown in the search's own window.</summary>
		public bool SearchPerformToWindow { get; set; }

		/// <summary>Shows the search's user control (PageUrl).</summary>
		public override Result InitView()
		{
			if (String.IsNullOrEmpty(PageUrl)) return new Result(this, 1, ResultSeverity.Error, GetType().Name + " has no page.");
			return InitView(true, PageUrl);
		}
	}
}
