using System;

namespace Welririx.Core
{
	/// <summary>
	/// A text of the program's texts (ServerApplication.Strings) given back through a reference,
	/// with the result of the look-up.
	/// </summary>
	public static class LocalStringsByReference
	{
		/// <summary>
		/// The text of a string of the applet's class (or of every applet) into text; no data
		/// found, and text as it was, when there is none.
		/// </summary>
		public static Result LoadLocalString(this object strings, ref string text, object applet, string key)
		{
			try
			{
				System.Data.DataTable t = Database.Query("SELECT text FROM localstring WHERE stringkey = @p0 AND appletname IN (@p1, '*') ORDER BY appletname DESC", key, applet == null ? "*" : applet.GetType().Name);
				if (t.Rows.Count == 0) return Result.NoDataFound;
				text = (string)t.Rows[0][0];
				return Result.Success;
			}
			catch (System.Exception ex)
			{
				return Result.FromException(ex);
			}
		}
	}
}
