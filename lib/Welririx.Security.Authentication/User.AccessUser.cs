using System;
using Welririx.Core;
using Welririx.Core.AccessControl;
using Welririx.Core.Business;
using Welririx.Core.Data;

namespace Welririx.Security.Authentication
{
	/// <summary>
	/// The signed-in user stands where a user as a component is asked for (a supervisor's approval
	/// given by the user signed in: SupervisorApproval.Supervisor = CurrentUser). It stands as it
	/// is: its key and name are not changed through IAccessUser, and loading it again reads nothing
	/// new. Members added to IAccessUser are answered here too.
	/// </summary>
	public partial class User : IAccessUser
	{
		[NonSerialized] private bool m_processCollections;

		#region IAccessUser
		int IAccessUser.UserKey
		{
			get { return m_userKey; }
			set { }
		}

		string IAccessUser.UserName
		{
			get { return m_userName; }
			set { }
		}

		/// <summary>Whether the password is the user's (appuser.passwordhash).</summary>
		public Result ComparePassword(string password, ref bool matches)
		{
			IAccessUser user = (IAccessUser)ServerApplication.NewComponent(typeof(AccessUser), this);
			user.UserKey = m_userKey;
			Result result = user.LoadByKey();
			if (result.HasFailed || result.IsNoDataFound)
			{
				matches = false;
				return result;
			}
			return user.ComparePassword(password, ref matches);
		}
		#endregion

		#region IComponent
		object IComponent.CurrentUser
		{
			get { return this; }
			set { }
		}

		bool IComponent.IsLoaded { get { return m_userKey > 1; } }

		int IComponent.Key
		{
			get { return m_userKey; }
			set { }
		}

		object IComponent.PrimaryKey
		{
			get { return m_userKey; }
			set { }
		}

		bool IComponent.ProcessCollectionsRecursively
		{
			get { return m_processCollections; }
			set { m_processCollections = value; }
		}

		Result IComponent.Load() { return m_userKey > 1 ? Result.Success : Result.NoDataFound; }
		Result IComponent.LoadByKey() { return m_userKey > 1 ? Result.Success : Result.NoDataFound; }
		Result IComponent.LoadByID() { return m_userKey > 1 ? Result.Success : Result.NoDataFound; }
		Result IComponent.Load(DBOperativeCollection where) { return m_userKey > 1 ? Result.Success : Result.NoDataFound; }
		Result IComponent.Clear() { return Result.Success; }
		Result IComponent.CopyFrom(IComponent other) { return Result.NoDataFound; }
		#endregion
	}
}
