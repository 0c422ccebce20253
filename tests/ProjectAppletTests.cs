/*
 * Runs the start of a new project application through the browser, from the main page and type
 * popup through the sites, applicants, job description and plan copies to the save. It then checks
 * the saved rows by SQL and finds the application through the search. Other tests call the type
 * popup applet and the IProjectApplication component directly. They check which types each user
 * sees, by effective date and rights, how numbers follow type and year, and the refusal without a
 * type. StartWithType gives a start page with its type set and PickAddress adds the primary site,
 * while Name and ContactKey supply field names and contact keys.
 */
using System;
using System.Collections;
using System.Linq;
using System.Text.RegularExpressions;
using Npgsql;
using Welririx.CDR.Project;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Property;
using Welririx.Security.Authentication;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Xunit;

namespace Welririx.Tests
{
	// Jobs 4 and 5: the start of a new project application (type, site, applicants, job
	// description, plan copies, save) and the application type popup, with the rules they rest on.
	[Collection("site")]
	public class ProjectAppletTests : SiteTests
	{
		/// <summary>
		/// Query string that opens the start applet. StartWithType asserts that the main page links
		/// to it.
		/// </summary>
		private const string Start = "Default.aspx?start=Welririx.CDR.Project.ProjectApplet";

		public ProjectAppletTests(TestSite site) : base(site)
		{
		}

		// The full name of the input whose name ends with the path ("uccApplicantSwap_uc$ddbContact").
		private static string Name(Browser b, string end)
		{
			// The prefixes of nested controls differ from page to page, so tests look names up
			// rather than spell them out. First throws InvalidOperationException when no field
			// matches, which fails the test.
			return b.Fields().AllKeys.First(k => k.EndsWith(end));
		}

		private string ContactKey(string lastName)
		{
			// The key as text, the form in which a contact list posts it and a field is compared
			// with it.
			return Convert.ToString(Scalar("SELECT c.contactkey FROM contact c JOIN identity i USING (identitykey) WHERE i.lastname = @p0", lastName));
		}

		// From the main page: a new application with its type picked in the type popup.
		private Browser StartWithType(string type)
		{
			Browser b = new Browser();
			// The main page opens first, so the link to the start applet can be checked before
			// following it.
			b.Get("");
			Assert.Contains(Start, b.Html);
			b.Get(Start);
			Assert.EndsWith("/StartProjectApplication.aspx", b.Url.AbsolutePath);
			// Opens the type popup. The search narrows by the typed type, and OnSelect|0 takes the
			// first row, so the type must come first among its matches.
			b.Post("APTypeEditBox|APTypePopupSearch");
			b.Post("_ctl0_btSearch|PerformSearch", "ebApplType", type);
			b.Post("_ctl0_gdSearch|OnSelect|0");
			Assert.EndsWith("/StartProjectApplication.aspx", b.Url.AbsolutePath);
			// Back on the start page, the type box holds the picked type.
			Assert.Equal(type, b.Fields()["APTypeEditBox"]);
			return b;
		}

		// The address found by its street name becomes the primary site.
		private static void PickAddress(Browser b, string streetName)
		{
			b.Post(Event(b, "|OnAddressSearch"), "ebStName", streetName);
			// The grid's event name comes from the find button's: btFind is swapped for Grid1, the
			// part before '|' is kept, and row 0 is selected. The street search must therefore
			// list the wanted address first.
			b.Post(Event(b, "|OnAddressSearch").Replace("btFind", "Grid1").Split('|')[0] + "|OnAddressSelect|0");
		}

		[Fact]
		public void NewApplicationIsSavedWithItsSiteApplicantsAndPlanCopyAndFoundBySearch()
		{
			// A place that holds one copy, which no saved copy holds.
			Scalar("INSERT INTO planlocation (code, description, issingleplan) VALUES ('TSTSAFE', 'Test safe', true) ON CONFLICT DO NOTHING");
			Browser b = StartWithType("BUILDING");
			PickAddress(b, "Harbor");
			Assert.Equal("45 Harbor Road, Riverton 40102", b.Fields()[Name(b, "$ebSelected")]);

			b.Post(Event(b, "tpgApplApplicants|Rule_swpApplicants"));
			// Two contact lists: one for the primary applicant and one for the others. Their full
			// names are read from the page.
			string primary = Name(b, "uccApplicantSwap_uc$ddbContact"), other = Name(b, "uccProjContact_uc$ddbContact");
			// The primary applicant picked in its list is taken in at once.
			b.Post(primary.Replace("$", "_") + "|OnContactPicked", primary, ContactKey("Ruiz"));
			// Rows read primary flag, last name, first name, applicant type and capacity.
			Assert.Equal("True|Ruiz|Carlos|PrimaryApplicant|", b.Rows().Single());
			// Edited and saved unchanged, the primary keeps its type.
			b.Post(Event(b, "gProjApplicantGrid|OnApplicantRowChange|0"));
			b.Post("button1|OnProjApplicantEditSave");
			Assert.Equal("True|Ruiz|Carlos|PrimaryApplicant|", b.Rows().Single());
			// The unknown capacity NOSUCH passes here without a message; only the save refuses it.
			b.Post(Event(b, "|OnApplicantMsgContinueClick"), other, ContactKey("Nair"), "ddbOtherApplicantType", "Contact", "ebCapacityType", "NOSUCH");
			Assert.Empty(b.Messages());
			Assert.StartsWith("False|Nair|Priya|Contact", b.Rows()[1]);
			// The same applicant again: the applet's own check keeps one.
			b.Post(Event(b, "|OnApplicantMsgContinueClick"), other, ContactKey("Nair"), "ddbOtherApplicantType", "Contact", "ebCapacityType", "NOSUCH");
			Assert.Equal("Duplicate Item Found", b.Messages().Single());
			Assert.Equal(2, b.Rows().Count);
			// A save refused for the capacity; the applicant is added again with one that exists.
			b.Post("btnSave|OnSaveClick");
			Assert.Equal("NOSUCH is an invalid value for Capacity.", b.Messages().Single());
			// The index of Nair's row is looked up by name and posted under the field name Rows
			// gives for the grid.
			b.Post(Event(b, "gProjApplicantGrid|OnApplicantRowDelete"), Rows(b, "gProjApplicantGrid"), b.Rows().FindIndex(r => r.Contains("|Nair|")).ToString());
			b.Post(Event(b, "|OnApplicantMsgContinueClick"), other, ContactKey("Nair"), "ddbOtherApplicantType", "Contact", "ebCapacityType", "AGENT");
			// The Sites tab shown again, then the Applicants tab: no error, and no billing column.
			b.Post(Event(b, "tpgApplSites|Rule_swpSites"));
			Assert.Empty(b.Messages());
			b.Post(Event(b, "tpgApplApplicants|Rule_swpApplicants"));
			Assert.Equal(new[] { "True|Ruiz|Carlos|PrimaryApplicant|", "False|Nair|Priya|Contact|AGENT" }, b.Rows());
			// A licensed professional is picked among the contacts with a licence.
			b.Post(Event(b, "|OnSelectApplicantType"), Name(b, "$ddbApplicantType"), "Licensed");
			// Singleline lets .*? reach the select's closing tag across lines. Only the empty
			// choice and Ruiz are left as option values, so of these contacts only Ruiz holds a
			// licence.
			Assert.Equal(new[] { "", ContactKey("Ruiz") }, Regex.Matches(Regex.Match(b.Html, "name=\"" + Regex.Escape(primary) + "\".*?</select>", RegexOptions.Singleline).Value, "value=\"(\\d*)\"").Cast<Match>().Select(m => m.Groups[1].Value));
			// A second applicant added, edited and deleted alone.
			b.Post(Event(b, "|OnApplicantMsgContinueClick"), other, ContactKey("Okafor"), "ddbOtherApplicantType", "Contact", "ebCapacityType", "AGENT");
			// The row is found by name, since the grid's order can move after deletes.
			b.Post(Event(b, "gProjApplicantGrid|OnApplicantRowChange|" + b.Rows().FindIndex(r => r.Contains("|Okafor|"))));
			Assert.Equal(ContactKey("Okafor"), Field(b, "ddbContact"));
			b.Post("button1|OnProjApplicantEditSave");
			Assert.Empty(b.Messages());
			// The row edited comes back unticked.
			Assert.DoesNotMatch("gProjApplicantGrid\\$sel\" value=\"\\d+\" checked", b.Html);
			// Sorted before comparing, so the check holds in whatever order the grid keeps after
			// the delete.
			b.Post(Event(b, "gProjApplicantGrid|OnApplicantRowDelete"), Rows(b, "gProjApplicantGrid"), b.Rows().FindIndex(r => r.Contains("|Okafor|")).ToString());
			Assert.Equal(new[] { "False|Nair|Priya|Contact|AGENT", "True|Ruiz|Carlos|PrimaryApplicant|" }, b.Rows().OrderBy(r => r));

			b.Post(Event(b, "tpgApplJobDescription|Rule_swpJobDescription"));
			// Asks for two plan copies, with work type, phase name and description. The
			// description box's name is built from the page count box's name, since both share one
			// prefix.
			b.Post(Event(b, "|OnChangeNumberOfPlanCopies"), "WorkTypeEditBox", "NEW", "PhaseNameEditBox", "Harbor Road shed",
				"NoOfPlanEditBox", "2", Name(b, "$NoOfPgEditBox").Replace("NoOfPgEditBox", "HTMLDescOfWork"), "A garden shed.");
			b.Post(Event(b, "|OnCopyInfo"));
			Assert.EndsWith("/ProjPlanCopyEdit.aspx", b.Url.AbsolutePath);
			// The new copies are listed from number 1.
			Assert.StartsWith("1|", b.Rows()[0]);
			// Each new copy is changed apart: the one ticked alone comes back ticked.
			b.Post("button1|OnSavePlanCopy", "gPlanCopy$sel", "0", "cbCopyId", "True", "ebCopyId", "HRB-1", "cbLocation", "True", "ebLocation", "TSTSAFE", "ebLocationDate", "12/01/2026");
			Assert.Single(Regex.Matches(b.Html, "gPlanCopy\\$sel\" value=\"\\d+\" checked"));
			// A copy opened fills the boxes; the safe holds one copy.
			b.Post("gPlanCopy|OnSelectGrid|0");
			Assert.Empty(b.Messages());
			Assert.Equal(new[] { "HRB-1", "TSTSAFE" }, new[] { Field(b, "ebCopyId"), Field(b, "ebLocation") });
			// The second copy is refused TSTSAFE because the first unsaved copy already holds it,
			// so copies not yet saved count too.
			b.Post("button1|OnSavePlanCopy", "gPlanCopy$sel", "1", "cbCopyId", "True", "ebCopyId", "HRB-2", "cbLocation", "True", "ebLocation", "TSTSAFE", "ebLocationDate", "12/02/2026");
			Assert.Contains("Location is in use", b.Html);
			// button2 saves and closes; RACK is accepted, and the flow returns to the start page.
			b.Post("button2|OnSavePlanCopyClose", "gPlanCopy$sel", "1", "cbCopyId", "True", "ebCopyId", "HRB-2", "cbLocation", "True", "ebLocation", "RACK", "ebLocationDate", "12/02/2026");
			Assert.EndsWith("/StartProjectApplication.aspx", b.Url.AbsolutePath);
			// Opened again, nothing is ticked.
			b.Post(Event(b, "|OnCopyInfo"));
			Assert.DoesNotContain(" checked", b.Html);
			b.Post("button3|OnClosePlanCopy");

			b.Post("btnSave|OnSaveClick");
			// On failure, the page's messages become the assertion's text.
			Assert.True(b.Url.AbsolutePath.EndsWith("/ProjApplicationAfterSave.aspx"), String.Join(" / ", b.Messages()));
			// Numbers read type prefix, year and a four-digit sequence; the regex takes the number
			// from the label.
			string number = Regex.Match(b.Html, "id=\"lbNumber\"[^>]*>(BLD-\\d{4}-\\d{4})<").Groups[1].Value;
			Assert.StartsWith("BLD-" + DateTime.Today.Year + "-", number);
			// The save writes exactly one status log row.
			Assert.Equal(1L, Scalar("SELECT count(*) FROM statuslog l JOIN projectapplication p USING (projectapplicationkey) WHERE p.applicationnumber = @p0", number));

			Assert.Equal("45 Harbor Road, Riverton 40102", Scalar("SELECT a.fulladdress FROM projectapplication p JOIN address a USING (addresskey) WHERE p.applicationnumber = @p0", number));
			Assert.Equal("Harbor Road shed", Scalar("SELECT projectphasename FROM projectapplication WHERE applicationnumber = @p0", number));
			Assert.Equal("Ruiz", Scalar("SELECT i.lastname FROM applicant a JOIN projectapplication p USING (projectapplicationkey) JOIN contact c USING (contactkey) JOIN identity i USING (identitykey) WHERE p.applicationnumber = @p0 AND a.isprimaryapplicant", number));
			Assert.Equal("Nair", Scalar("SELECT i.lastname FROM applicant a JOIN projectapplication p USING (projectapplicationkey) JOIN contact c USING (contactkey) JOIN identity i USING (identitykey) WHERE p.applicationnumber = @p0 AND NOT a.isprimaryapplicant", number));
			Assert.Equal(2L, Scalar("SELECT count(*) FROM applicant a JOIN projectapplication p USING (projectapplicationkey) WHERE p.applicationnumber = @p0", number));
			// Ordered by copy number, each copy kept the ID and place set in the copy dialog.
			Assert.Equal("HRB-1|TSTSAFE HRB-2|RACK", Scalar("SELECT string_agg(c.copyid || '|' || l.code, ' ' ORDER BY c.copynumber) FROM plancopy pc JOIN projectapplication p USING (applicationkey) JOIN commonplancopy c USING (commonplancopykey) JOIN planlocation l ON l.planlocationkey = c.currentlocationkey WHERE p.applicationnumber = @p0", number));

			Browser s = new Browser();
			s.Get(Search);
			s.Post("_ctl0_Button1|PerformSearch", "ebApNumber", number);
			// The search row begins with number, phase, type, status OPEN, milestone INTAKE and
			// the address.
			Assert.StartsWith(number + "|Harbor Road shed|BUILDING|OPEN|INTAKE|45 Harbor Road", s.Rows().Single());

			// A group add of one new application lists it on the saved application's page.
			b.Post("lbGroupAdd|OnGroupAdd");
			// Asks for one application in the group; the messages and a single listed row confirm
			// it.
			b.Post("btCreate|OnCreateApplicationGroup", "ebNumberToCreate", "1");
			Assert.Contains("Successfully created 1 BUILDING application(s).", b.Messages());
			Assert.Single(b.Rows());
		}

		[Fact]
		public void TypePopupListsTheTypesSearchedForAndGivesThePickedOneToTheStart()
		{
			Browser b = new Browser();
			b.Get(Start);
			b.Post("APTypeEditBox|APTypePopupSearch");
			Assert.EndsWith("/Applet.aspx", b.Url.AbsolutePath);
			Assert.Contains("Project Application Types", b.Html);
			b.Post("_ctl0_btSearch|PerformSearch");
			// Types starting with TST, which other tests add, are filtered out, so the list does
			// not depend on which tests ran before.
			Assert.Equal(new[] { "BUILDING|Building permit", "ELECTRICAL|Electrical permit", "PLUMBING|Plumbing permit" }, b.Rows().Where(r => !r.StartsWith("TST")).ToArray());
			b.Post("_ctl0_btSearch|PerformSearch", "ebApplType", "ELEC");
			// The partial "ELEC" matches only ELECTRICAL.
			Assert.Equal("ELECTRICAL|Electrical permit", b.Rows().Single());
			// Picks by ticking row 0 and pressing select, where StartWithType picks through the
			// grid's own event.
			b.Post("_ctl0_btSelect|OnSelect", "_ctl0$gdSearch$sel", "0");
			Assert.EndsWith("/StartProjectApplication.aspx", b.Url.AbsolutePath);
			Assert.Equal("ELECTRICAL", b.Fields()["APTypeEditBox"]);
			// Opened again it shows the type in its Type box, and another type picked replaces it.
			b.Post("APTypeEditBox|APTypePopupSearch");
			Assert.Equal("ELECTRICAL", Field(b, "ebApplType"));
			b.Post("_ctl0_btSearch|PerformSearch", "ebApplType", "BUILDING");
			b.Post("_ctl0_gdSearch|OnSelect|0");
			Assert.Equal("BUILDING", b.Fields()["APTypeEditBox"]);
		}

		[Fact]
		public void TypePopupLeavesOutTypesNotEffectiveTodayAndTypesTheUserMayNotStart()
		{
			// ON CONFLICT DO NOTHING lets the inserts run again on a database that already has
			// them.
			Scalar("INSERT INTO applicationtype (applicationtype, description, effectivedate, expiredate) VALUES ('TSTEXPIRED', 'Expired', '2020-01-01', '2021-01-01'), " +
				"('TSTNOEXPIRY', 'Never expires', '2020-01-01', NULL) ON CONFLICT DO NOTHING");
			Scalar("INSERT INTO appuser (username, fullname) VALUES ('tststarter', 'Starter') ON CONFLICT DO NOTHING");
			// tststarter gets only the PLUMBING right, and only while it has no rights yet, so
			// reruns add no second row.
			Scalar("INSERT INTO accessright (userkey, path) SELECT userkey, 'CDR/Project/Application Types/PLUMBING' FROM appuser WHERE username = 'tststarter' " +
				"AND NOT EXISTS (SELECT 1 FROM accessright r WHERE r.userkey = appuser.userkey)");
			// With effective types only, TSTEXPIRED is left out and a NULL expiry counts as
			// effective. tststarter sees only the type it may start.
			Assert.Equal(new[] { "BUILDING", "ELECTRICAL", "PLUMBING", "TSTNOEXPIRY" }, TypesListed("admin", true));
			Assert.Contains("TSTEXPIRED", TypesListed("admin", false));
			Assert.Equal(new[] { "PLUMBING" }, TypesListed("tststarter", true));
		}

		// The types the popup lists for the user, effective ones only or all.
		private static string[] TypesListed(string userName, bool effectiveOnly)
		{
			VisualApplet popup;
			// Starts the popup applet without pages, signed in as the given user, and fails the
			// test if the start or the first view is refused.
			Assert.True(AppletManager.Start("Welririx.CDR.Project.ProjApplTypePopupApplet", new Hashtable(), User.SignIn(userName), out popup).IsSuccess);
			Assert.True(popup.RunInitView(new object[] { true, "/Application/Start Application/Start Application", "" }).IsSuccess);
			// Stands in for the page's grid: it is keyed by the type key, and its one column is
			// bound to the type code. Placed under the grid's control name, it is filled with rows
			// by PerformSearch.
			GridState gs = new GridState { KeyBind = "ApplicationType.ApplicationTypeKey" };
			gs.AddColumn("APTYPE", "ApplicationType.ApplicationType", null);
			popup.VContext.ControlValues["_ctl0_gdSearch"] = gs;
			popup.VContext.ControlValues["_ctl0_ckEffectiveOnly"] = effectiveOnly;
			popup.Invoke("PerformSearch");
			// Cell 0 is the type code; the codes are sorted so the comparison ignores the applet's
			// order.
			return gs.Rows.Select(r => (string)r.Cells[0].Value).OrderBy(t => t).ToArray();
		}

		[Fact]
		public void SaveNumbersTheApplicationByItsTypeAndYearAndGivesItTheStatusAndMilestoneOfANewOne()
		{
			string year = DateTime.Today.Year.ToString();
			// Finds the highest sequence already used this year for PLM numbers. substr from 10
			// skips the nine characters of "PLM-yyyy-", so "PLM-yyyy-0007" gives 7, and COALESCE
			// gives 0 when there are none. The two saves must then take 0008 and 0009.
			int last = Convert.ToInt32(Scalar("SELECT COALESCE(max(CAST(substr(applicationnumber, 10) AS integer)), 0) FROM projectapplication WHERE applicationnumber LIKE @p0", "PLM-" + year + "-%"));
			string first = SavePlumbing(), second = SavePlumbing();
			Assert.Equal("PLM-" + year + "-" + (last + 1).ToString("0000"), first);
			Assert.Equal("PLM-" + year + "-" + (last + 2).ToString("0000"), second);
			// A new application is OPEN at INTAKE and dated today.
			Assert.Equal("OPEN|INTAKE|" + DateTime.Today.ToString("yyyy-MM-dd"), Scalar(
				"SELECT s.code || '|' || ps.code || '|' || to_char(p.applicationdatetime, 'YYYY-MM-DD') FROM projectapplication p " +
				"JOIN projectstatuscode s ON s.projectstatuscodekey = p.projectapplicationstatuskey JOIN processstate ps USING (processstatekey) " +
				"WHERE p.applicationnumber = @p0", second));
			Assert.Equal(2, Convert.ToInt32(Scalar("SELECT a.cdrproductfamily FROM application a JOIN projectapplication p USING (applicationkey) WHERE p.applicationnumber = @p0", second)));

			// No type: nothing is saved, and the result says why.
			IProjectApplication none = (IProjectApplication)ServerApplication.NewComponent(typeof(IProjectApplication), User.SignIn("admin"));
			// With no type set, AddApplication fails, and its description gives the reason.
			Result refused = none.AddApplication();
			Assert.True(refused.HasFailed);
			Assert.Equal("The application has no application type.", refused.Description);
		}

		// A plumbing application at 9 Elm Street, saved by the component; its number.
		private string SavePlumbing()
		{
			User admin = User.SignIn("admin");
			IProjectApplication app = (IProjectApplication)ServerApplication.NewComponent(typeof(IProjectApplication), admin);
			app.ApplicationType.ApplicationType = "PLUMBING";
			// Only the type code is set; LoadByID must succeed for the type to be usable by the
			// save.
			Assert.True(app.ApplicationType.LoadByID().IsSuccess);
			// The address is looked up by its full text, since its key depends on the seeded data.
			app.Address.AddressKey = Convert.ToInt32(Scalar("SELECT addresskey FROM address WHERE fulladdress = '9 Elm Street, Riverton 40103'"));
			Result result = app.AddApplication();
			Assert.True(result.IsSuccess, result.Description);
			// After the save, the component holds the new key and number.
			Assert.True(app.ProjectApplicationKey > 1);
			return app.ApplicationNumber;
		}

		[Fact]
		public void OwnerOfThePrimarySitesPropertyBecomesThePrimaryApplicant()
		{
			Browser b = StartWithType("BUILDING");
			// 120 Maple Avenue lies on parcel 01-0120-000 of property PR-1001, owned by Jane Morrow.
			PickAddress(b, "Maple");
			// The parcel shows on the page once the address is picked.
			Assert.Contains("01-0120-000", b.Html);
			b.Post(Event(b, "tpgApplApplicants|Rule_swpApplicants"));
			// Without any post on the Applicants tab, the owner is already the single applicant,
			// primary, with type and capacity Owner.
			Assert.Equal("True|Morrow|Jane|Owner|OWNER", b.Rows().Single());
			// The primary contact list has the owner selected.
			Assert.Equal(ContactKey("Morrow"), b.Fields()[Name(b, "uccApplicantSwap_uc$ddbContact")]);
		}
	}
}
