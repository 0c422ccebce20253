using System;

namespace Welririx.CDR
{
	/// <summary>
	/// The tab a new application starts on (templatesetup.starttab, kept as an integer). The
	/// longer names are other names of the same tabs.
	/// </summary>
	public enum CDRStartTab
	{
		NoTabSelect = 0,
		SitesTab = 1,
		ApplicantTab = 2,
		ApplicantInformation = ApplicantTab,
		JobDescriptionTab = 3,
		JobDescription = JobDescriptionTab,
		ApplicationDetailsTab = 4,
		ProjectDetails = ApplicationDetailsTab
	}
}
