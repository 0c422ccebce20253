using System;
using Welririx.Core;

namespace Welririx.UI.Web.Controls
{
	/// <summary>
	/// Scripts the page writes once: wFind(id) finds an element by its client ID or by the ID its
	/// client ID ends with.
	/// </summary>
	public static class ClientScripts
	{
		public const string Find =
			"function wFind(i){return document.getElementById(i)||document.querySelector('[id$=\"_'+i+'\"]');}";
	}

	/// <summary>
	/// Scripts that find a control of the page in the browser.
	/// </summary>
	public static class ControlUtils
	{
		/// <summary>
		/// A script that puts the element of a control (or, missing, a detached one) into a variable,
		/// with setTitle(text) for a grid's title.
		/// </summary>
		public static string GetFindControlScript(string variable, string clientId)
		{
			return "var " + variable + "=wFind('" + clientId + "')||document.createElement('div');" + variable
				+ ".setTitle=function(t){var e=this.querySelector('.gridtitle');if(e)e.textContent=t;};";
		}
	}

	/// <summary>Runs a script of the applet's.</summary>
	public class CmdRenderScript : PageCommand
	{
		private readonly string m_script;
		public CmdRenderScript(string script) { m_script = script; }
		public override string Script { get { return m_script ?? ""; } }
	}

	/// <summary>Disables or enables a button (or the buttons inside an element).</summary>
	public class CmdSetInternalButtonDisabled : PageCommand
	{
		private readonly string m_id;
		private readonly bool m_disabled;
		public CmdSetInternalButtonDisabled(string id, bool disabled) { m_id = id; m_disabled = disabled; }
		/// <summary>A button of a navigation bar.</summary>
		public CmdSetInternalButtonDisabled(string navigationBarId, string buttonId, bool disabled) : this(buttonId, disabled) { }
		public override string Script
		{
			get
			{
				string d = m_disabled ? "true" : "false";
				return "(function(e){if(!e)return;if(e.tagName=='BUTTON'||e.tagName=='INPUT')e.disabled=" + d
					+ ";else{var b=e.querySelectorAll('button');for(var i=0;i<b.length;i++)b[i].disabled=" + d + ";}})(wFind(" + Quote(m_id) + "));";
			}
		}
	}

	/// <summary>Sets the title of a group box.</summary>
	public class CmdSetGroupTitle : PageCommand
	{
		private readonly string m_id, m_title;
		public CmdSetGroupTitle(string id, string title) { m_id = id; m_title = title; }
		public override string Script
		{
			get
			{
				return "(function(e){if(!e)return;var t=e.querySelector('.groupboxtitle');if(!t){t=document.createElement('div');t.className='groupboxtitle';e.insertBefore(t,e.firstChild);}t.textContent="
					+ Quote(m_title) + ";})(wFind(" + Quote(m_id) + "));";
			}
		}
	}

	/// <summary>Shows or hides the title of a page of a tab pane.</summary>
	public class CmdShowTab : PageCommand
	{
		private readonly string m_pane, m_tab;
		private readonly bool m_show;
		public CmdShowTab(string paneId, string tabTitle, bool show) { m_pane = paneId; m_tab = tabTitle; m_show = show; }
		public override string Script
		{
			get
			{
				return "(function(p){if(!p)return;var b=p.querySelectorAll('.tabheaders button');for(var i=0;i<b.length;i++)if(b[i].getAttribute('data-title')=="
					+ Quote(m_tab) + ")b[i].style.display='" + (m_show ? "" : "none") + "';})(wFind(" + Quote(m_pane) + "));";
			}
		}
	}

	/// <summary>Sets the value of an input in the browser.</summary>
	public class CmdSetControlValue : PageCommand
	{
		private readonly string m_id, m_value;
		public CmdSetControlValue(string id, string value) { m_id = id; m_value = value; }
		public override string Script
		{
			get { return "(function(e){if(e)e.value=" + Quote(m_value) + ";})(wFind(" + Quote(m_id) + "));"; }
		}
	}

	/// <summary>
	/// Sets an attribute of an element in the browser; Visible shows or hides it.
	/// </summary>
	public class CmdSetControlAttribute : PageCommand
	{
		private readonly string m_id, m_attribute;
		private readonly object m_value;
		public CmdSetControlAttribute(string id, string attribute, object value) { m_id = id; m_attribute = attribute; m_value = value; }
		public override string Script
		{
			get
			{
				if (m_attribute == "Visible")
				{
					return "(function(e){if(e)e.style.display='" + (Converter.CastToBool(m_value) ? "" : "none") + "';})(wFind(" + Quote(m_id) + "));";
				}
				return "(function(e){if(e)e.setAttribute(" + Quote(m_attribute) + "," + Quote(Converter.CastToString(m_value)) + ");})(wFind(" + Quote(m_id) + "));";
			}
		}
	}

	/// <summary>
	/// Enables or disables a command of an action button's menu.
	/// </summary>
	public class CmdSetActionButtonCommandsVisibility : PageCommand
	{
		private readonly string m_button, m_command;
		private readonly bool m_visible, m_enabled;
		public CmdSetActionButtonCommandsVisibility(string actionButtonId, bool visible, string commandId, bool enabled)
		{
			m_button = actionButtonId;
			m_visible = visible;
			m_command = commandId;
			m_enabled = enabled;
		}
		public override string Script
		{
			get
			{
				return "(function(a){if(!a)return;var c=a.querySelector('[id$=\"" + m_command + "\"]');if(c){c.disabled=" + (m_enabled ? "false" : "true")
					+ ";c.style.display='" + (m_visible ? "" : "none") + "';}})(wFind(" + Quote(m_button) + "));";
			}
		}
	}

	/// <summary>
	/// A message box; its kind names the buttons it has in the browser.
	/// </summary>
	public partial class CmdShowMessageBox
	{
		public enum MessageBoxType
		{
			OK,
			Ok = OK,
			Information,
			Warning,
			Error,
			YesNo,
			Message
		}
	}
}
