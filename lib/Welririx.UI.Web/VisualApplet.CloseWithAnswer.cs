using System;
using Welririx.Core;

namespace Welririx.UI.Web
{
	/// <summary>
	/// Closing a window with an answer: the first value says whether the parent refreshes (its
	/// page is shown again in any case here), the values after it are the answer the parent's
	/// callback gets ("CloseModalView(true, false)" answers false).
	/// </summary>
	public abstract partial class VisualApplet
	{
		/// <summary>
		/// Closes the modal page shown now; when it is the applet's only window (a child applet's
		/// page), closes the applet, handing the values to the parent's callback. With
		/// refreshParent, the components the parent handed in take the applet's changes first.
		/// </summary>
		public Result CloseModalView(bool refreshParent, params object[] values)
		{
			if (refreshParent) HandBackCopies();
			return CloseModalView((object[])(values ?? new object[0]));
		}
	}
}
