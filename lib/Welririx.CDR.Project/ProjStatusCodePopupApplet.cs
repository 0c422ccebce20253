using System;

namespace Welririx.CDR.Project
{
	/// <summary>
	/// The status code picker of the change of status: lists the status codes an application type
	/// allows (its status code links), each code once.
	/// </summary>
	public class ProjStatusCodePopupApplet : TypeCodePopupApplet
	{
		public ProjStatusCodePopupApplet()
		{
			UseDistinctSelect = true;
		}

		protected override string PopupView { get { return "ProjStatusCodePopup.ascx"; } }
		protected override string CodePath { get { return "StatusCodeLink.StatusCode.Code"; } }
		protected override string TypeKeyPath { get { return "StatusCodeLink.ApplicationTypeKey.ApplicationTypeKey"; } }
	}
}
