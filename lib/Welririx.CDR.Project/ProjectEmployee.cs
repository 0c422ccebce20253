using System;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Resources;

namespace Welririx.CDR.Project
{
	/// <summary>
	/// A member of staff working on a project application: the part played and the hours spent.
	/// </summary>
	public interface IProjectEmployee : IComponent
	{
		int ProjectEmployeeKey { get; set; }
		IProjectApplication ProjectApplication { get; }
		IEmployee Employee { get; }
		string Role { get; set; }
		decimal TotalTime { get; set; }
	}

	/// <summary>
	/// The staff of a project application.
	/// </summary>
	public interface IProjectEmployeeCollection : IComponentCollection
	{
	}

	public class ProjectEmployee : BusinessComponent, IProjectEmployee
	{
		#region Properties
		public int ProjectEmployeeKey { get { return Get<int>(); } set { Set(value); } }
		public IProjectApplication ProjectApplication { get { return Ref<IProjectApplication>(); } }
		public IEmployee Employee { get { return Ref<IEmployee>(); } }
		public string Role { get { return Get<string>(); } set { Set(value); } }
		/// <summary>The hours the employee spent on the application.</summary>
		public decimal TotalTime { get { return Get<decimal>(); } set { Set(value); } }
		#endregion
	}

	public class ProjectEmployeeCollection : ComponentCollection<ProjectEmployee>, IProjectEmployeeCollection
	{
	}
}
