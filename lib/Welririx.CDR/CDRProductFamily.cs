using System;

namespace Welririx.CDR
{
	/// <summary>
	/// The product families of the CDR applications. The value is kept in the database as an
	/// integer (templatesetup.cdrproductfamily, applicationgroup.cdrproductfamily), so the numbers
	/// must not change. PROJ, PROJECT and CDRPrjApplication are other names of Project, and
	/// TradeLicensing of TradeLicense.
	/// </summary>
	public enum CDRProductFamily
	{
		Unknown = 0,
		Building = 1,
		Project = 2,
		PROJ = Project,
		PROJECT = Project,
		CDRPrjApplication = Project,
		Planning = 3,
		Case = 4,
		CodeEnforcement = 5,
		Use = 6,
		Licensing = 7,
		TradeLicense = 8,
		TradeLicensing = TradeLicense,
		Master = 9,
		PRG = 10
	}
}
