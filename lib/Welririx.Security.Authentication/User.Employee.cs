using System;
using Welririx.Core;
using Welririx.Resources;

namespace Welririx.Security.Authentication
{
	public partial class User
	{
		/// <summary>
		/// The employee the user is (appuser.employeekey), loaded anew on each use; an empty
		/// employee when the user is none.
		/// </summary>
		public IEmployee Employee
		{
			get
			{
				IEmployee employee = (IEmployee)ServerApplication.NewComponent(typeof(IEmployee), this);
				object key = Database.Scalar("SELECT employeekey FROM appuser WHERE userkey = @p0", m_userKey);
				if (key != null && !(key is DBNull))
				{
					employee.EmployeeKey = Convert.ToInt32(key);
					employee.LoadByKey();
				}
				return employee;
			}
		}
	}
}
