using System;
using Welririx.Core;
using Welririx.Security.Authentication;

namespace Welririx.Core.AccessControl
{
	/// <summary>
	/// Whether a user given by name (a supervisor who approves a change of the billing account)
	/// holds every one of the rights named.
	/// </summary>
	public partial interface IAccessUser
	{
		bool HaveAccRight(params string[] paths);
	}

	public partial class AccessUser
	{
		/// <summary>
		/// True when the user holds every one of the rights (table accessright); false for a user
		/// who is not loaded.
		/// </summary>
		public bool HaveAccRight(params string[] paths)
		{
			if (!IsLoaded || UserKey <= 1) return false;
			User user = User.SignIn(UserName);
			return user != null && user.HaveAccRight(paths);
		}
	}
}
