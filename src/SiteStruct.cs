/*
 * Pairs an integer key, which starts at 1 rather than 0, with an application site option that
 * stays null until assigned.
 */
namespace Welririx.CDR.Project
{
	public  class SiteStruct
	{
		private int _Key = 1;
		private Welririx.CDR.ApplicationSiteOption _SiteOption;
	
		public SiteStruct()
		{
		}

		#region Accessors
		public int Key
		{
			get { return _Key; }
			set { _Key = value; }
		}
		public Welririx.CDR.ApplicationSiteOption SiteOption
		{
			get { return _SiteOption; }
			set { _SiteOption = value; }
		}
		#endregion
	
	}
}
