// Stand-in for the licence server: this program has no licence server, so no product is licensed.
using System;

namespace Welririx.License
{
	/// <summary>
	/// Stand-in for the licence server. Every product is answered as not licensed, so the
	/// unlicensed branches of the program are the ones that run; no setting, user or date changes
	/// the answer.
	/// </summary>
	public static class LicenseServer
	{
		/// <summary>
		/// Whether the product is licensed: always false.
		/// </summary>
		public static bool IsLicensed(string product) { return false; }
	}
}
