using System;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.CDR.Building
{
	/// <summary>
	/// An application of the building product family, known by its number.
	/// </summary>
	public partial interface IBuildingApplication : IComponent
	{
		int BuildingApplicationKey { get; set; }
		string ApplicationNumber { get; set; }
	}

	public partial class BuildingApplication : BusinessComponent, IBuildingApplication
	{
		#region Properties
		public int BuildingApplicationKey { get { return Get<int>(); } set { Set(value); } }
		public string ApplicationNumber { get { return Get<string>(); } set { Set(value); } }
		#endregion
	}
}
