using System;
using System.Reflection;
using Welririx.Core;

namespace Welririx.UI.Web
{
	/// <summary>
	/// What an applet reads of another applet it knows by its delegate (its parent, a child).
	/// </summary>
	public abstract partial class VisualApplet
	{
		/// <summary>
		/// The value of the public property of that name of the applet the delegate names; null
		/// when there is no such applet or property.
		/// </summary>
		public object GetDelegateProperty(VisualDelegate applet, string propertyName)
		{
			VisualApplet other = applet == null ? null : AppletManager.Find(VContext.Session, applet.AppletID);
			if (other == null || String.IsNullOrEmpty(propertyName)) return null;
			for (Type t = other.GetType(); t != null; t = t.BaseType)
			{
				PropertyInfo p = t.GetProperty(propertyName, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
				if (p != null && p.GetIndexParameters().Length == 0) return p.GetValue(other, null);
			}
			return null;
		}
	}
}
