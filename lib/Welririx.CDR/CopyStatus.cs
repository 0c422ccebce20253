using System;

namespace Welririx.CDR
{
	/// <summary>
	/// Where a plan copy is in its round: ready for plans when it is made, then checked in,
	/// checked out to a reviewer, the applicant or an outside agency. Kept in
	/// commonplancopy.copystatus as an integer, so the numbers must not change. Checkedin is
	/// another name of CheckedIn.
	/// </summary>
	public enum CopyStatus
	{
		None = 0,
		ReadyForPlans = 1,
		CheckedIn = 2,
		Checkedin = CheckedIn,
		ReviewerCheckedOut = 3,
		ApplicantCheckedOut = 4,
		OutsideExecutingCheckedOut = 5
	}
}
