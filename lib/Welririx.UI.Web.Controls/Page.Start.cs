using System;
using System.Collections.Generic;
using Welririx.Core;

namespace Welririx.UI.Web.Controls
{
	public partial class Page
	{
		/// <summary>
		/// The commands the page will run in the browser, as the applet has added them so far.
		/// </summary>
		public PageCommandList Commands
		{
			get { return new PageCommandList(m_applet == null ? new List<PageCommand>() : m_applet.Commands); }
		}
	}
}
