/*
 * Drives the plan copy pages of the application viewer through the Browser helper and checks the
 * database after each step. Each test makes its own application by number and often seeds copies
 * with NewCopy. It then opens the viewer's reviews tab and posts control events with form fields.
 * Copies and Log flatten the saved copies and their log into one string each, so a whole state is
 * compared in one assertion. Steps depend on order: each post acts on the page the previous one
 * left, and grid picks go by row index on that page.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Npgsql;
using Xunit;

namespace Welririx.Tests
{
	// Job 24: the plan copies of an application opened in the viewer (add through the status
	// dialog, applicant check-out and check-in, outsource check-out and check-in, change of copy
	// information and status, log, delete), with the rules they rest on.
	[Collection("site")]
	public class ProjPlanCopyTests : SiteTests
	{
		/// <summary>
		/// The shared site goes to SiteTests. Tests in the "site" collection do not run in
		/// parallel, so the rows one test adds are not changed by another while it runs.
		/// </summary>
		public ProjPlanCopyTests(TestSite site) : base(site)
		{
		}

		// A checked-in FULL copy of the application with that number and ID, at the counter.
		private void NewCopy(int application, int number, string copyId)
		{
			// The CTE inserts the common copy and returns its key. The outer INSERT pairs that key
			// with the applicationkey looked up from the projectapplicationkey in @p0. Type and
			// location keys come from their codes, so if FULL or COUNTER is missing no row is
			// inserted. Status 2 is the value the tests below read back after a check-in.
			Scalar("WITH c AS (INSERT INTO commonplancopy (copynumber, copyid, version, plancopytypekey, copystatus, currentlocationkey) " +
				"SELECT @p1, @p2, '1', t.plancopytypekey, 2, l.planlocationkey FROM plancopytype t, planlocation l WHERE t.code = 'FULL' AND l.code = 'COUNTER' " +
				"RETURNING commonplancopykey) INSERT INTO plancopy (applicationkey, commonplancopykey) " +
				"SELECT p.applicationkey, c.commonplancopykey FROM projectapplication p, c WHERE p.projectapplicationkey = @p0", application, number, copyId);
		}

		// The copies of an application, "number:ID:version:type:status:location" each, in key order.
		private string Copies(int application)
		{
			// Copy and common rows are inner-joined, while type and location are left joins
			// coalesced to ''. A copy with no location therefore ends in a bare colon, as in
			// "2:B:1:FULL:2:". string_agg over no rows is NULL, and the outer coalesce turns an
			// application without copies into "".
			return (string)Scalar("SELECT coalesce(string_agg(c.copynumber || ':' || c.copyid || ':' || coalesce(c.version, '') || ':' || coalesce(t.code, '') || ':' || " +
				"c.copystatus || ':' || coalesce(l.code, ''), ' ' ORDER BY p.plancopykey), '') FROM plancopy p JOIN commonplancopy c USING (commonplancopykey) " +
				"JOIN projectapplication a ON a.applicationkey = p.applicationkey LEFT JOIN plancopytype t USING (plancopytypekey) " +
				"LEFT JOIN planlocation l ON l.planlocationkey = c.currentlocationkey WHERE a.projectapplicationkey = @p0", application);
		}

		// The log of an application's copies, "number:action:comments" each, in order.
		private string Log(int application)
		{
			// Entries are ordered by log key, so they read in the order they were written. A
			// missing comment leaves a trailing colon, as in "1:Added:". An empty log gives "".
			return (string)Scalar("SELECT coalesce(string_agg(c.copynumber || ':' || g.action || ':' || coalesce(g.comments, ''), ' | ' ORDER BY g.plancopylogkey), '') " +
				"FROM plancopylog g JOIN plancopy p USING (plancopykey) JOIN commonplancopy c USING (commonplancopykey) " +
				"JOIN projectapplication a ON a.applicationkey = p.applicationkey WHERE a.projectapplicationkey = @p0", application);
		}

		/// <summary>
		/// Formatted with the invariant culture so the separators stay slashes on any machine. The
		/// status date boxes take this text, and the log row check compares against it.
		/// </summary>
		private static string Today
		{
			get { return DateTime.Today.ToString("MM/dd/yyyy", System.Globalization.CultureInfo.InvariantCulture); }
		}

		[Fact]
		public void PlanCopiesGoTheirRoundsFromTheViewer()
		{
			int app = NewApplication("TST-PC-0001");
			Browser b = OpenViewer("TST-PC-0001", "Rule_swpReviews");

			b.Post(Event(b, "|OnCopyStatus"));
			Assert.EndsWith("/ProjPlanCopyStatus.aspx", b.Url.AbsolutePath);
			// Opens the add form of the status dialog.
			b.Post("gPlanCopy|OnAddPlanCopy");
			// Two copies asked for under one ID are numbered 1 and 2, both checked in at COUNTER.
			// The type typed as "full" is saved as FULL.
			b.Post("button1|OnSavePlanCopy", "ebCopyId", "A", "ebVersion", "1", "ebType", "full", "ebLocation", "COUNTER", "ebNumCopies", "2");
			Assert.EndsWith("/ProjPlanCopyStatus.aspx", b.Url.AbsolutePath);
			Assert.Equal("1:A:1:FULL:2:COUNTER 2:A:1:FULL:2:COUNTER", Copies(app));
			Assert.Equal(2, b.Rows().Count);
			b.Post("button1|OnClosePlanCopy");

			b.Post(Event(b, "|OnApplicantCheckOut"));
			// Row 0 is copy 1. Once checked out to the applicant it reads status 4 at APPLICANT,
			// and the comment goes to its log row.
			b.Post("button1|OnSavePlanCopy", "gPlanCopy$sel", "0", "ebLocation", "APPLICANT", "ebStatusDate", Today, "htmlComments", "Corrections");
			// The outsource check-in lists the copies checked out to outsource alone.
			b.Post(Event(b, "|OnOutsourceCheckOut"));
			b.Post("button1|OnSavePlanCopy", "gPlanCopy$sel", "0", "ebLocation", "OUTSOURCE", "ebStatusDate", Today);
			b.Post(Event(b, "|OnOutsourceCheckIn"));
			// Only copy 2 is out to outsource, so it is the single row, and index 0 in this grid
			// now means copy 2.
			Assert.StartsWith("2|A|1|FULL|Checked out to an outside agency|", Assert.Single(b.Rows()));
			b.Post("button1|OnSavePlanCopy", "gPlanCopy$sel", "0", "ebLocation", "COUNTER", "ebStatusDate", Today, "htmlComments", "Reviewed");
			Assert.Equal("1:A:1:FULL:4:APPLICANT 2:A:1:FULL:2:COUNTER", Copies(app));
			b.Post(Event(b, "|OnApplicantCheckIn"));
			Assert.Single(b.Rows());
			// The applicant check-in grid lists only copy 1; checked in to RACK, it returns to
			// status 2.
			b.Post("button1|OnSavePlanCopy", "gPlanCopy$sel", "0", "ebLocation", "RACK", "ebStatusDate", Today);
			b.Post(Event(b, "|OnOutsourceCheckOut"));
			// Both copies are listed again for outsource check-out, and index 1 picks copy 2,
			// which then reads status 5 at OUTSOURCE.
			b.Post("button1|OnSavePlanCopy", "gPlanCopy$sel", "1", "ebLocation", "OUTSOURCE", "ebStatusDate", Today);
			Assert.Equal("1:A:1:FULL:2:RACK 2:A:1:FULL:5:OUTSOURCE", Copies(app));

			b.Post(Event(b, "|OnCopyInfo"));
			Assert.Contains(b.Rows(), r => r.StartsWith("2|A|1|FULL|") && r.EndsWith("|Checked out to an outside agency"));
			// The cb boxes mark which fields change. Copy 1 gets version 2 and status 3, which is
			// shown as checked out to a reviewer, and it stays at RACK.
			b.Post("button1|OnSavePlanCopy", "gPlanCopy$sel", "0", "cbVersion", "True", "ebVersion", "2", "cbStatus", "True", "ddbCopyStatus", "ReviewerCheckedOut");
			b.Post("button3|OnClosePlanCopy");
			Assert.Equal("1:A:2:FULL:3:RACK 2:A:1:FULL:5:OUTSOURCE", Copies(app));
			// Each add, check-out, check-in and information change writes one row per copy it
			// touches, in the order done. Typed comments ride along; the others are empty.
			Assert.Equal("1:Added: | 2:Added: | 1:Checked out to the applicant:Corrections | 2:Checked out to an outside agency: | 2:Checked in:Reviewed | 1:Checked in: | 2:Checked out to an outside agency: | 1:Copy information changed:", Log(app));
			string rows = String.Join(" ", b.Rows());
			Assert.Contains("1|A|2|FULL|Checked out to a reviewer", rows);
			Assert.Contains("2|A|1|FULL|Checked out to an outside agency", rows);
		}

		[Fact]
		public void CopyLikeAnExistingOneIsAddedOnlyWhenConfirmed()
		{
			int app = NewApplication("TST-PC-0002");
			NewCopy(app, 1, "B");
			Browser b = OpenViewer("TST-PC-0002", "Rule_swpReviews");
			b.Post(Event(b, "|OnCopyStatus"));
			b.Post("gPlanCopy|OnAddPlanCopy");
			// ID B with the same version and type as the seeded copy raises the question; answered
			// No, the one copy stays.
			b.Post("button1|OnSavePlanCopy", "ebCopyId", "B", "ebVersion", "1", "ebType", "FULL", "ebNumCopies", "1");
			Assert.Contains("Existing Plan Copy already exists", b.Messages().Single());
			b.Post("wMessageBox_No|OnMessageBoxAnswer");
			Assert.Equal("1:B:1:FULL:2:COUNTER", Copies(app));
			// Saved again and answered Yes, the second copy gets number 2. No ebLocation is
			// posted, so it has no location, hence the empty last part.
			b.Post("button1|OnSavePlanCopy", "ebNumCopies", "1");
			b.Post("wMessageBox_Yes|OnMessageBoxAnswer");
			Assert.EndsWith("/ProjPlanCopyStatus.aspx", b.Url.AbsolutePath);
			Assert.Equal("1:B:1:FULL:2:COUNTER 2:B:1:FULL:2:", Copies(app));
		}

		[Fact]
		public void CopyIsNotAddedWithoutItsIdOrWithAnUnknownPlace()
		{
			int app = NewApplication("TST-PC-0003");
			Browser b = OpenViewer("TST-PC-0003", "Rule_swpReviews");
			b.Post(Event(b, "|OnCopyStatus"));
			b.Post("gPlanCopy|OnAddPlanCopy");
			// Each refused save leaves the application without copies, as checked at the end.
			b.Post("button1|OnSavePlanCopy", "ebCopyId", "", "ebNumCopies", "1");
			Assert.Contains("Copy ID is required.", b.Messages());
			b.Post("button1|OnSavePlanCopy", "ebCopyId", "C", "ebLocation", "NOWHERE", "ebNumCopies", "1");
			Assert.Contains("There is no plan copy location NOWHERE.", b.Messages());
			Assert.Equal("", Copies(app));
		}

		[Fact]
		public void CheckOutNeedsAValidStatusDateAndAKnownPlace()
		{
			int app = NewApplication("TST-PC-0004");
			NewCopy(app, 1, "D");
			Browser b = OpenViewer("TST-PC-0004", "Rule_swpReviews");
			b.Post(Event(b, "|OnApplicantCheckOut"));
			// Three refusals in turn: empty date, unparsable date, unknown location. The copy
			// stays at COUNTER, and no log row is written.
			b.Post("button1|OnSavePlanCopy", "gPlanCopy$sel", "0", "ebStatusDate", "");
			Assert.Contains("Status date is required.", b.Messages());
			b.Post("button1|OnSavePlanCopy", "gPlanCopy$sel", "0", "ebLocation", "APPLICANT", "ebStatusDate", "someday");
			Assert.Contains("Status date is not a valid date.", b.Messages());
			b.Post("button1|OnSavePlanCopy", "gPlanCopy$sel", "0", "ebLocation", "NOWHERE", "ebStatusDate", Today);
			Assert.Contains("There is no plan copy location NOWHERE.", b.Messages());
			Assert.Equal("1:D:1:FULL:2:COUNTER", Copies(app));
			Assert.Equal("", Log(app));
			Assert.Contains("1|D|1|FULL|Checked in|COUNTER", String.Join(" ", b.Rows()));
		}

		[Fact]
		public void SinglePlanPlaceTakesOneCopy()
		{
			int app = NewApplication("TST-PC-0005");
			NewCopy(app, 1, "E");
			// Two copies share number 1 and differ only by ID.
			NewCopy(app, 1, "E2");
			Browser b = OpenViewer("TST-PC-0005", "Rule_swpReviews");
			b.Post(Event(b, "|OnCopyInfo"));
			// With both ticked, VAULT is refused as in use, so it holds one copy at most.
			b.Post("button1|OnSavePlanCopy", "gPlanCopy$sel", "0", "gPlanCopy$sel", "1", "cbLocation", "True", "ebLocation", "VAULT");
			Assert.Contains("Location is in use", b.Messages());
			// With one copy ticked the place fits, so the invalid date is the only message.
			b.Post("button1|OnSavePlanCopy", "gPlanCopy$sel", "0", "cbLocation", "True", "ebLocation", "VAULT", "ebLocationDate", "2026-13-45");
			Assert.Equal(new[] { "Location Date is not a valid date." }, b.Messages());
			b.Post("button1|OnSavePlanCopy", "gPlanCopy$sel", "0", "cbLocation", "True", "ebLocation", "VAULT", "ebLocationDate", Today);
			// Two copies of one number are told apart: the one saved alone stays ticked.
			Assert.Single(Regex.Matches(b.Html, "name=\"gPlanCopy\\$sel\" value=\"\\d+\" checked"));
			// The copy opened alone is changed, not the one ticked before.
			b.Post("gPlanCopy|OnSelectGrid|1");
			// Opening row 1 shows copy number 1 as well, since both copies share it.
			Assert.Equal("1", Field(b, "ebCopyNo"));
			// Saved without ticks, this acts on the opened copy E2. VAULT now holds copy E, so it
			// is refused.
			b.Post("button1|OnSavePlanCopy", "cbLocation", "True", "ebLocation", "VAULT");
			Assert.Contains("Location is in use", b.Messages());
			Assert.Equal("1:E:1:FULL:2:VAULT 1:E2:1:FULL:2:COUNTER", Copies(app));
		}

		[Fact]
		public void StatusDialogShowsTheLogAndDeletesACopyWithIt()
		{
			int app = NewApplication("TST-PC-0006");
			NewCopy(app, 1, "F");
			NewCopy(app, 2, "F");
			Browser b = OpenViewer("TST-PC-0006", "Rule_swpReviews");
			b.Post(Event(b, "|OnApplicantCheckOut"));
			// Row 1 is copy 2.
			b.Post("button1|OnSavePlanCopy", "gPlanCopy$sel", "1", "ebLocation", "APPLICANT", "ebStatusDate", Today, "htmlComments", "Picked up");
			b.Post(Event(b, "|OnCopyStatus"));
			// Opens the log of row 1, copy 2. Its row holds the action twice, then the date,
			// location, comments and signed-in user.
			b.Post("gPlanCopy|OnLogHistory|1");
			Assert.EndsWith("/ProjPlanCopyLog.aspx", b.Url.AbsolutePath);
			Assert.Contains("Checked out to the applicant|Checked out to the applicant|" + Today + "|APPLICANT|Picked up|admin", String.Join(" ", b.Rows()));
			b.Post("btClose|OnClosePlanCopyLog");
			b.Post("gPlanCopy|OnDeletePlanCopy", "gPlanCopy$sel", "1");
			Assert.Equal("1:F:1:FULL:2:COUNTER", Copies(app));
			// The count covers the whole log table: any log row whose copy is gone would show
			// here, so deleting copy 2 took its log rows with it.
			Assert.Equal(0L, (long)Scalar("SELECT count(*) FROM plancopylog g WHERE NOT EXISTS (SELECT 1 FROM plancopy p WHERE p.plancopykey = g.plancopykey)"));
			Assert.Single(b.Rows());
		}
	}
}
