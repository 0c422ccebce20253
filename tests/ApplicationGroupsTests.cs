/*
 * Drives the site through Browser the way a user would, for application groups of the Project
 * family. Each test seeds its own rows straight into the database with Scalar, walks the applet
 * pages by posting control events, and then checks both the page it lands on (URL, grid rows,
 * messages, field values) and what was stored. The private helpers insert an application or a
 * group and read back a status, a group's link count or a child's parent count by application
 * number or group name. Every seeded number carries its own TST- prefix, and the searches use that
 * prefix, so each test's results hold only the rows it made.
 */
using System;
using System.Linq;
using Npgsql;
using Welririx.Core.Data;
using Xunit;

namespace Welririx.Tests
{
	// Jobs 6, 9, 10, 22 and 25: the applications popup, the bulk state change, the group add
	// from the main page, the parent of a group of applications and the removal from a group;
	// then the rules they rest on.
	[Collection("site")]
	public class ApplicationGroupsTests : SiteTests
	{
		/// <summary>
		/// Start URLs open an applet directly by its full type name through the start query value;
		/// the main page is expected to link to the bulk add one.
		/// </summary>
		private const string BulkAdd = "Default.aspx?start=Welririx.CDR.Project.ProjBulkAddApplet";
		private const string BulkStateChange = "Default.aspx?start=Welririx.CDR.Project.ProjBulkStateChangeSearchApplet";

		public ApplicationGroupsTests(TestSite site) : base(site)
		{
		}

		// A new OPEN building application of that number and project name (no expiry); its key.
		private int NewApplication(string number, string phase = "")
		{
			// Both inserts run in one statement: the WITH part inserts the application row and
			// returns its key, and the SELECT takes the BUILDING type key and the OPEN status key
			// by their codes, so the new row carries those keys; the phase goes to
			// projectphasename and is empty unless given.
			return (int)Scalar(
				"WITH a AS (INSERT INTO application (cdrproductfamily) VALUES (2) RETURNING applicationkey) " +
				"INSERT INTO projectapplication (applicationnumber, projectphasename, applicationkey, applicationtypekey, projectapplicationstatuskey) " +
				"SELECT @p0, @p1, a.applicationkey, t.applicationtypekey, s.projectstatuscodekey FROM a, applicationtype t, projectstatuscode s " +
				"WHERE t.applicationtype = 'BUILDING' AND s.code = 'OPEN' RETURNING projectapplicationkey", number, phase);
		}

		// A new application group of the Project family; its key.
		private int NewGroup(string name)
		{
			// Family 2 is the same value NewApplication gives its application row, so the seeded
			// groups and applications share a family.
			return (int)Scalar("INSERT INTO applicationgroup (applicationgroupname, cdrproductfamily) VALUES (@p0, 2) RETURNING applicationgroupkey", name);
		}

		private string Status(string number)
		{
			// The status key is joined to its code, so tests compare codes such as OPEN or VOID
			// rather than keys.
			return (string)Scalar("SELECT s.code FROM projectapplication p JOIN projectstatuscode s ON s.projectstatuscodekey = p.projectapplicationstatuskey WHERE p.applicationnumber = @p0", number);
		}

		private long GroupLinks(string group)
		{
			// PostgreSQL returns count(*) as bigint, so the result is cast to long; the same holds
			// for Parents.
			return (long)Scalar("SELECT count(*) FROM applicationgrouplink l JOIN applicationgroup g USING (applicationgroupkey) WHERE g.applicationgroupname = @p0", group);
		}

		private long Parents(string child)
		{
			// Counts the rows where the application of that number is the child, which is the
			// number of parents it has.
			return (long)Scalar("SELECT count(*) FROM parentchildrelationship r JOIN projectapplication c ON c.projectapplicationkey = r.childapplicationkey WHERE c.applicationnumber = @p0", child);
		}

		[Fact]
		public void ApplicationsPopupFillsTheViewersApplicationNumber()
		{
			// The seeded number shares the TST-POP prefix the popup is searched by, so this
			// application is the single row expected.
			NewApplication("TST-POP-0001");
			Browser b = new Browser();
			b.Get(Viewer);
			// Opened with a number typed, it lists the applications of that number.
			b.Post("EBApplicationNumber|OnApplicationNoPopup", "EBApplicationNumber", "TST-POP*");
			// The popup opens already filtered by the starred prefix typed in the box; Rows joins
			// each row's cells with "|", so StartsWith checks the first cell, the number.
			Assert.Contains("Lookup Applications", b.Html);
			Assert.StartsWith("TST-POP-0001|", b.Rows().Single());
			// A street search replaces the list; the expected number is not seeded here, so it
			// comes from the site's own data.
			b.Post("PopupProjApplications_button1|PerformSearch", "ebStName", "Oak");
			Assert.StartsWith("BLD-2026-0002|", b.Rows().Single());
			// Post sends the form's current values along with the ones given, so the street box
			// must be cleared in this same post or the earlier street filter would still apply.
			b.Post("PopupProjApplications_button1|PerformSearch", "ebStName", "", "ebApNumber", "TST-POP");
			Assert.StartsWith("TST-POP-0001|", b.Rows().Single());
			// OnSelect|0 picks the first row of the popup grid; the popup closes back to the
			// viewer search page with the number copied into its box.
			b.Post("PopupProjApplications_gdSearch|OnSelect|0");
			Assert.EndsWith("/ProjectInformationViewerSearch.aspx", b.Url.AbsolutePath);
			Assert.Equal("TST-POP-0001", b.Fields()["EBApplicationNumber"]);
		}

		[Fact]
		public void BulkAddFromTheMainPageMakesApplicationsOfTheGroup()
		{
			// The phase name is what the copies are checked against later, to show they took the
			// source's project name.
			NewApplication("TST-BULK-0001", "Bulk source");
			NewGroup("TST GROUP BULK");
			Browser b = new Browser();
			b.Get("");
			// The start URL must appear in the main page's HTML, which shows the job can be
			// reached from there.
			Assert.Contains(BulkAdd, b.Html);
			b.Get(BulkAdd);
			// Started on its own, the group add first asks for the application the new ones copy.
			b.Post("PopupProjApplications_button1|PerformSearch", "ebApNumber", "TST-BULK-0001");
			// Picking the source closes the popup and lands on the bulk add page, which shows the
			// source's number.
			b.Post("PopupProjApplications_gdSearch|OnSelect|0");
			Assert.EndsWith("/ProjBulkAdd.aspx", b.Url.AbsolutePath);
			Assert.Contains("TST-BULK-0001", b.Html);
			// The boxes are ticked in two separate posts, each raising its own OnSelectCheckBox
			// event as a click would.
			b.Post("cbCreateAsGroup|OnSelectCheckBox", "cbCreateAsGroup", "True");
			b.Post("cbApData|OnSelectCheckBox", "cbApData", "True");
			// The group popup lists exactly one name; picking row 0 of its grid copies that name
			// into the group box.
			b.Post("ebApGroupName|OnGroupNamePopup", "ebApGroupName", "TST GROUP BULK");
			Assert.Equal("TST GROUP BULK", b.Rows().Single());
			b.Post("_ctl0_gdSearch|OnSelect|0");
			Assert.Equal("TST GROUP BULK", b.Fields()["ebApGroupName"]);
			// Three copies are asked for; on success the page returns to Default.aspx, and the
			// count appears in the message.
			b.Post("btCreate|OnCreateApplicationGroup", "ebNumberToCreate", "3");
			Assert.EndsWith("/Default.aspx", b.Url.AbsolutePath);
			Assert.Contains("Successfully created 3 BUILDING application(s).", b.Messages());
			// The source and the three new applications (with the source's project name) are in the group.
			Assert.Equal(4, GroupLinks("TST GROUP BULK"));
			// Four rows carry the source's phase name and a link to the group: the source itself
			// plus the three copies.
			Assert.Equal(4L, Scalar("SELECT count(*) FROM projectapplication p JOIN applicationgrouplink l ON l.applicationkey = p.applicationkey " +
				"JOIN applicationgroup g USING (applicationgroupkey) WHERE g.applicationgroupname = 'TST GROUP BULK' AND p.projectphasename = 'Bulk source'"));
			b.Get(Search);
			// The group search lists the same four applications; only the three copies have BLD-
			// numbers, because the source's number starts with TST-BULK.
			b.Post("_ctl0_Button1|PerformSearch", "ebGroupName", "TST GROUP BULK");
			Assert.Equal(4, b.Rows().Count);
			Assert.Equal(3, b.Rows().Count(r => r.StartsWith("BLD-")));
			// The dates the copies do not take are no dates, not 01/01/0001.
			Assert.DoesNotContain(b.Rows(), r => r.Contains("01/01/0001"));
		}

		[Fact]
		public void BulkStateChangeChangesTheTwoSelectedApplicationsAlone()
		{
			foreach (string n in new[] { "TST-BSC-0001", "TST-BSC-0002", "TST-BSC-0003" }) NewApplication(n);
			// The third application becomes a plumbing application so that it falls under the
			// type-specific status rules used below.
			Scalar("UPDATE projectapplication SET applicationtypekey = (SELECT applicationtypekey FROM applicationtype WHERE applicationtype = 'PLUMBING') WHERE applicationnumber = 'TST-BSC-0003'");
			Browser b = new Browser();
			b.Get(BulkStateChange);
			// The From and To range includes both ends: all three seeded numbers come back, in
			// number order.
			b.Post("_ctl0_button1|PerformSearch", "srAPNo_From", "TST-BSC-0001", "srAPNo_To", "TST-BSC-0003");
			Assert.Equal(new[] { "TST-BSC-0001", "TST-BSC-0002", "TST-BSC-0003" }, b.Rows().Select(r => r.Split('|')[0]).ToArray());
			// With nothing selected the applet's own message stops it.
			b.Post("_ctl0_mcChangeAPState|OnChangeAPState");
			Assert.Contains("Select a row from the grid.", b.Messages());
			// The grid's selection name is given twice, for rows 0 and 2; Post adds the second
			// value instead of replacing the first, so the first and third rows are selected and
			// the middle one is not.
			b.Post("_ctl0_mcChangeAPState|OnChangeAPState", "_ctl0$gdSearch$sel", "0", "_ctl0$gdSearch$sel", "2");
			Assert.EndsWith("/ProjBulkChangeState.aspx", b.Url.AbsolutePath);
			Assert.Contains("Applications: TST-BSC-0001, TST-BSC-0003", b.Html);
			// A plumbing application cannot be APPROVED (statuscodelink): none of the two changes.
			b.Post("button1|OnChangeStateSave", "ddbApplicationState", "APPROVED");
			// One failing application refuses the whole save: the first application would pass on
			// its own, yet it stays OPEN.
			Assert.Contains("Invalid Status Code for TST-BSC-0003.", b.Messages());
			Assert.Equal("OPEN", Status("TST-BSC-0001"));
			// A link with no type allows a status to no type: only the links of the types do.
			Scalar("DELETE FROM statuscodelink WHERE applicationtypekeykey IS NOT NULL AND statuscodekey = (SELECT projectstatuscodekey FROM projectstatuscode WHERE code = 'VOID')");
			// After the delete, the only VOID links left are the ones with no type, and they let
			// neither application through.
			b.Post("button1|OnChangeStateSave", "ddbApplicationState", "VOID", "ebStateReason", "Withdrawn");
			Assert.Contains("Invalid Status Code for TST-BSC-0001, TST-BSC-0003.", b.Messages());
			// A VOID link is added for every application type (VOID crossed with all types), so
			// the next save passes for both applications.
			Scalar("INSERT INTO statuscodelink (statuscodekey, applicationtypekeykey) SELECT s.projectstatuscodekey, t.applicationtypekey FROM projectstatuscode s, applicationtype t WHERE s.code = 'VOID'");
			b.Post("button1|OnChangeStateSave", "ddbApplicationState", "VOID", "ebStateReason", "Withdrawn");
			// A successful save ends on Applet.aspx and counts two changes; the unselected middle
			// application stays OPEN.
			Assert.EndsWith("/Applet.aspx", b.Url.AbsolutePath);
			Assert.Contains("The state of 2 application(s) was changed to VOID.", b.Messages());
			Assert.Equal("VOID", Status("TST-BSC-0001"));
			Assert.Equal("OPEN", Status("TST-BSC-0002"));
			Assert.Equal("VOID", Status("TST-BSC-0003"));
			// The log holds two rows, not four: the refused VOID save, which carried the same
			// reason, wrote no entries.
			Assert.Equal(2L, Scalar("SELECT count(*) FROM statuslog l JOIN projectapplication p USING (projectapplicationkey) WHERE p.applicationnumber LIKE 'TST-BSC-%' AND l.comments = 'Withdrawn'"));
		}

		[Fact]
		public void SetParentPutsEachSelectedApplicationUnderTheParent()
		{
			foreach (string n in new[] { "TST-PAR-0001", "TST-PAR-0002", "TST-PAR-0003" }) NewApplication(n);
			// TST-PAR-0002 has another parent already.
			Scalar("INSERT INTO parentchildrelationship (parentapplicationkey, childapplicationkey) SELECT p.projectapplicationkey, c.projectapplicationkey " +
				"FROM projectapplication p, projectapplication c WHERE p.applicationnumber = 'PLM-2026-0001' AND c.applicationnumber = 'TST-PAR-0002'");
			Browser b = new Browser();
			b.Get(Search);
			// The search lists the three TST-PAR applications in number order; selection rows 1
			// and 2 are the second and third, which become the children, and the first is then
			// chosen as their parent.
			b.Post("_ctl0_Button1|PerformSearch", "ebApNumber", "TST-PAR");
			b.Post("_ctl0_mcSetParent|OnSetParent", "_ctl0$gdSearch$sel", "1", "_ctl0$gdSearch$sel", "2");
			Assert.EndsWith("/ProjGroupParentRelationship.aspx", b.Url.AbsolutePath);
			// ebAppNo's popup event is the one that leaves expired applications out, as the expiry
			// test below checks.
			b.Post("ebAppNo|ProjApplicationsPopupWithoutExpired");
			b.Post("PopupProjApplications_button1|PerformSearch", "ebApNumber", "TST-PAR-0001");
			b.Post("PopupProjApplications_gdSearch|OnSelect|0");
			Assert.Equal("TST-PAR-0001", b.Fields()["ebAppNo"]);
			b.Post("button1|OnParentChildSave", "HTMLComments1", "Phase one");
			Assert.EndsWith("/Applet.aspx", b.Url.AbsolutePath);
			// Both children now have the new parent; the query names the new parent, so the second
			// child's earlier link to another parent is not counted.
			Assert.Equal(2L, Scalar("SELECT count(*) FROM parentchildrelationship r JOIN projectapplication p ON p.projectapplicationkey = r.parentapplicationkey " +
				"JOIN projectapplication c ON c.projectapplicationkey = r.childapplicationkey WHERE p.applicationnumber = 'TST-PAR-0001' AND c.applicationnumber IN ('TST-PAR-0002', 'TST-PAR-0003')"));
			// The chosen parent gained no parent of its own.
			Assert.Equal(0, Parents("TST-PAR-0001"));

			// The same parent again: its comment is added to the link's.
			b.Get(Search);
			b.Post("_ctl0_Button1|PerformSearch", "ebApNumber", "TST-PAR");
			b.Post("_ctl0_mcSetParent|OnSetParent", "_ctl0$gdSearch$sel", "1");
			// This time ebAppNo is typed straight into the post instead of being filled from the
			// popup.
			b.Post("button1|OnParentChildSave", "ebAppNo", "TST-PAR-0001", "HTMLComments1", "Phase two");
			// The stored comment keeps the earlier text first, with <BR><BR> between the two.
			Assert.Equal("Phase one<BR><BR>Phase two", Scalar("SELECT r.comments FROM parentchildrelationship r JOIN projectapplication c ON c.projectapplicationkey = r.childapplicationkey " +
				"JOIN projectapplication p ON p.projectapplicationkey = r.parentapplicationkey WHERE c.applicationnumber = 'TST-PAR-0002' AND p.applicationnumber = 'TST-PAR-0001'"));
		}

		[Fact]
		public void RemoveFromGroupTakesTheApplicationOutOfTheGroup()
		{
			NewApplication("TST-RMV-0001");
			int group = NewGroup("TST GROUP REMOVE");
			// The group link is keyed on the application's applicationkey, not on its
			// projectapplicationkey.
			Scalar("INSERT INTO applicationgrouplink (applicationkey, applicationgroupkey) SELECT applicationkey, @p0 FROM projectapplication WHERE applicationnumber = 'TST-RMV-0001'", group);
			Browser b = new Browser();
			b.Get(Search);
			b.Post("_ctl0_Button1|PerformSearch", "ebApNumber", "TST-RMV-0001");
			b.Post("_ctl0_mcRemoveFromGroup|OnRemoveFromGroup", "_ctl0$gdSearch$sel", "0");
			Assert.EndsWith("/ProjRemoveFromGroup.aspx", b.Url.AbsolutePath);
			// The removal page lists the groups of the selected application, here just the one.
			Assert.Equal("TST GROUP REMOVE", b.Rows().Single());
			b.Post("btRemove|OnRemoveFromApplicationGroup", "gApplicationGroups$sel", "0");
			Assert.EndsWith("/Applet.aspx", b.Url.AbsolutePath);
			Assert.Equal(0, GroupLinks("TST GROUP REMOVE"));
		}

		[Fact]
		public void ParentIsRefusedForItselfAndNothingOfTheGroupIsLinked()
		{
			// The child comes first: its link is made, then the parent's own row fails and the
			// whole group is rolled back.
			NewApplication("TST-SELF-0001");
			NewApplication("TST-SELF-0002");
			Browser b = new Browser();
			b.Get(Search);
			b.Post("_ctl0_Button1|PerformSearch", "ebApNumber", "TST-SELF");
			b.Post("_ctl0_mcSetParent|OnSetParent", "_ctl0$gdSearch$sel", "0", "_ctl0$gdSearch$sel", "1");
			// The failed save stays on the relationship page, and the message names the number
			// that was refused.
			b.Post("button1|OnParentChildSave", "ebAppNo", "TST-SELF-0002");
			Assert.EndsWith("/ProjGroupParentRelationship.aspx", b.Url.AbsolutePath);
			Assert.Contains("Cannot set the parent relationship with itself. (Application #TST-SELF-0002)", b.Messages());
			// Zero parents for the first application shows that the link made before the failure
			// did not survive.
			Assert.Equal(0, Parents("TST-SELF-0001"));
			// An unknown number is refused with a message of its own.
			b.Post("button1|OnParentChildSave", "ebAppNo", "NO-SUCH-APP");
			Assert.Contains("Application does not exist.", b.Messages());
		}

		[Fact]
		public void PopupWithoutExpiredLeavesExpiredApplicationsOut()
		{
			NewApplication("TST-EXP-0001");
			NewApplication("TST-EXP-0002");
			// The expiry is set one day before the database's now(), so the second application is
			// expired when the popup runs.
			Scalar("UPDATE projectapplication SET expiredatetime = now() - interval '1 day' WHERE applicationnumber = 'TST-EXP-0002'");
			Browser b = new Browser();
			b.Get(Search);
			b.Post("_ctl0_Button1|PerformSearch", "ebApNumber", "TST-EXP-0001");
			b.Post("_ctl0_mcSetParent|OnSetParent", "_ctl0$gdSearch$sel", "0");
			b.Post("ebAppNo|ProjApplicationsPopupWithoutExpired");
			b.Post("PopupProjApplications_button1|PerformSearch", "ebApNumber", "TST-EXP");
			// Of the two TST-EXP applications, only the unexpired one is listed.
			Assert.StartsWith("TST-EXP-0001|", b.Rows().Single());
		}

		[Fact]
		public void GroupPopupListsTheGroupsOfTheFamilyAlone()
		{
			Browser b = new Browser();
			b.Get(Search);
			b.Post("_ctl0_Button1|PerformSearch", "ebApNumber", "BLD-2026-0001");
			// Adding to a group opens the group list at once; one named group from the site's data
			// must be listed and another must not.
			b.Post("_ctl0_mcAddToGroup|OnAddToGroup", "_ctl0$gdSearch$sel", "0");
			Assert.Contains("RIVERSIDE ESTATES", b.Rows());
			Assert.DoesNotContain(b.Rows(), r => r.StartsWith("DOWNTOWN RENOVATION"));
		}

		[Fact]
		public void BulkAddRefusesAGroupThatDoesNotExistAndMakesNothing()
		{
			NewApplication("TST-BULK-0002", "Refused source");
			Browser b = new Browser();
			b.Get(BulkAdd);
			b.Post("PopupProjApplications_button1|PerformSearch", "ebApNumber", "TST-BULK-0002");
			b.Post("PopupProjApplications_gdSearch|OnSelect|0");
			// A count of zero with no sites is refused with a message before anything is made.
			b.Post("btCreate|OnCreateApplicationGroup", "ebNumberToCreate", "0");
			Assert.Contains("Give the number of applications to create, or a site for each.", b.Messages());
			b.Post("cbCreateAsGroup|OnSelectCheckBox", "cbCreateAsGroup", "True");
			b.Post("cbApData|OnSelectCheckBox", "cbApData", "True");
			// A group name that matches no group keeps the user on the bulk add page with an
			// error.
			b.Post("btCreate|OnCreateApplicationGroup", "ebNumberToCreate", "2", "ebApGroupName", "NO SUCH GROUP");
			Assert.EndsWith("/ProjBulkAdd.aspx", b.Url.AbsolutePath);
			Assert.Contains("Invalid Application Group Name", b.Html);
			// Only the source carries that phase name, so no copy was made.
			Assert.Equal(1L, Scalar("SELECT count(*) FROM projectapplication WHERE projectphasename = 'Refused source'"));
		}

		[Fact]
		public void QueryBuilderReadsTheOlderNamesOfTheApplicationsTable()
		{
			// After one table is added, the older TABLE.COLUMN name maps to that table's t0 alias
			// and its current column name.
			SqlBuilder builder = new SqlBuilder();
			builder.AddTableToQuery("CDR.Project", "ProjectApplication");
			Assert.Equal("t0.projectapplicationkey", builder.ColumnFor("CDR.Project", "PROJAPPL.APPROJKEY"));
		}
	}
}
