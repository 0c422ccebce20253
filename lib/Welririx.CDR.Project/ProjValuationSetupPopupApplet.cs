using System;
using Welririx.Core;
using Welririx.Search;

namespace Welririx.CDR.Project
{
	/// <summary>
	/// The picker of a valuation set-up: lists the set-ups (Welririx.CDR.ValuationSetup) by use
	/// group, construction type and modifier, narrowed by the start of those codes, and answers the
	/// parent with its results grid, whose column "ValuationSetup.ValuationSetupKey" holds the key
	/// of the row picked. Cancel closes it with no answer.
	/// </summary>
	public class ProjValuationSetupPopupApplet : ListPopupApplet
	{
		protected override string PopupView { get { return "ProjValuationSetupPopup.ascx"; } }
		protected override string RootNamespace { get { return "CDR"; } }
		protected override string Root { get { return "ValuationSetup"; } }
		protected override string OrderBy { get { return "ValuationSetup.Code"; } }
	}
}
