using System;
using System.Collections.Generic;
using System.Data;
using Welririx.Core;

namespace Welririx.Security.Authentication
{
	public partial class User
	{
		/// <summary>
		/// True when the user holds the right whose path is the segments given.
		/// </summary>
		public bool HasAccess(IList<string> segments)
		{
			if (segments == null) return false;
			return HasAccess(new List<string>(segments).ToArray());
		}

		/// <summary>
		/// The segments of the path of the right numbered accessId (table accessitem).
		/// </summary>
		public Result GetAccessPath(int accessId, out IList<string> path)
		{
			path = new List<string>();
			try
			{
				object found = Database.Scalar("SELECT path FROM accessitem WHERE accessid = @p0", accessId);
				if (found == null || found is DBNull) return Result.NoDataFound;
				path = new List<string>(((string)found).Split('/'));
				return Result.Success;
			}
			catch (System.Exception ex)
			{
				return Result.FromException(ex);
			}
		}

		/// <summary>The data provider of the user (this program has the one database).</summary>
		public object GetProvider()
		{
			return UsersDefaultProvider;
		}
	}
}
