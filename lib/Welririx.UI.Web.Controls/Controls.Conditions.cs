using System;

namespace Welririx.UI.Web.Controls
{
	public partial class Grid
	{
		/// <summary>
		/// Whether the grid stretches to the bottom and the right edge of its place (set when the
		/// place holds nothing else); the page lays grids out at full width in any case.
		/// </summary>
		public bool FollowsBottomEdge { get; set; }
		public bool FollowsRightEdge { get; set; }
	}
}
