using System;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.Resources
{
	/// <summary>
	/// A member of staff, known by the employee ID.
	/// </summary>
	public partial interface IEmployee : IComponent
	{
		int EmployeeKey { get; set; }
		string EmployeeID { get; set; }
		string Name { get; set; }
	}

	public partial class Employee : BusinessComponent, IEmployee
	{
		#region Properties
		public int EmployeeKey { get { return Get<int>(); } set { Set(value); } }
		public string EmployeeID { get { return Get<string>(); } set { Set(value); } }
		public string Name { get { return Get<string>(); } set { Set(value); } }
		#endregion

		/// <summary>Loads the employee of the employee ID set.</summary>
		public override Result LoadByID()
		{
			if (String.IsNullOrEmpty(EmployeeID)) return Result.NoDataFound;
			return LoadWhere("employeeid = @p0", EmployeeID);
		}
	}
}
