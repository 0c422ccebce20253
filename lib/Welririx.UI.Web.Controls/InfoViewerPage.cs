using System;
using System.Web.UI;
using Welririx.UI.Web;

namespace Welririx.UI.Web.Controls
{
	/// <summary>
	/// A button of the info viewer's header: it calls InfoNext/PreviousButtonClicked(value, false).
	/// </summary>
	public class InfoViewerButton : Button, IEventArguments
	{
		public new object[] EventArguments { get { return new object[] { null, false }; } }
	}

	/// <summary>
	/// The page of an info viewer (InfoViewerApplet). With a header (HasHeader, the default) it
	/// has Previous and Next buttons while there are several records to page through, and Close.
	/// </summary>
	public class InfoViewerPage : Page
	{
		private bool m_hasHeader = true;

		public bool HasHeader { get { return m_hasHeader; } set { m_hasHeader = value; } }

		protected override void OnInit(EventArgs e)
		{
			base.OnInit(e);
			InfoViewerApplet viewer = AppletInstance as InfoViewerApplet;
			if (!HasHeader || viewer == null || Form == null) return;
			NavigationBar header = new NavigationBar { ID = "nbInfoViewer" };
			if (viewer.InfoViewerKeys.Count > 1)
			{
				header.Controls.Add(new InfoViewerButton { ID = "btnInfoPrevious", Text = "Previous", Event = "InfoPreviousButtonClicked" });
				header.Controls.Add(new InfoViewerButton { ID = "btnInfoNext", Text = "Next", Event = "InfoNextButtonClicked" });
			}
			if (viewer.Parent != null) header.Controls.Add(new Button { ID = "btnInfoClose", Text = "Close", Event = "OnInfoViewerClose" });
			if (header.Controls.Count > 0) Form.Controls.AddAt(0, header);
		}
	}
}
