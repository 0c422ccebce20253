using System;
using System.Collections.Generic;

namespace Welririx.UI.Web.Controls
{
	/// <summary>
	/// The buttons of a message box that asks the user (VisualApplet.OpenMessageBox with a
	/// callback): the callback gets the name of the button pressed ("Yes", "No", "Ok", "Cancel").
	/// </summary>
	public partial class CmdShowMessageBox
	{
		[Flags]
		public enum MessageBoxButton
		{
			None = 0,
			Ok = 1,
			OK = Ok,
			Cancel = 2,
			Yes = 4,
			No = 8
		}

		/// <summary>The buttons one or more values stand for, each once, in the order Yes, No, Ok, Cancel.</summary>
		public static List<MessageBoxButton> ButtonsOf(MessageBoxButton[] values)
		{
			MessageBoxButton all = MessageBoxButton.None;
			if (values != null) foreach (MessageBoxButton b in values) all |= b;
			List<MessageBoxButton> list = new List<MessageBoxButton>();
			foreach (MessageBoxButton b in new MessageBoxButton[] { MessageBoxButton.Yes, MessageBoxButton.No, MessageBoxButton.Ok, MessageBoxButton.Cancel })
			{
				if ((all & b) == b) list.Add(b);
			}
			if (list.Count == 0) list.Add(MessageBoxButton.Ok);
			return list;
		}

		/// <summary>The name of a button, as the callback gets it.</summary>
		public static string ButtonName(MessageBoxButton button)
		{
			switch (button)
			{
				case MessageBoxButton.Yes: return "Yes";
				case MessageBoxButton.No: return "No";
				case MessageBoxButton.Cancel: return "Cancel";
				default: return "Ok";
			}
		}
	}
}
