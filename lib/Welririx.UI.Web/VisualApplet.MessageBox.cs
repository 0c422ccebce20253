using System;
using System.Collections.Generic;
using System.Text;
using System.Web;
using Welririx.Core;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;

namespace Welririx.UI.Web
{
	/// <summary>
	/// A message box that asks the user: its text shows with the messages, its buttons under it;
	/// the button pressed calls the callback with the button's name ("Yes", "No", "Ok", "Cancel").
	/// </summary>
	public abstract partial class VisualApplet
	{
		#region Members
		private const string MessageBoxButtonPrefix = "wMessageBox_";
		private EventDelegate m_messageBoxCallback;
		private List<CmdShowMessageBox.MessageBoxButton> m_messageBoxButtons;
		#endregion

		/// <summary>
		/// Shows a message with buttons; the one pressed calls the callback with its name.
		/// </summary>
		public Result OpenMessageBox(string message, CmdShowMessageBox.MessageBoxType type, EventDelegate callback, params CmdShowMessageBox.MessageBoxButton[] buttons)
		{
			OpenMessageBox(HttpUtility.HtmlEncode(message ?? "").Replace("\n", "<br />"));
			m_messageBoxCallback = callback;
			m_messageBoxButtons = CmdShowMessageBox.ButtonsOf(buttons);
			return Result.Success;
		}

		/// <summary>
		/// A button of the message box: calls the callback of the box with the button's name.
		/// </summary>
		public Result OnMessageBoxAnswer()
		{
			string source = VContext.SourceID ?? "";
			EventDelegate callback = m_messageBoxCallback;
			m_messageBoxCallback = null;
			m_messageBoxButtons = null;
			if (callback == null || !source.StartsWith(MessageBoxButtonPrefix)) return Result.Success;
			return callback(source.Substring(MessageBoxButtonPrefix.Length)) ?? Result.Success;
		}

		/// <summary>
		/// The HTML of the buttons of the message box opened since the page was last shown; "" when
		/// none was.
		/// </summary>
		public string TakeMessageBoxButtons()
		{
			if (m_messageBoxButtons == null) return "";
			StringBuilder sb = new StringBuilder("<div class=\"messageboxbuttons\">");
			foreach (CmdShowMessageBox.MessageBoxButton b in m_messageBoxButtons)
			{
				string name = CmdShowMessageBox.ButtonName(b);
				sb.Append("<button type=\"submit\" class=\"button\" id=\"").Append(MessageBoxButtonPrefix).Append(name)
					.Append("\" name=\"__WEVENT\" value=\"").Append(MessageBoxButtonPrefix).Append(name).Append("|OnMessageBoxAnswer\">")
					.Append(name).Append("</button>");
			}
			m_messageBoxButtons = null;
			return sb.Append("</div>").ToString();
		}
	}
}
