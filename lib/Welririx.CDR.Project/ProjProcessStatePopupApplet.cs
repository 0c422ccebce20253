using System;

namespace Welririx.CDR.Project
{
	/// <summary>
	/// The milestone picker: lists the process states (milestones) of an application type in the
	/// order of its process, with the status each gives. Its grid's selected key is the
	/// milestone's code; its key is in the column bound to ApplicationProcessState.ProcessStateKey.
	/// </summary>
	public class ProjProcessStatePopupApplet : TypeCodePopupApplet
	{
		protected override string PopupView { get { return "ProjProcessStatePopup.ascx"; } }
		protected override string CodePath { get { return "ApplicationProcessState.Code"; } }
		protected override string TypeKeyPath { get { return "ApplicationProcessState.ApplicationType.ApplicationTypeKey"; } }
	}
}
