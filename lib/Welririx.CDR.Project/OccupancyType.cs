using System;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.CDR.Project
{
	/// <summary>
	/// The occupancy of the building a project application is for; Load finds one by Code.
	/// </summary>
	public interface IOccupancyType : IComponent
	{
		int OccupancyTypeKey { get; set; }
		string Code { get; set; }
		string Description { get; set; }
	}

	public class OccupancyType : BusinessComponent, IOccupancyType
	{
		#region Properties
		public int OccupancyTypeKey { get { return Get<int>(); } set { Set(value); } }
		public string Code { get { return Get<string>(); } set { Set(value); } }
		public string Description { get { return Get<string>(); } set { Set(value); } }
		#endregion
	}
}
