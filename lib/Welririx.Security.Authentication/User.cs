using System;
using System.Data;
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.License;

namespace Welririx.Security.Authentication
{
	/// <summary>
	/// A user of the program: a row of the appuser table. Access rights are rows of the
	/// accessright table; a row grants the path it holds and every path under it
	/// ("CDR/Project" grants "CDR/Project/Application Types/BUILDING").
	/// </summary>
	[Serializable]
	public partial class User
	{
		#region Members
		private int m_userKey;
		private string m_userName;
		private string m_fullName;
		#endregion

		#region Properties
		public int UserKey { get { return m_userKey; } }
		public string UserName { get { return m_userName; } }
		public string FullName { get { return m_fullName; } }

		/// <summary>
		/// The user information that business calls take: the user itself.
		/// </summary>
		public User UserInfo { get { return this; } }

		/// <summary>
		/// The data provider of the user: the program has one database, so none is named.
		/// </summary>
		public object UsersDefaultProvider { get { return null; } }
		#endregion

		/// <summary>
		/// Signs in the user of that name without a password; null when there is no such user.
		/// </summary>
		public static User SignIn(string userName)
		{
			if (String.IsNullOrEmpty(userName)) return null;
			DataTable table = Database.Query("SELECT userkey, username, fullname FROM appuser WHERE username = @p0", userName);
			if (table.Rows.Count == 0) return null;
			DataRow row = table.Rows[0];
			User user = new User();
			user.m_userKey = Convert.ToInt32(row["userkey"]);
			user.m_userName = Convert.ToString(row["username"]);
			user.m_fullName = row["fullname"] is DBNull ? "" : Convert.ToString(row["fullname"]);
			return user;
		}

		#region Access rights
		/// <summary>
		/// True when the user holds every one of the rights given.
		/// </summary>
		public bool HaveAccRight(params string[] paths)
		{
			if (paths == null || paths.Length == 0) return false;
			foreach (string path in paths)
			{
				if (!Holds(path)) return false;
			}
			return true;
		}

		/// <summary>
		/// True when the user holds the right whose path is the segments given joined by "/"
		/// (one segment may be a whole path).
		/// </summary>
		public bool HasAccess(params string[] segments)
		{
			if (segments == null || segments.Length == 0) return false;
			return Holds(String.Join("/", segments));
		}

		/// <summary>
		/// A right is held when a row of the user holds that path or a path it lies under.
		/// </summary>
		private bool Holds(string path)
		{
			if (String.IsNullOrEmpty(path)) return false;
			object found = Database.Scalar(
				"SELECT 1 FROM accessright WHERE userkey = @p0 AND (path = @p1 OR left(@p1, length(path) + 1) = path || '/') LIMIT 1",
				m_userKey, path);
			return found != null && !(found is DBNull);
		}
		#endregion

		#region Licences
		/// <summary>
		/// Whether the product is licensed to the user: asks the licence server.
		/// </summary>
		public bool HasLicense(string product)
		{
			return LicenseServer.IsLicensed(product);
		}

		/// <summary>
		/// Whether the server licence of the product has been purchased: asks the licence server.
		/// </summary>
		public bool HasPurchasedServerLicense(string product)
		{
			return LicenseServer.IsLicensed(product);
		}
		#endregion
	}
}
