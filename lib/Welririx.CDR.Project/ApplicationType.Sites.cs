using System;
using Welririx.CDR.Building;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.CDR.Project
{
	/// <summary>
	/// What the billing account of the type's applications goes with, as a change of their sites
	/// reads it.
	/// </summary>
	public partial interface IApplicationType
	{
		CDRAccountTypeConfiguration AccountTypeConfiguration { get; set; }
	}

	public partial class ApplicationType
	{
		#region Properties
		/// <summary>What the billing account of the type's applications goes with (billing).</summary>
		public CDRAccountTypeConfiguration AccountTypeConfiguration { get { return Get<CDRAccountTypeConfiguration>(); } set { Set(value); } }
		#endregion
	}
}
