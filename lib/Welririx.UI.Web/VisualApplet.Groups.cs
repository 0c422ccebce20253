using System;
using Welririx.Core;
using Welririx.UI.Web.Controls;

namespace Welririx.UI.Web
{
	/// <summary>
	/// A swap that names what it swapped (CmdSwapView): the page shows the user control swapped
	/// in at once, the command tells the caller which it was.
	/// </summary>
	public abstract partial class VisualApplet
	{
		/// <summary>
		/// Puts the user control into the container (SwapView); the command names the swap.
		/// </summary>
		public Result SwapView(string containerId, string ascxPath, out CmdSwapView refreshControl)
		{
			refreshControl = new CmdSwapView(containerId, ascxPath);
			return SwapView(containerId, ascxPath);
		}
	}
}

namespace Welririx.UI.Web.Controls
{
	/// <summary>
	/// A user control swapped into a container of the page: the page loads it itself, so the
	/// browser has nothing to run for it.
	/// </summary>
	public class CmdSwapView : PageCommand
	{
		public readonly string ContainerId;
		public readonly string View;

		public CmdSwapView(string containerId, string view)
		{
			ContainerId = containerId;
			View = view;
		}

		public override string Script { get { return ""; } }
	}
}
