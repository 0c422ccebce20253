using System;
using System.Collections.Generic;
using System.Web.UI;

namespace Welririx.UI.Web.Controls
{
	public partial class Button
	{
		/// <summary>The standard buttons of a navigation bar.</summary>
		public enum PredefinedButtons
		{
			None = 0,
			Save,
			Close,
			Cancel,
			Previous,
			Next
		}

		/// <summary>Which standard button this is; None for a button of the applet's own.</summary>
		public PredefinedButtons PredefinedType { get; set; }
	}

	public partial class NavigationBar
	{
		/// <summary>The buttons of the bar.</summary>
		public List<Button> Items
		{
			get
			{
				List<Button> list = new List<Button>();
				foreach (Control c in Controls)
				{
					if (c is Button) list.Add((Button)c);
				}
				return list;
			}
		}
	}

	public partial class UserControlContainer
	{
		/// <summary>
		/// The applet instance and class the user controls put into the container belong to (a
		/// page extension routes its events to them).
		/// </summary>
		public string AppletId { get; set; }
		public string AppletMoniker { get; set; }
	}

	/// <summary>
	/// The node of a tree the user acted on: its ID names what it stands for ("12@DTL": the
	/// details of milestone 12).
	/// </summary>
	[Serializable]
	public class TreeSelectionState
	{
		public string ActionNodeId { get; set; }
	}
}
