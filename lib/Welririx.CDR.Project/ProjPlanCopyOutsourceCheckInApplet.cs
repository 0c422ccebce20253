using Welririx.CDR;

namespace Welririx.CDR.Project
{
	/// <summary>
	/// Modal applet that checks plan copies back in from outsource: the applicant check-in's
	/// save, on its own page, for the copies checked out to an outside agency
	/// (OutsideExecutingCheckedOut).
	/// </summary>
	public class ProjPlanCopyOutsourceCheckInApplet : ProjPlanCopyApplicantCheckInApplet
	{
		public ProjPlanCopyOutsourceCheckInApplet() : base()
		{
		}

		protected override string PageUrl
		{
			get { return PagePath + "/ProjPlanCopyOutsourceCheckIn.aspx"; }
		}

		protected override CopyStatus CheckedOutStatus
		{
			get { return CopyStatus.OutsideExecutingCheckedOut; }
		}
	}
}
