using System;
using System.Data;
using Welririx.Core;
using Welririx.CDR.Project;

namespace Welririx.CDR
{
	/// <summary>
	/// Checks of the codes an application's job description names against the codes allowed for
	/// it (table filtercode: a code of a group allowed under a value of another group).
	/// </summary>
	public static partial class CDRUtils
	{
		/// <summary>
		/// True when the code is allowed under the value for the group (e.g. the work type under
		/// the application type). A value with no allowed codes of the group allows every code.
		/// </summary>
		public static bool ValidateFilterCode(CDRProductFamily family, CDRFilterCodeGroupType group, string filterValue, string code, object user)
		{
			try
			{
				object any = Database.Scalar("SELECT 1 FROM filtercode WHERE cdrproductfamily = @p0 AND codegroup = @p1 AND filtervalue = @p2 LIMIT 1", (int)family, (int)group, filterValue ?? "");
				if (any == null || any is DBNull) return true;
				object found = Database.Scalar("SELECT 1 FROM filtercode WHERE cdrproductfamily = @p0 AND codegroup = @p1 AND filtervalue = @p2 AND upper(code) = upper(@p3) LIMIT 1", (int)family, (int)group, filterValue ?? "", (code ?? "").Trim());
				return found != null && !(found is DBNull);
			}
			catch (Exception)
			{
				return false;
			}
		}

		/// <summary>
		/// True when the occupancy type is allowed under the application type and work type
		/// together (the group of the two, keyed "type/work type").
		/// </summary>
		public static bool ValidateAppTypeWorkTypeOccTypeFilterCode(CDRProductFamily family, string applicationType, string workType, string occupancyType, object user)
		{
			return ValidateFilterCode(family, CDRFilterCodeGroupType.ApplicationWorkTypeOccupancyType, (applicationType ?? "").Trim() + "/" + (workType ?? "").Trim(), occupancyType, user);
		}
	}
}
