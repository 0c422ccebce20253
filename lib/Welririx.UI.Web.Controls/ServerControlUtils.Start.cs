using System;
using Welririx.CDR;
using Welririx.Core;
using Welririx.UI.Web;

namespace Welririx.UI.Web.Controls
{
	/// <summary>
	/// What applets do with page extensions on their pages.
	/// </summary>
	public static partial class ServerControlUtils
	{
		/// <summary>
		/// Swaps the user control of each page extension into the container (one after the
		/// other): the first extension's control is shown there. An extension without a control
		/// is left out.
		/// </summary>
		public static Result SwapPageExtension(AgencyPageExtensionColl extensions, VisualContext context, string containerId, out CmdSwapAgencyView command)
		{
			command = new CmdSwapAgencyView(containerId);
			VisualApplet applet;
			Result result = VisualApplet.GetAppletInstance(out applet, context);
			if (applet == null) return result;
			foreach (AgencyPageExtension ext in extensions)
			{
				if (String.IsNullOrEmpty(ext.ControlPath)) continue;
				return applet.SwapView(containerId, ext.ControlPath);
			}
			return Result.Success;
		}
	}

}
