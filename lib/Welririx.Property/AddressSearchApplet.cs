using System;
using System.Collections;
using Welririx.Core;
using Welririx.Core.Data;

namespace Welririx.Property
{
	/// <summary>
	/// The address lookup (AddressFullApplet) embedded in the address place of a search: the parts
	/// of an address entered there become criteria on an address path of the search
	/// ("ProjectApplication.Address": its street number, street name, city and ZIP start with
	/// them), and an address picked there is the address searched.
	/// </summary>
	public class AddressSearchApplet : AddressFullApplet
	{
		/// <summary>The boxes of the view and the address properties they search.</summary>
		private static readonly string[,] m_PARTS = { { "ebStNum", "StreetNumber" }, { "ebStName", "StreetName" }, { "ebCity", "City" }, { "ebZip", "Zip" } };

		/// <summary>
		/// Adds a criterion on the address path for the address picked and each part entered among
		/// the values.
		/// </summary>
		public override Result GetSearchParams(IDictionaryEnumerator values, string ns, string path, object a, DBOperativeCollection ops, object b, bool c)
		{
			if (PrimaryKey > 1) ops.Add(new IDOperativeByCommonID(ns, path + ".AddressKey", ComparisonOperator.Equal, PrimaryKey));
			while (values.MoveNext())
			{
				string value = Converter.CastToString(values.Value).Trim();
				for (int i = 0; i < m_PARTS.GetLength(0) && value.Length > 0; i++)
				{
					if (values.Key.ToString().EndsWith("_" + m_PARTS[i, 0])) ops.Add(new IDOperativeByCommonID(ns, path + "." + m_PARTS[i, 1], ComparisonOperator.Like, value));
				}
			}
			return Result.Success;
		}
	}
}
