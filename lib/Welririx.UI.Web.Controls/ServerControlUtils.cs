using System;
using System.Web.UI;
using Welririx.Core;
using Welririx.UI.Web;

namespace Welririx.UI.Web.Controls
{
	/// <summary>
	/// Puts page extensions (user controls of the agency's) into the containers of a page.
	/// </summary>
	public static partial class ServerControlUtils
	{
		/// <summary>
		/// Shows the user controls of the extensions in the container, through the applet the
		/// container names (UserControlContainer.AppletId): a container shows one control, the
		/// extension of the first class.
		/// </summary>
		public static Result AddPageExtensionCollection(AgencyPageExtensionColl collection, string pageName, Control container)
		{
			UserControlContainer ucc = container as UserControlContainer;
			if (collection == null || collection.Count == 0 || ucc == null || ucc.Page == null) return Result.NoDataFound;
			Welririx.UI.Web.Controls.Page page = ucc.Page as Welririx.UI.Web.Controls.Page;
			VisualApplet applet = page == null ? null : page.AppletInstance;
			if (applet == null || (ucc.AppletId != null && applet.InstanceId != ucc.AppletId)) return Result.NoDataFound;
			return applet.SwapView(ucc.ClientID, collection[0].ControlPath);
		}
	}
}
