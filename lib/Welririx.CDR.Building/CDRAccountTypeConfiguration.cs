using System;

namespace Welririx.CDR.Building
{
	/// <summary>
	/// What the billing account of an application of a type goes with (billing): None, no
	/// account; PrimaryApplicant, the account of the responsible account holder among the
	/// applicants; PrimarySiteRequired, the account of the application's primary site, which the
	/// application must then have. Kept in applicationtype.accounttypeconfiguration as an integer.
	/// </summary>
	public enum CDRAccountTypeConfiguration
	{
		None = 0,
		PrimaryApplicant = 1,
		PrimarySiteRequired = 2
	}
}
