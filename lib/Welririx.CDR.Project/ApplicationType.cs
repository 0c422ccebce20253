using System;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.CDR.Project
{
	/// <summary>
	/// A type of project application (BUILDING, ELECTRICAL...): it names the process the
	/// application goes through.
	/// </summary>
	public partial interface IApplicationType : Welririx.CDR.ICommonApplicationType
	{
		int ApplicationTypeKey { get; set; }
		string ApplicationType { get; set; }
		string Description { get; set; }
	}

	/// <summary>
	/// Holds the ApplicationType column: a class cannot have a member of its own name, so the
	/// ApplicationType class takes it from here.
	/// </summary>
	public abstract class ApplicationTypeColumns : BusinessComponent
	{
		/// <summary>
		/// The code of the type, e.g. BUILDING.
		/// </summary>
		public string ApplicationType { get { return Get<string>(); } set { Set(value); } }
	}

	public partial class ApplicationType : ApplicationTypeColumns, IApplicationType
	{
		#region Properties
		public int ApplicationTypeKey { get { return Get<int>(); } set { Set(value); } }
		public string Description { get { return Get<string>(); } set { Set(value); } }
		#endregion
	}
}
