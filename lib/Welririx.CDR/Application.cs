using System;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.CDR
{
	/// <summary>
	/// The row every CDR application of any product family has: fees and group links point at
	/// it, and the family's own application (a project application) refers to it.
	/// </summary>
	public partial interface IApplication : IComponent
	{
		int ApplicationKey { get; set; }
		CDRProductFamily CDRProductFamily { get; set; }
		IApplicationGroupLinkCollection ApplicationGroupLinks { get; }
	}

	public partial class Application : BusinessComponent, IApplication
	{
		#region Properties
		public int ApplicationKey { get { return Get<int>(); } set { Set(value); } }
		/// <summary>
		/// The product family whose application this is.
		/// </summary>
		public CDRProductFamily CDRProductFamily { get { return Get<CDRProductFamily>(); } set { Set(value); } }
		/// <summary>
		/// The groups the application belongs to.
		/// </summary>
		public IApplicationGroupLinkCollection ApplicationGroupLinks { get { return Children<IApplicationGroupLinkCollection>(); } }
		#endregion
	}
}
