using System;
using System.Collections;
using System.Data;
using Welririx.UI.Web;

namespace Welririx.Core
{
	public static partial class ServerApplication
	{
		/// <summary>
		/// The page extensions of the classes named (rows of table pageextension), in the order of
		/// the names; a name with no extension is left out. No data found when none has one.
		/// </summary>
		public static Result GetPageExtensionCollection(ArrayList classNames, out AgencyPageExtensionColl collection)
		{
			collection = new AgencyPageExtensionColl();
			try
			{
				foreach (object name in classNames)
				{
					DataTable found = Database.Query("SELECT classname, controlpath FROM pageextension WHERE classname = @p0", Converter.CastToString(name));
					if (found.Rows.Count == 0) continue;
					collection.Add(new AgencyPageExtension { ClassName = (string)found.Rows[0]["classname"], ControlPath = (string)found.Rows[0]["controlpath"] });
				}
				return collection.Count == 0 ? Result.NoDataFound : Result.Success;
			}
			catch (System.Exception ex)
			{
				return Result.FromException(ex);
			}
		}
	}
}
