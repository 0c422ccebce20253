using System;
using System.Collections;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using Welririx.Core;

namespace Welririx.UI.Web.Controls
{
	/// <summary>
	/// A point on a page (a map drawer's click).
	/// </summary>
	[Serializable]
	public struct Point
	{
		public int X;
		public int Y;
	}

	/// <summary>
	/// A command the page runs in the browser that an applet may look at again before the page
	/// is shown (see Page.Commands).
	/// </summary>
	public abstract class Command : PageCommand
	{
	}

	/// <summary>
	/// The commands the page will run, as the applet has added them so far.
	/// </summary>
	public class PageCommandList
	{
		private readonly List<PageCommand> m_items;
		public PageCommandList(List<PageCommand> items) { m_items = items; }
		public IEnumerable Items { get { return m_items; } }
	}

	/// <summary>
	/// Takes the option of that text out of a drop-down box.
	/// </summary>
	public class CmdRemoveDropDownSelection : Command
	{
		private readonly string m_id, m_text;
		public CmdRemoveDropDownSelection(string id, string text) { m_id = id; m_text = text; }
		public override string Script
		{
			get
			{
				return "(function(e){if(!e)return;for(var i=e.options.length-1;i>=0;i--)if(e.options[i].text==" + Quote(m_text)
					+ ")e.remove(i);})(wFind(" + Quote(m_id) + "));";
			}
		}
	}

	/// <summary>
	/// Sets an attribute (enabled) of a button of the page's action bar; enabled "false" disables it.
	/// </summary>
	public class CmdSetActionButtonAttribute : Command
	{
		private readonly string m_id, m_attribute, m_value;
		private readonly bool m_internal;
		public CmdSetActionButtonAttribute(string id, bool isInternal, string attribute, string value)
		{
			m_id = id;
			m_internal = isInternal;
			m_attribute = attribute;
			m_value = value;
		}
		public override string Script
		{
			get
			{
				if (String.Equals(m_attribute, "enabled", StringComparison.OrdinalIgnoreCase))
				{
					return "(function(e){if(e)e.disabled=" + (Converter.CastToBool(m_value) ? "false" : "true") + ";})(wFind(" + Quote(m_id) + "));";
				}
				return "(function(e){if(e)e.setAttribute(" + Quote(m_attribute) + "," + Quote(m_value) + ");})(wFind(" + Quote(m_id) + "));";
			}
		}
	}

	/// <summary>
	/// A message about the value of a control; a field-level one is shown next to the control,
	/// the others above the form.
	/// </summary>
	public class CmdSetValidationMsg : Command
	{
		private readonly string m_id, m_message;
		public CmdSetValidationMsg(string controlId, string message) { m_id = controlId; m_message = message; }
		public string ControlId { get { return m_id; } }
		public string Message { get { return m_message; } }
		public bool FieldLevel { get; set; }
		public override string Script
		{
			get
			{
				if (!FieldLevel) return "(function(){var d=document.createElement('div');d.className='messagebox';d.textContent=" + Quote(m_message) + ";var f=document.forms[0];if(f)f.insertBefore(d,f.firstChild);})();";
				return "(function(e){if(!e)return;var s=document.createElement('span');s.className='validation';s.textContent=" + Quote(m_message)
					+ ";e.parentNode.insertBefore(s,e.nextSibling);})(wFind(" + Quote(m_id) + "));";
			}
		}
	}

	/// <summary>
	/// Names the layer set a map drawer shows. The maps of the GIS module are not part of this
	/// program, so the drawer stays an empty place and the command does nothing in the browser.
	/// </summary>
	public class CmdSetMapDrawerID : Command
	{
		private readonly string m_id, m_layers;
		public CmdSetMapDrawerID(string mapDrawerId, string layers, object user) { m_id = mapDrawerId; m_layers = layers; }
		public override string Script { get { return ""; } }
	}
}
