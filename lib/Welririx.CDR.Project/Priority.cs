using System;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.CDR.Project
{
	/// <summary>
	/// The priority of a project application; Load finds one by Code.
	/// </summary>
	public interface IPriority : IComponent
	{
		int PriorityKey { get; set; }
		string Code { get; set; }
		string Description { get; set; }
	}

	public class Priority : BusinessComponent, IPriority
	{
		#region Properties
		public int PriorityKey { get { return Get<int>(); } set { Set(value); } }
		public string Code { get { return Get<string>(); } set { Set(value); } }
		public string Description { get { return Get<string>(); } set { Set(value); } }
		#endregion
	}
}
