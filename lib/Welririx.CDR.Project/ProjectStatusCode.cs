using System;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.CDR.Project
{
	/// <summary>
	/// A status a project application can have (OPEN, APPROVED...).
	/// </summary>
	public partial interface IProjectStatusCode : IComponent
	{
		int ProjectStatusCodeKey { get; set; }
		string Code { get; set; }
		string Description { get; set; }
	}

	/// <summary>
	/// The status codes; Load with no filter loads them all.
	/// </summary>
	public interface IProjectStatusCodeCollection : IComponentCollection
	{
	}

	public partial class ProjectStatusCode : BusinessComponent, IProjectStatusCode
	{
		#region Properties
		public int ProjectStatusCodeKey { get { return Get<int>(); } set { Set(value); } }
		public string Code { get { return Get<string>(); } set { Set(value); } }
		public string Description { get { return Get<string>(); } set { Set(value); } }
		#endregion

		/// <summary>
		/// The code, as access-right paths take it (".../Status/OPEN").
		/// </summary>
		public override string ToString()
		{
			return Code;
		}
	}

	public class ProjectStatusCodeCollection : ComponentCollection<ProjectStatusCode>, IProjectStatusCodeCollection
	{
	}
}
