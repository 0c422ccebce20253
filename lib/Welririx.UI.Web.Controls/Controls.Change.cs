using System;
using System.Web;

namespace Welririx.UI.Web.Controls
{
	public partial class EditBox
	{
		/// <summary>
		/// The applet method called when the user changes the box's text (OnAreaChange): the
		/// change posts the form as a button of the box would.
		/// </summary>
		public string ChangeEvent { get; set; }

		/// <summary>The onchange attribute that posts the form with the box's event.</summary>
		private string ChangeScript
		{
			get
			{
				if (String.IsNullOrEmpty(ChangeEvent) || ReadOnly) return "";
				string value = HttpUtility.JavaScriptStringEncode(ClientID + "|" + ChangeEvent);
				return " onchange=\"" + HttpUtility.HtmlAttributeEncode("var f=this.form,e=document.createElement('input');e.type='hidden';e.name='__WEVENT';e.value='" + value + "';f.appendChild(e);f.submit();") + "\"";
			}
		}
	}
}
