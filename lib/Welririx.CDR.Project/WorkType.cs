using System;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.CDR.Project
{
	/// <summary>
	/// The kind of work a project application is for (NEW, ALTER...); Load finds one by Code.
	/// </summary>
	public interface IWorkType : IComponent
	{
		int WorkTypeKey { get; set; }
		string Code { get; set; }
		string Description { get; set; }
	}

	public class WorkType : BusinessComponent, IWorkType
	{
		#region Properties
		public int WorkTypeKey { get { return Get<int>(); } set { Set(value); } }
		public string Code { get { return Get<string>(); } set { Set(value); } }
		public string Description { get { return Get<string>(); } set { Set(value); } }
		#endregion
	}
}
