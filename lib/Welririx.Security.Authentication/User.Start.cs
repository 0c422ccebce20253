using System;
using Welririx.Core;

namespace Welririx.Security.Authentication
{
	public partial class User
	{
		/// <summary>
		/// The number of the right of that path (table accessitem); the result fails when the
		/// rights tree has no such path.
		/// </summary>
		public int GetAccessId(string path, out Result result)
		{
			try
			{
				object found = Database.Scalar("SELECT accessid FROM accessitem WHERE path = @p0", path);
				if (found == null || found is DBNull)
				{
					result = new Result(this, 2040, ResultSeverity.Error, "No right " + path + ".");
					return 0;
				}
				result = Result.Success;
				return Convert.ToInt32(found);
			}
			catch (Exception ex)
			{
				result = Result.FromException(ex);
				return 0;
			}
		}

		/// <summary>
		/// True when the user holds the right of that number; a number no right has is not held.
		/// </summary>
		public bool HasAccess(int accessId)
		{
			System.Collections.Generic.IList<string> path;
			Result result = GetAccessPath(accessId, out path);
			return result.IsSuccess && !result.IsNoDataFound && HasAccess(path);
		}
	}
}
