/*
 * Checks the change dialogs that are reached from the application viewer, from the search results,
 * or from the start of a new application. Each test seeds an application at a known address and
 * milestone, adds applicants by a contact's last name, drives the dialog through Browser, and
 * reads back what was stored through helpers that build one comparable string. Refused saves are
 * checked for their exact list of messages and for leaving the stored values unchanged. Row finds
 * a grid row by the text it holds, so tests do not depend on where rows fall.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Npgsql;
using Xunit;

namespace Welririx.Tests
{
	// Jobs 11, 12, 13, 20, 21 and 32: the change of an application's information, of its
	// applicants (with the edit of one), of its characteristic group and of its associated
	// licences, and the applications at its address, each started from the application viewer
	// (or the search's results, or the start of a new application), with the rules they rest on.
	[Collection("site")]
	public class ProjChangeApplicationTests : SiteTests
	{
		/// <summary>
		/// Opens the start of a new application directly by its applet type name.
		/// </summary>
		private const string Start = "Default.aspx?start=Welririx.CDR.Project.ProjectApplet";
		/// <summary>
		/// The full posted name of the contact drop-down inside the applicant swap control; it is
		/// given whole so that Post matches this form field exactly.
		/// </summary>
		private const string Contact = "uccApplicantSwap_uc$ddbContact";

		public ProjChangeApplicationTests(TestSite site) : base(site)
		{
		}

		// A new OPEN building application of that number, at PLAN REVIEW, on the address given,
		// its work type ALTER; its key.
		private int NewApplication(string number, string address = "9 Elm Street, Riverton 40103")
		{
			// Every value is picked by its code: the milestone must belong to the BUILDING type
			// and the address must match fulladdress exactly; if any pick finds no row, no
			// projectapplication row is made.
			return (int)Scalar(
				"WITH a AS (INSERT INTO application (cdrproductfamily) VALUES (2) RETURNING applicationkey) " +
				"INSERT INTO projectapplication (applicationnumber, applicationkey, applicationtypekey, projectapplicationstatuskey, processstatekey, addresskey, worktypekey) " +
				"SELECT @p0, a.applicationkey, t.applicationtypekey, s.projectstatuscodekey, ps.processstatekey, ad.addresskey, w.worktypekey " +
				"FROM a, applicationtype t, projectstatuscode s, processstate ps, address ad, worktype w WHERE t.applicationtype = 'BUILDING' AND s.code = 'OPEN' " +
				"AND ps.applicationtypekey = t.applicationtypekey AND ps.code = 'PLAN REVIEW' AND ad.fulladdress = @p1 AND w.code = 'ALTER' RETURNING projectapplicationkey",
				number, address);
		}

		// Gives the application an applicant: the contact of that last name, of that type (1 owner,
		// 2 contact, 3 professional).
		private void AddApplicant(int application, string lastName, int type, bool primary)
		{
			// One applicant row is inserted for each contact with that last name, so a name shared
			// by two contacts would add two applicants.
			Scalar("INSERT INTO applicant (projectapplicationkey, applicanttype, isprimaryapplicant, contactkey) " +
				"SELECT @p0, @p1, @p2, c.contactkey FROM contact c JOIN identity i USING (identitykey) WHERE i.lastname = @p3",
				application, type, primary, lastName);
		}

		private string ContactKey(string lastName)
		{
			// The key is returned as text because that is how the contact drop-down posts its
			// value.
			return Scalar("SELECT c.contactkey FROM contact c JOIN identity i USING (identitykey) WHERE i.lastname = @p0", lastName).ToString();
		}

		// The applicants of an application in key order: "last name:type", the primary one marked "*".
		private string Applicants(int application)
		{
			// coalesce turns an application with no applicants into an empty string rather than
			// null; a primary owner followed by a non-primary professional reads "<name>:1*
			// <name>:3".
			return (string)Scalar("SELECT coalesce(string_agg(i.lastname || ':' || a.applicanttype || CASE WHEN a.isprimaryapplicant THEN '*' ELSE '' END, ' ' ORDER BY a.applicantkey), '') " +
				"FROM applicant a JOIN contact c USING (contactkey) JOIN identity i USING (identitykey) WHERE a.projectapplicationkey = @p0", application);
		}

		// The numbers of the licences associated with an application, in key order.
		private string Licenses(int application)
		{
			// Built the same way as Applicants: licence numbers joined by spaces, or an empty
			// string when there are none.
			return (string)Scalar("SELECT coalesce(string_agg(l.licensenumber, ' ' ORDER BY c.applicantlicensecheckkey), '') FROM applicantlicensecheck c " +
				"JOIN contractorslicense l ON l.contractorslicensekey = c.requiredcontractorlicensekey WHERE c.projectapplicationkey = @p0", application);
		}

		// The change of applicants of the application the viewer shows.
		private static Browser ChangeApplicants(string number)
		{
			// Opens the viewer on that number, presses the change-applicants menu item, and checks
			// that the dialog page is reached.
			Browser b = OpenViewer(number);
			b.Post("mcChangeApplicants|OnChangeApplicants");
			Assert.EndsWith("/ProjChangeApplicants.aspx", b.Url.AbsolutePath);
			return b;
		}

		// The index of the row of the grid (the first of the page) that holds the text.
		private static int Row(Browser b, string text, string grid = null)
		{
			// With a grid ID, the search starts at that grid's id attribute; either way it stops
			// at the first </table> after the start.
			string html = grid == null ? b.Html : b.Html.Substring(b.Html.IndexOf("id=\"" + grid + "\""));
			html = html.Substring(0, html.IndexOf("</table>"));
			// Rows are matched as Browser.Rows matches them; FindIndex returns -1 when no row
			// holds the text.
			return Regex.Matches(html, "<tr><td><input.*?</tr>", RegexOptions.Singleline).Cast<Match>().ToList().FindIndex(m => m.Value.Contains(text));
		}

		[Fact]
		public void JobDescriptionAndWorkTypeChangeAndTheViewerShowsThem()
		{
			int application = NewApplication("TST-APINFO-1101");
			Scalar("UPDATE projectapplication SET proposedstartdate = '2026-12-20' WHERE projectapplicationkey = @p0", application);
			Browser b = OpenViewer("TST-APINFO-1101");
			b.Post("mcChangeApplicationInfo|OnChangeAPInfo");
			Assert.EndsWith("/ProjChangeAPInfo.aspx", b.Url.AbsolutePath);
			Assert.Equal("ALTER", Field(b, "WorkTypeEditBox"));
			b.Post("WorkTypeEditBox|OnWorkTypePopup");
			// Row finds the index of the NEW row in the popup instead of relying on a fixed
			// position.
			b.Post("_ctl0_gdSearch|OnSelect|" + Row(b, "NEW"));
			Assert.Equal("NEW", Field(b, "WorkTypeEditBox"));
			// The month and the day are both out of range, so the save is refused and the page
			// stays.
			b.Post("button1|OnProjChangeAPInfoSave", "ProposedStartEditBox", "2026-13-45");
			Assert.Equal(new[] { "Proposed Start is not a valid date." }, b.Messages());
			// The refused box keeps its text, so Save again is refused again.
			Assert.Equal("2026-13-45", Field(b, "ProposedStartEditBox"));
			// Save with nothing given posts the kept text again, since Post resends the form's
			// current values.
			b.Post("button1|OnProjChangeAPInfoSave");
			Assert.Equal(new[] { "Proposed Start is not a valid date." }, b.Messages());
			// A date in month/day/year form is accepted, and the save returns to the viewer search
			// page.
			b.Post("button1|OnProjChangeAPInfoSave", "ProposedStartEditBox", "12/20/2026", "HTMLDescOfWork", "A new garage.");
			Assert.EndsWith("/ProjectInformationViewerSearch.aspx", b.Url.AbsolutePath);
			// Work type, description and date are read joined by "|" so all three are checked at
			// once; the date comes back in ISO form.
			Assert.Equal("NEW|A new garage.|2026-12-20", Scalar("SELECT w.code || '|' || p.workdescription || '|' || p.proposedstartdate::date FROM projectapplication p JOIN worktype w USING (worktypekey) WHERE p.projectapplicationkey = @p0", application));
			// The viewer already shows the new work type.
			Assert.Equal("NEW", Field(b, "ebWorkType"));
		}

		[Fact]
		public void ARequiredFieldLeftEmptyOrAnUnknownCodeChangesNothing()
		{
			// A type of its own whose only milestone requires the description of the work.
			Scalar("INSERT INTO applicationtype (applicationtype, description) VALUES ('TSTREQ', 'Required description')");
			Scalar("INSERT INTO processstate (applicationtypekey, sequencenumber, code) SELECT applicationtypekey, 10, 'TSTREQ INTAKE' FROM applicationtype WHERE applicationtype = 'TSTREQ'");
			// The constraint values are inserted as given, against the new type's single
			// milestone.
			Scalar("INSERT INTO cdrconstraint (constraintcontroltype, milestonekey, setting) SELECT 47, processstatekey, 29 FROM processstate WHERE code = 'TSTREQ INTAKE'");
			int application = NewApplication("TST-APINFO-1201");
			// The application is moved to that type and milestone and given an old description, so
			// the refusals below can be seen to change nothing.
			Scalar("UPDATE projectapplication SET workdescription = 'Old work', applicationtypekey = t.applicationtypekey, processstatekey = ps.processstatekey " +
				"FROM applicationtype t JOIN processstate ps USING (applicationtypekey) WHERE t.applicationtype = 'TSTREQ' AND projectapplicationkey = @p0", application);
			Browser b = OpenViewer("TST-APINFO-1201");
			b.Post("mcChangeApplicationInfo|OnChangeAPInfo");
			// The empty description is refused, and the new work type posted with it is not stored
			// either.
			b.Post("button1|OnProjChangeAPInfoSave", "WorkTypeEditBox", "NEW", "HTMLDescOfWork", "");
			Assert.Equal(new[] { "Description is required." }, b.Messages());
			// An unknown work type code is refused by its own text.
			b.Post("button1|OnProjChangeAPInfoSave", "WorkTypeEditBox", "NOSUCH", "HTMLDescOfWork", "New work");
			Assert.Equal(new[] { "NOSUCH is an invalid value for Work Type." }, b.Messages());
			Assert.EndsWith("/ProjChangeAPInfo.aspx", b.Url.AbsolutePath);
			// After both refusals, the work type and the description still hold their old values.
			Assert.Equal("ALTER|Old work", Scalar("SELECT w.code || '|' || p.workdescription FROM projectapplication p JOIN worktype w USING (worktypekey) WHERE p.projectapplicationkey = @p0", application));
		}

		[Fact]
		public void SeveralApplicationsOfTheResultsTakeTheFieldsEntered()
		{
			int first = NewApplication("TST-MULTI-1301"), second = NewApplication("TST-MULTI-1302");
			Browser b = new Browser();
			b.Get(Search);
			b.Post("_ctl0_Button1|PerformSearch", "ebApNumber", "TST-MULTI-13");
			// With two rows selected, the change goes to the multi-application page instead of the
			// single one.
			b.Post("_ctl0_mcChangeApplicationInfo|OnChangeAPInfo", "_ctl0$gdSearch$sel", "0", "_ctl0$gdSearch$sel", "1");
			Assert.EndsWith("/ProjChangeMultiAPInfo.aspx", b.Url.AbsolutePath);
			// The priority is entered together with an impossible stop date; the date refusal
			// stops the whole save.
			b.Post("button1|OnProjChangeAPInfoSave", "PriorityEditBox", "RUSH", "ProposedStopEditBox", "31/31/2027");
			Assert.Equal(new[] { "Proposed Stop is not a valid date." }, b.Messages());
			// Once the date is cleared, both applications take the priority, and their work type
			// stays ALTER.
			b.Post("button1|OnProjChangeAPInfoSave", "ProposedStopEditBox", "");
			Assert.Equal(2L, Scalar("SELECT count(*) FROM projectapplication p JOIN priority r USING (prioritykey) JOIN worktype w USING (worktypekey) " +
				"WHERE p.projectapplicationkey IN (@p0, @p1) AND r.code = 'RUSH' AND w.code = 'ALTER'", first, second));
		}

		[Fact]
		public void AnApplicantIsAddedAnotherMadePrimaryAndOneRemoved()
		{
			int application = NewApplication("TST-APPL-1401");
			AddApplicant(application, "Morrow", 1, true);
			AddApplicant(application, "Ruiz", 3, false);
			Browser b = ChangeApplicants("TST-APPL-1401");
			b.Post("gApplicants|OnAddApplicant");
			Assert.EndsWith("/ProjApplicantEdit.aspx", b.Url.AbsolutePath);
			// A contractor is one of the contacts who hold a licence.
			b.Post("button3|OnSelectApplicantType", "ddbApplicantType", "Licensed");
			Assert.DoesNotContain("Nair, Priya", b.Html);
			// The new applicant is saved as type Contact and appears with its names, type and
			// primary flag False.
			b.Post("button1|OnProjApplicantEditSave", Contact, ContactKey("Nair"), "ddbApplicantType", "Contact");
			Assert.Contains("Nair|Priya|Contact||False", b.Rows());

			// The non-primary professional's row is found by its name and opened for editing.
			b.Post("gApplicants|OnUpdateApplicant|" + Row(b, "Ruiz"));
			// Making this applicant primary while another one is primary goes through a
			// confirmation page.
			b.Post("button1|OnProjApplicantEditSave", "PrimaryApplCheckBox", "True");
			Assert.EndsWith("/ProjPrimaryCheck.aspx", b.Url.AbsolutePath);
			b.Post("button1|OnPrimaryCheckYesClick");
			// After Yes, the former owner keeps type 1 but loses the primary mark, and the new
			// contact is listed last with type 2.
			Assert.Equal("Morrow:1 Ruiz:3* Nair:2", Applicants(application));

			// The former primary is no longer primary, so it can be removed.
			b.Post("gApplicants|OnDeleteApplicant", "gApplicants$sel", Row(b, "Morrow").ToString());
			Assert.Equal("Ruiz:3* Nair:2", Applicants(application));
			b.Post("button2|OnProjChangeApplicantsFinish");
			b.Post(Event(b, "|Rule_swpApplicants"));
			// After Finish, the viewer's Applicants tab lists the two that remain, in the order
			// they were added.
			Assert.Equal(new[] { "Ruiz|Carlos|Licensed||True", "Nair|Priya|Contact||False" }, b.Rows().ToArray());
		}

		[Fact]
		public void AnApplicantWithNoContactOrTwiceOnTheApplicationIsRefused()
		{
			int application = NewApplication("TST-APPL-1501");
			AddApplicant(application, "Morrow", 1, true);
			Browser b = ChangeApplicants("TST-APPL-1501");
			b.Post("gApplicants|OnAddApplicant");
			b.Post("button1|OnProjApplicantEditSave", "ddbApplicantType", "Owner");
			// With no contact chosen, the save is refused first.
			Assert.Equal(new[] { "A contact is required." }, b.Messages());
			b.Post("button1|OnProjApplicantEditSave", Contact, ContactKey("Nair"), "ddbApplicantType", "Owner", "ebExpireDate", "31/31/2027");
			// Once a contact is given, the impossible expiry date is the refusal.
			Assert.Equal(new[] { "Expires is not a valid date." }, b.Messages());
			b.Post("button1|OnProjApplicantEditSave", Contact, ContactKey("Morrow"), "ddbApplicantType", "Owner", "ebExpireDate", "");
			// With the date cleared, the same contact as the existing owner is refused as a
			// duplicate.
			Assert.Equal(new[] { "The applicant is already an applicant of the application." }, b.Messages());
			Assert.Equal("Morrow:1*", Applicants(application));
		}

		[Fact]
		public void ThePrimaryApplicantIsNotRemoved()
		{
			int application = NewApplication("TST-APPL-1601");
			AddApplicant(application, "Morrow", 1, true);
			AddApplicant(application, "Ruiz", 3, false);
			Browser b = ChangeApplicants("TST-APPL-1601");
			b.Post("gApplicants|OnDeleteApplicant", "gApplicants$sel", Row(b, "Morrow").ToString());
			// Removing the primary applicant is refused, and the applicants stay as they were.
			Assert.Equal(new[] { "The primary applicant cannot be removed: make another applicant primary first." }, b.Messages());
			Assert.Equal("Morrow:1* Ruiz:3", Applicants(application));
		}

		[Fact]
		public void TheContactOfThePrimaryApplicantChangesOnlyWhenConfirmed()
		{
			int application = NewApplication("TST-APPL-1701");
			AddApplicant(application, "Morrow", 1, true);
			Browser b = ChangeApplicants("TST-APPL-1701");
			b.Post("gApplicants|OnUpdateApplicant|0");
			// Changing the contact of the primary applicant asks for confirmation on its own page.
			b.Post("button1|OnProjApplicantEditSave", Contact, ContactKey("Li"), "PrimaryApplCheckBox", "True");
			Assert.EndsWith("/ChangeApplicantCheck.aspx", b.Url.AbsolutePath);
			b.Post("btCancel|OnCheckApplicantCancel");
			// Cancel brings the edit back with the original contact still selected.
			Assert.Equal(ContactKey("Morrow"), Field(b, "ddbContact"));
			Assert.Equal("Morrow:1*", Applicants(application));
			b.Post("button1|OnProjApplicantEditSave", Contact, ContactKey("Li"), "PrimaryApplCheckBox", "True");
			// Ok replaces the contact on the same applicant row; the type and the primary mark are
			// kept.
			b.Post("btOk|OnCheckApplicantOk");
			Assert.Equal("Li:1*", Applicants(application));
		}

		[Fact]
		public void SeveralApplicationsOfTheResultsTakeAnApplicantAndLoseIt()
		{
			int first = NewApplication("TST-MULTI-1801"), second = NewApplication("TST-MULTI-1802");
			// The steps run once to add and once to remove the same contact on both applications,
			// and the second run starts from what the first left.
			foreach (string change in new[] { "Add", "Remove" })
			{
				Browser b = new Browser();
				b.Get(Search);
				b.Post("_ctl0_Button1|PerformSearch", "ebApNumber", "TST-MULTI-18");
				b.Post("_ctl0_mcChangeApplicants|OnChangeApplicants", "_ctl0$gdSearch$sel", "0", "_ctl0$gdSearch$sel", "1");
				Assert.EndsWith("/ProjChangeMultiApplicant.aspx", b.Url.AbsolutePath);
				// February 30 does not exist, so the save is refused before any applicant changes.
				b.Post("btSave|OnChangeMultipleApplicants", "ddbChangeType", change, "ddbApplicantType", "Contact", Contact, ContactKey("Nair"), "ebEffectiveDate", "2027-02-30");
				Assert.Equal(new[] { "Effective is not a valid date." }, b.Messages());
				b.Post("btSave|OnChangeMultipleApplicants", "ebEffectiveDate", "");
				// After Add, each application holds the contact as type 2; after Remove, both
				// strings are empty and the check reads just "|".
				Assert.Equal(change == "Add" ? "Nair:2|Nair:2" : "|", Applicants(first) + "|" + Applicants(second));
			}
		}

		[Fact]
		public void AnApplicantIsAddedAndEditedOnANewApplication()
		{
			Browser b = new Browser();
			b.Get(Start);
			// The new application's Applicants tab is shown first; adding a row opens the same
			// edit page the change dialog uses.
			b.Post(Event(b, "tpgApplApplicants|Rule_swpApplicants"));
			b.Post(Event(b, "gProjApplicantGrid|OnApplicantRowAdd"));
			Assert.EndsWith("/ProjApplicantEdit.aspx", b.Url.AbsolutePath);
			b.Post("button1|OnProjApplicantEditSave", Contact, ContactKey("Nair"), "ddbApplicantType", "Contact", "ebCapacityType", "AGENT");
			// The start is back on its Applicants tab.
			Assert.EndsWith("/StartProjectApplication.aspx", b.Url.AbsolutePath);
			// On a new application the row starts with the primary flag, then the names, the type
			// and the capacity.
			Assert.Contains("False|Nair|Priya|Contact|AGENT", b.Rows());
			// Reopening the row shows the saved capacity, and the second save updates that row
			// rather than adding one.
			b.Post(Event(b, "gProjApplicantGrid|OnApplicantRowChange|" + Row(b, "Nair")));
			Assert.Equal("AGENT", Field(b, "ebCapacityType"));
			b.Post("button1|OnProjApplicantEditSave", "ebCapacityType", "OWNER");
			Assert.Contains("False|Nair|Priya|Contact|OWNER", b.Rows());
		}

		[Fact]
		public void TheCharacteristicGroupChangesUnlessModelHomesStateItsValues()
		{
			int application = NewApplication("TST-CHAR-1901");
			Browser b = OpenViewer("TST-CHAR-1901");
			b.Post("mcChangeCharacteristicGroup|OnChangeCharacteristicGroup");
			Assert.EndsWith("/ProjChangeCharacteristicGroupPage.aspx", b.Url.AbsolutePath);
			b.Post("SaveButton|SaveData", "CharacteristicGroupEditBox", "NOSUCH");
			// An unknown group code is refused by its own text.
			Assert.Equal(new[] { "NOSUCH is an invalid value for Characteristic Group." }, b.Messages());
			b.Post("SaveButton|SaveData", "CharacteristicGroupEditBox", "TH");
			// A known code is stored as the application's model characteristic group.
			Assert.Equal("TH", Scalar("SELECT g.code FROM projectapplication p JOIN characteristicgroup g ON g.characteristicgroupkey = p.modelcharacteristicgroupkey WHERE p.projectapplicationkey = @p0", application));
			b.Post(Event(b, "|Rule_swpModelHomes"));
			// The model homes tab shows the stored group code.
			Assert.Equal("TH", Field(b, "ebSizeDesc"));

			// Once a model home exists, the dialog explains that the group cannot change and
			// offers no Save button.
			Scalar("INSERT INTO projectmodel (projectapplicationkey, modeltitle) VALUES (@p0, 'Base plan')", application);
			b.Post("mcChangeCharacteristicGroup|OnChangeCharacteristicGroup");
			Assert.Contains("model homes of the application state values", b.Html);
			Assert.DoesNotContain("SaveButton|SaveData", b.Html);
		}

		[Fact]
		public void ALicenseOfAnApplicantIsAssociatedAndRemoved()
		{
			int application = NewApplication("TST-LIC-2001");
			AddApplicant(application, "Okafor", 2, false);
			// Two applicants of different types; the licensed one is the primary.
			AddApplicant(application, "Ruiz", 3, true);
			Browser b = OpenViewer("TST-LIC-2001");
			b.Post("mcChangeContractorLicense|OnChangeContractorLicense");
			Assert.EndsWith("/ProjContractorLicenseGrid.aspx", b.Url.AbsolutePath);
			// The row's link shows the applicant's licences and leaves the applicant alone selected.
			b.Post("GDProjContractorLicenseGrid0|OnLicProfSelect|0");
			// Picking row 0 and then the licensed applicant's row must leave exactly one selection
			// ticked.
			b.Post("GDProjContractorLicenseGrid0|OnLicProfSelect|" + Row(b, "Ruiz"));
			Assert.Single(Regex.Matches(b.Html, "GDProjContractorLicenseGrid0\\$sel\" value=\"" + Row(b, "Ruiz") + "\" checked"));
			// A tick of an applicant picks it as the row's link does.
			Assert.Matches("value=\"" + Row(b, "Okafor") + "\" onchange=\"[^\"]*GDProjContractorLicenseGrid0\\|OnLicProfSelect&#39;", b.Html);
			b.Post("btNext|OnChangeContractorLicenseNext");
			Assert.EndsWith("/ProjContractorLicenseGridEdit.aspx", b.Url.AbsolutePath);
			// There too a tick of another applicant picks it.
			Assert.Matches("value=\"" + Row(b, "Okafor") + "\" onchange=\"[^\"]*GDProjContractorLicenseGrid0\\|OnLicProfSelect&#39;", b.Html);
			b.Post("GDProjContractorLicenseGridEdit0|OnContractorLicenseAdd");
			// The licence row picked from the list is stored against the application and shows in
			// the edit grid with its holder.
			b.Post("_ctl0_gdLicenses|OnSelect|" + Row(b, "EC-2002"));
			Assert.Equal("EC-2002", Licenses(application));
			Assert.Contains(b.Rows(), r => r.StartsWith("EC-2002|ELECTRICAL|Ruiz|Carlos"));

			// Row is limited to the edit grid so that a match in another table on the page is not
			// taken.
			b.Post("GDProjContractorLicenseGridEdit0|OnContractorLicenseDelete", "GDProjContractorLicenseGridEdit0$sel", Row(b, "EC-2002", "GDProjContractorLicenseGridEdit0").ToString());
			Assert.Equal("", Licenses(application));
			Assert.DoesNotContain(b.Rows(), r => r.StartsWith("EC-2002"));
			// Closing the licence edit returns to the viewer search page.
			b.Post("btClose|OnContractorLicenseEditClose");
			Assert.EndsWith("/ProjectInformationViewerSearch.aspx", b.Url.AbsolutePath);
		}

		[Fact]
		public void TheViewerListsTheApplicationsAtTheAddress()
		{
			NewApplication("TST-ADDR-2101", "122 Maple Avenue, Riverton 40101");
			// Both applications share one address, so each should list the other.
			NewApplication("TST-ADDR-2102", "122 Maple Avenue, Riverton 40101");
			Browser b = OpenViewer("TST-ADDR-2101");
			// The current page of the tab's own tabs is filled as the tab shows, again after another tab.
			b.Post(Event(b, "|Rule_swpProperty"));
			b.Post(Event(b, "|Rule_swpLogs"));
			b.Post(Event(b, "|Rule_swpProperty"));
			// Both applications at the address are listed, and one of the site's applications at
			// another address is not.
			Assert.Contains(b.Rows(), r => r.StartsWith("TST-ADDR-2101|BUILDING|OPEN|"));
			Assert.Contains(b.Rows(), r => r.StartsWith("TST-ADDR-2102|BUILDING|OPEN|"));
			Assert.DoesNotContain(b.Rows(), r => r.StartsWith("BLD-2026-0001"));
			// After a dialog's Save the list shows the application as stored.
			b.Post(Event(b, "|OnChangeStatusState"));
			// The status saved from the tab's dialog shows in the address list at once.
			b.Post("button1|OnChangeStateStatusSave", "ebApplicationStatus", "APPROVED");
			Assert.Contains(b.Rows(), r => r.StartsWith("TST-ADDR-2101|BUILDING|APPROVED|"));
			// An application with no address lists none.
			base.NewApplication("TST-ADDR-2103");
			b.Post("btnSearch|OnSearchApplications", "EBApplicationNumber", "TST-ADDR-2103");
			Assert.DoesNotContain(b.Rows(), r => r.StartsWith("TST-ADDR-21"));
		}
	}
}
