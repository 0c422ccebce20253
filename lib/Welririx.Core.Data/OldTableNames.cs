using System;
using System.Collections.Generic;
using Welririx.Core.Business;

namespace Welririx.Core.Data
{
	/// <summary>
	/// The name older SQL of the program gives a component's table, and the name it gives the
	/// table's key column (ProjectApplication: PROJAPPL and APPROJKEY). A query term may name a
	/// column by them ("PROJAPPL.APPROJKEY").
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public class OldTableNameAttribute : Attribute
	{
		public readonly string Table;
		public string Key;

		public OldTableNameAttribute(string table)
		{
			Table = table;
		}
	}

	/// <summary>
	/// Reads a column named by a table's older name as the object path of the component the
	/// table holds: "PROJAPPL.APPROJKEY" is "ProjectApplication.ProjectApplicationKey".
	/// </summary>
	public static class OldTableNames
	{
		private static Dictionary<string, Type> s_tables;

		/// <summary>The components by the older names of their tables.</summary>
		private static Dictionary<string, Type> Tables
		{
			get
			{
				if (s_tables == null)
				{
					Dictionary<string, Type> tables = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase);
					foreach (Type t in typeof(OldTableNames).Assembly.GetTypes())
					{
						OldTableNameAttribute a = (OldTableNameAttribute)Attribute.GetCustomAttribute(t, typeof(OldTableNameAttribute), false);
						if (a != null) tables[a.Table] = t;
					}
					s_tables = tables;
				}
				return s_tables;
			}
		}

		/// <summary>
		/// The object path of a column named "older table name.column" (the older key name stands
		/// for the key); any other path as it is.
		/// </summary>
		public static string ToPath(string path)
		{
			int dot = path == null ? -1 : path.IndexOf('.');
			if (dot <= 0) return path;
			Type t;
			if (!Tables.TryGetValue(path.Substring(0, dot), out t)) return path;
			OldTableNameAttribute a = (OldTableNameAttribute)Attribute.GetCustomAttribute(t, typeof(OldTableNameAttribute), false);
			string column = path.Substring(dot + 1);
			if (a.Key != null && String.Equals(column, a.Key, StringComparison.OrdinalIgnoreCase)) column = ComponentMeta.For(t).KeyProperty;
			return t.Name + "." + column;
		}
	}
}
