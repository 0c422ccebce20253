using System;
using Welririx.Core;
using Welririx.Security.Authentication;

namespace Welririx.Core.AccessControl
{
	/// <summary>
	/// The access rights of a user given by name (a supervisor entered on a page): the same rights
	/// (table accessright) as those of the user signed in.
	/// </summary>
	public partial interface IAccessUser
	{
		bool HasAccess(params string[] segments);
	}

	public partial class AccessUser
	{
		/// <summary>
		/// True when the user holds the right whose path is the segments joined by "/"; false for
		/// a user who is not loaded.
		/// </summary>
		public bool HasAccess(params string[] segments)
		{
			if (!IsLoaded || UserKey <= 1) return false;
			User user = User.SignIn(UserName);
			return user != null && user.HasAccess(segments);
		}
	}
}
