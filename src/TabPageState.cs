/*
 * Holds four independent boolean flags, one per tab page. ResetTabPages clears all of them, and
 * the constructor calls it, so a new instance starts with every page marked as not loaded.
 */
namespace Welririx.CDR.Project
{
	public class TabPageState
	{
		private bool _SiteIsLoaded;
		private bool _ApplicantIsLoaded;
		private bool _DescriptionIsLoaded;
		private bool _DetailsIsLoaded;

		public TabPageState()
		{
			ResetTabPages();
		}
		
		#region Accessors
		public bool SiteIsLoaded
		{
			get { return _SiteIsLoaded; }
			set { _SiteIsLoaded = value; }
		}
		public bool ApplicantIsLoaded
		{
			get { return _ApplicantIsLoaded; }
			set { _ApplicantIsLoaded = value; }
		}
		public bool DescriptionIsLoaded
		{
			get { return _DescriptionIsLoaded; }
			set { _DescriptionIsLoaded = value; }
		}
		public bool DetailsIsLoaded
		{
			get { return _DetailsIsLoaded; }
			set { _DetailsIsLoaded = value; }
		}
		#endregion
		#region Public Methods
		/// <summary>
		/// After this call, any caller that checks a flag sees false and treats that page as not
		/// yet loaded.
		/// </summary>
		public void ResetTabPages()
		{
			_SiteIsLoaded = false;
			_ApplicantIsLoaded = false;
			_DescriptionIsLoaded = false;
			_DetailsIsLoaded = false;
		}
		#endregion Public Methods
	}
}
