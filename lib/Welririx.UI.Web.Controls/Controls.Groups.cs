using System;
using System.Collections;
using System.Collections.Generic;
using System.Web.UI;

namespace Welririx.UI.Web.Controls
{
	/// <summary>
	/// The items of a drop-down box (text and value pairs); an item removed from them stays out
	/// of the box across postbacks.
	/// </summary>
	public class DropDownItemList : List<Pair>
	{
		private readonly DropDownBox m_box;

		public DropDownItemList(DropDownBox box)
		{
			m_box = box;
		}

		/// <summary>Takes the item (by its value) out of the box.</summary>
		public bool Remove(DropDownItem item)
		{
			if (item == null || m_box == null) return false;
			m_box.RemoveValue(item.ItemValue);
			return RemoveAll(p => (string)p.Second == item.ItemValue) > 0;
		}
	}

	public partial class DropDownBox
	{
		private ArrayList Removed
		{
			get
			{
				ArrayList a = ViewState["Removed"] as ArrayList;
				if (a == null) { a = new ArrayList(); ViewState["Removed"] = a; }
				return a;
			}
		}

		/// <summary>Keeps the item of that value out of the box.</summary>
		internal void RemoveValue(string value)
		{
			if (!Removed.Contains(value)) Removed.Add(value);
		}

		private bool IsRemoved(string value)
		{
			ArrayList a = ViewState["Removed"] as ArrayList;
			return a != null && a.Contains(value);
		}
	}
}

namespace Welririx.UI.Web.Controls
{
	/// <summary>
	/// A drop-down box whose change calls an applet method (ChangeEvent): the change posts the
	/// form as a button of the box would.
	/// </summary>
	public partial class DropDownBox
	{
		public string ChangeEvent { get; set; }

		private string ChangeScript
		{
			get { return String.IsNullOrEmpty(ChangeEvent) ? "" : PostScript.Attribute("onchange", ClientID, ChangeEvent); }
		}
	}

	/// <summary>
	/// A check box whose click calls an applet method: CheckedEvent when it becomes checked,
	/// UncheckedEvent when it becomes unchecked.
	/// </summary>
	public partial class CheckBox
	{
		public string CheckedEvent { get; set; }
		public string UncheckedEvent { get; set; }

		private string ClickScript
		{
			get
			{
				if (String.IsNullOrEmpty(CheckedEvent) && String.IsNullOrEmpty(UncheckedEvent)) return "";
				string on = System.Web.HttpUtility.JavaScriptStringEncode(ClientID + "|" + (CheckedEvent ?? ""));
				string off = System.Web.HttpUtility.JavaScriptStringEncode(ClientID + "|" + (UncheckedEvent ?? ""));
				return " onclick=\"" + System.Web.HttpUtility.HtmlAttributeEncode("var f=this.form,e=document.createElement('input');e.type='hidden';e.name='__WEVENT';e.value=this.checked?'" + on + "':'" + off + "';f.appendChild(e);f.submit();") + "\"";
			}
		}
	}

	/// <summary>The attribute of an element whose event posts the form with an applet method.</summary>
	internal static class PostScript
	{
		internal static string Attribute(string attribute, string sourceId, string method)
		{
			string value = System.Web.HttpUtility.JavaScriptStringEncode(sourceId + "|" + method);
			return " " + attribute + "=\"" + System.Web.HttpUtility.HtmlAttributeEncode("var f=this.form,e=document.createElement('input');e.type='hidden';e.name='__WEVENT';e.value='" + value + "';f.appendChild(e);f.submit();") + "\"";
		}
	}
}
