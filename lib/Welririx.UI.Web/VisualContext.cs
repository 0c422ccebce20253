using System;
using System.Collections;
using Welririx.Security.Authentication;

namespace Welririx.UI.Web
{
	/// <summary>
	/// What an applet knows of its session and of the request it is answering: the session
	/// store, the values of the page's controls (by client ID) and the object paths they are
	/// bound to, the control that raised the event, and the page.
	/// </summary>
	public partial class VisualContext
	{
		#region Members
		private Hashtable m_session;
		private readonly Hashtable m_controlValues = new Hashtable();
		private readonly Hashtable m_controlBinds = new Hashtable();
		private readonly Hashtable m_keptSettings = new Hashtable();
		#endregion

		public VisualContext(object parent, Welririx.UI.Web.Controls.Page page, object container, string appletId, string moniker, Hashtable data)
		{
			Page = page;
			AppletID = appletId;
			InstanceId = appletId;
			Moniker = moniker;
			Data = data ?? new Hashtable();
			// A context made while a page is shown reaches the applets of the page's session.
			if (page != null && page.AppletInstance != null) m_session = page.AppletInstance.VContext.Session;
		}

		public VisualContext(Hashtable session, User user, string instanceId, string moniker) : this(null, null, null, instanceId, moniker, null)
		{
			m_session = session;
			CurrentUser = user;
		}

		public Hashtable Session
		{
			get { return m_session ?? (m_session = new Hashtable()); }
			set { m_session = value; }
		}
		public string AppletID { get; set; }
		public string Moniker { get; set; }
		public Hashtable Data { get; set; }
		public User CurrentUser { get; set; }
		public Welririx.UI.Web.Controls.Page Page { get; set; }
		/// <summary>The client ID of the control that raised the event being handled.</summary>
		public string SourceID { get; set; }
		public Hashtable ControlValues { get { return m_controlValues; } }
		/// <summary>The object path each bound control shows, by client ID.</summary>
		public Hashtable ControlBinds { get { return m_controlBinds; } }
		/// <summary>
		/// What the applet set on a control (a grid's CanEdit, a box's ReadOnly, a button's text),
		/// by client ID, setting and view: the control shows it again while its view stays.
		/// </summary>
		public Hashtable KeptSettings { get { return m_keptSettings; } }
	}
}
