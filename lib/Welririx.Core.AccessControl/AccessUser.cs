using System;
using System.Security.Cryptography;
using System.Text;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Resources;

namespace Welririx.Core.AccessControl
{
	/// <summary>
	/// A user as a component (a row of appuser), loaded by its user name: the employee the user
	/// is, and the check of a password given for the user.
	/// </summary>
	public partial interface IAccessUser : IComponent
	{
		int UserKey { get; set; }
		string UserName { get; set; }
		IEmployee Employee { get; }
		Result ComparePassword(string password, ref bool matches);
	}

	[Table("appuser", Key = "UserKey")]
	public partial class AccessUser : BusinessComponent, IAccessUser
	{
		#region Properties
		public int UserKey { get { return Get<int>(); } set { Set(value); } }
		public string UserName { get { return Get<string>(); } set { Set(value); } }
		/// <summary>The employee the user is (appuser.employeekey).</summary>
		public IEmployee Employee { get { return Ref<IEmployee>(); } }
		#endregion

		/// <summary>
		/// Loads the user of the user name set; what an earlier load held (another user's employee)
		/// is forgotten first. No data found for a blank name or one no user has.
		/// </summary>
		public override Result Load()
		{
			string name = UserName.Trim();
			object user = CurrentUser;
			Clear();
			CurrentUser = user;
			UserName = name;
			if (name.Length == 0) return Result.NoDataFound;
			return LoadWhere("username = @p0", name);
		}

		#region Passwords
		/// <summary>
		/// The form a password is kept in (appuser.passwordhash): the SHA-256 of
		/// "username:password", in lower-case hex.
		/// </summary>
		public static string HashPassword(string userName, string password)
		{
			using (SHA256 sha = SHA256.Create())
			{
				byte[] hash = sha.ComputeHash(Encoding.UTF8.GetBytes((userName ?? "") + ":" + (password ?? "")));
				StringBuilder sb = new StringBuilder();
				foreach (byte b in hash) sb.Append(b.ToString("x2"));
				return sb.ToString();
			}
		}

		/// <summary>
		/// Sets matches to whether the password is the loaded user's; a user not loaded, or one
		/// with no password, matches none (no data found).
		/// </summary>
		public Result ComparePassword(string password, ref bool matches)
		{
			matches = false;
			if (!IsLoaded || UserKey <= 1) return Result.NoDataFound;
			string kept = Get<string>("PasswordHash");
			if (kept.Length == 0) return Result.NoDataFound;
			matches = String.Equals(kept, HashPassword(UserName, password), StringComparison.OrdinalIgnoreCase);
			return Result.Success;
		}
		#endregion
	}
}
