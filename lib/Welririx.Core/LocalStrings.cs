using System;

namespace Welririx.Core
{
	/// <summary>
	/// Values the data dictionary gives keys: a key of INVALID_KEY or less is no record.
	/// </summary>
	public static class DataDictionaryConstraints
	{
		public const int INVALID_KEY = 1;
	}

	/// <summary>
	/// The program's texts (the localstring table), as ServerApplication.Strings offers them.
	/// </summary>
	public static class LocalStrings
	{
		/// <summary>
		/// The text of a string of the applet's class (or of every applet); empty when none.
		/// </summary>
		public static string LoadLocalString(this object strings, string key, object applet)
		{
			try
			{
				System.Data.DataTable t = Database.Query("SELECT text FROM localstring WHERE stringkey = @p0 AND appletname IN (@p1, '*') ORDER BY appletname DESC", key, applet == null ? "*" : applet.GetType().Name);
				return t.Rows.Count == 0 ? "" : (string)t.Rows[0][0];
			}
			catch (System.Exception)
			{
				return "";
			}
		}
	}
}
