using System;
using Welririx.Core;

namespace Welririx.UI.Web
{
	/// <summary>
	/// A contained applet started for a place its parent names by client ID (a batch task's set-up
	/// in the window that lists the tasks).
	/// </summary>
	public abstract partial class ContainedVisualApplet
	{
		/// <summary>Shows the applet's user control for the record of that key.</summary>
		public virtual Result InitViewEx(object key, string id)
		{
			return InitView(key);
		}
	}
}
