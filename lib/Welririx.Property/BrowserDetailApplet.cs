using System;
using System.Reflection;
using Welririx.Core;
using Welririx.UI.Web;

namespace Welririx.Property
{
	/// <summary>
	/// The detail of a record that a browser of sites lists (an application on a site): its user
	/// control (PageUrl) shows the record. The browser starts it with the record's key, the kind
	/// of record (id) and what the key is of (action: "0" when it is the key of a contact's link
	/// to the record, such as an applicant of an application; otherwise the record's own key). The
	/// detail of a family loads the record in its InitViewEx(key, id, action) and then shows its
	/// control (InitViewEx(key, id)). A link that starts it with a key alone (a viewer's link to
	/// the detail of the record it shows) gives the record's own key.
	/// </summary>
	public abstract class BrowserDetailApplet : ContainedVisualApplet
	{
		#region Constants
		/// <summary>The action of a start with the record's own key.</summary>
		public const string RecordKeyAction = "1";
		#endregion

		protected BrowserDetailApplet()
		{
		}

		#region Views
		/// <summary>
		/// Shows the detail of the record of that key: the record's own key.
		/// </summary>
		public override Result InitView(object key)
		{
			return InitView(UnwrapArray(key), null, RecordKeyAction);
		}

		/// <summary>
		/// Shows the detail of a record of the browser: the family's InitViewEx(key, id, action)
		/// loads the record; a detail without one takes the key as the record's.
		/// </summary>
		public Result InitView(object key, string id, string action)
		{
			MethodInfo start = GetType().GetMethod("InitViewEx", BindingFlags.Public | BindingFlags.Instance, null, new Type[] { typeof(object), typeof(string), typeof(string) }, null);
			if (start == null) return InitViewEx(key, id);
			try
			{
				return start.Invoke(this, new object[] { key, id, action }) as Result ?? Result.Success;
			}
			catch (TargetInvocationException ex)
			{
				OpenErrorBox(ex.InnerException);
				return Result.FromException(ex.InnerException);
			}
		}

		/// <summary>
		/// Shows the detail's control for the record the detail has loaded; its PrimaryKey is the
		/// one the detail set (the default key when the record was not found).
		/// </summary>
		public override Result InitViewEx(object key, string id)
		{
			if (PrimaryKey == null) PrimaryKey = key;
			return InitView();
		}
		#endregion
	}
}
