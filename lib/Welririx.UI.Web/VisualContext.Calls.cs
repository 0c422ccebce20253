using System;
using Welririx.Core;

namespace Welririx.UI.Web
{
	/// <summary>
	/// A context is the Context of its applet instance; through it a method of that applet is
	/// called by name.
	/// </summary>
	public partial class VisualContext : Welririx.Core.Context
	{
		private readonly System.Collections.Hashtable m_shownValues = new System.Collections.Hashtable();

		/// <summary>
		/// The value each bound control showed when it was last shown or posted, by client ID: a
		/// value the applet changes since goes into the component the control is bound to.
		/// </summary>
		public System.Collections.Hashtable ShownValues { get { return m_shownValues; } }

		private readonly System.Collections.Hashtable m_viewControls = new System.Collections.Hashtable();

		/// <summary>The client IDs of the controls each page showed when it was last shown, by page.</summary>
		public System.Collections.Hashtable ViewControls { get { return m_viewControls; } }

		/// <summary>
		/// Calls the method of that name of the applet this context belongs to.
		/// </summary>
		public Result CallEventProc(string methodName, object source, object[] args)
		{
			return VisualApplet.CallEventProc(this, methodName, source, args);
		}
	}
}
