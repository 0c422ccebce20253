/*
 * End-to-end tests of the project application search applet. The browser tests drive the served
 * site through a `Browser` that posts event values of the form `target|handler`, and they read
 * results back as rows, fields and messages. Every test shares one `TestSite` and its database
 * through the "site" collection, so rows a test adds stay for later tests. For that reason each
 * test creates applications under its own `TST-` numbers. The last test starts the applet
 * in-process as another user and reads the grid state it fills.
 */
using System;
using System.Collections;
using System.Linq;
using Npgsql;
using Welririx.Core;
using Welririx.Security.Authentication;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Xunit;

namespace Welririx.Tests
{
	// Jobs 1 and 2: the main page, and the search for project applications with its delete.
	[Collection("site")]
	public class SearchProjApplicationsTests : SiteTests
	{
		/// <summary>
		/// xunit gives every instance the one `TestSite` of the "site" collection, so the database
		/// is created once and outlives each test.
		/// </summary>
		public SearchProjApplicationsTests(TestSite site) : base(site)
		{
		}

		// A new OPEN building application; with a fee when asked.
		private int NewApplication(string number, bool withFee)
		{
			// The chained inserts make the application first, then the fee row only when @fee is
			// true, then the project application with the `BUILDING` type and `OPEN` status keys.
			// If either lookup row is missing, nothing is inserted and the cast of the null scalar
			// throws.
			using (NpgsqlConnection conn = m_site.Database.Open())
			using (NpgsqlCommand cmd = new NpgsqlCommand(
				"WITH a AS (INSERT INTO application (cdrproductfamily) VALUES (1) RETURNING applicationkey), " +
				"f AS (INSERT INTO fee (applicationkey, amount) SELECT applicationkey, 10 FROM a WHERE @fee) " +
				"INSERT INTO projectapplication (applicationnumber, applicationkey, applicationtypekey, projectapplicationstatuskey) " +
				"SELECT @n, a.applicationkey, t.applicationtypekey, s.projectstatuscodekey FROM a, applicationtype t, projectstatuscode s " +
				"WHERE t.applicationtype = 'BUILDING' AND s.code = 'OPEN' RETURNING projectapplicationkey", conn))
			{
				cmd.Parameters.AddWithValue("n", number);
				// A boolean parameter used directly as the WHERE condition of the fee insert: with
				// false that insert adds no row.
				cmd.Parameters.AddWithValue("fee", withFee);
				return (int)cmd.ExecuteScalar();
			}
		}

		private long Count(string number)
		{
			using (NpgsqlConnection conn = m_site.Database.Open())
			using (NpgsqlCommand cmd = new NpgsqlCommand("SELECT count(*) FROM projectapplication WHERE applicationnumber = @n", conn))
			{
				cmd.Parameters.AddWithValue("n", number);
				// `count(*)` is a bigint, which Npgsql returns as a `long`.
				return (long)cmd.ExecuteScalar();
			}
		}

		[Fact]
		public void MainPageSignsInTheStartUserAndStartsTheSearch()
		{
			Browser b = new Browser();
			Assert.Contains("Signed in: Administrator", b.Get(""));
			Assert.Contains(Search, b.Html);
			b.Get(Search);
			Assert.EndsWith("/Applet.aspx", b.Url.AbsolutePath);
			Assert.Contains("Search Project Applications", b.Html);
			// An applet name with no installed class must end in a page message rather than an
			// error.
			b.Get("Default.aspx?start=Welririx.CDR.NoSuchApplet");
			Assert.Contains("The applet Welririx.CDR.NoSuchApplet is not installed.", b.Messages());
		}

		[Fact]
		public void SearchFindsByNumberAndClearEmptiesTheForm()
		{
			Browser b = new Browser();
			b.Get(Search);
			b.Post("_ctl0_Button1|PerformSearch", "ebApNumber", "BLD-2026-0001");
			Assert.Single(b.Rows());
			Assert.StartsWith("BLD-2026-0001|", b.Rows()[0]);
			b.Post("_ctl0_Button1|PerformSearch", "ebApNumber", "NO-SUCH-NUMBER");
			Assert.Empty(b.Rows());
			b.Post("_ctl0_Button2|OnClickClear");
			// Clear resets each box to its default: empty text, and "Y" for the location type
			// drop-down.
			Assert.Equal("", b.Fields()["_ctl0$ebApNumber"]);
			Assert.Equal("Y", b.Fields()["_ctl0$ddbLocationType"]);
		}

		[Fact]
		public void DeleteAsksFirstAndRemovesTheApplication()
		{
			// The false argument picks the private two-argument overload, so no fee row is made.
			int key = NewApplication("TST-DEL-0001", false);
			// Used: it has a plan copy and comes under another application.
			Scalar("WITH c AS (INSERT INTO commonplancopy (copyid) VALUES ('TST-DEL-1') RETURNING commonplancopykey) " +
				"INSERT INTO plancopy (applicationkey, commonplancopykey) SELECT applicationkey, commonplancopykey FROM projectapplication, c WHERE projectapplicationkey = @p0", key);
			// The application becomes a child of `BLD-2026-0002`, so the delete must also deal
			// with a parent-child link.
			Scalar("INSERT INTO parentchildrelationship (parentapplicationkey, childapplicationkey) SELECT projectapplicationkey, @p0 FROM projectapplication WHERE applicationnumber = 'BLD-2026-0002'", key);
			Browser b = new Browser();
			b.Get(Search);
			b.Post("_ctl0_Button1|PerformSearch", "ebApNumber", "TST-DEL-0001");
			Assert.Single(b.Rows());
			// With no row selected the applet's own check stops it.
			b.Post("_ctl0_Button3|OnDeleteApplication");
			Assert.EndsWith("/Applet.aspx", b.Url.AbsolutePath);
			Assert.Contains("Select an entry in the grid first.", b.Messages());
			// The grid's selection field posted as "0" marks the first row, the only one the
			// search returned.
			b.Post("_ctl0_Button3|OnDeleteApplication", "_ctl0$gdSearch$sel", "0");
			Assert.EndsWith("/ProjApplicationDeleteConfirm.aspx", b.Url.AbsolutePath);
			Assert.Contains("Delete A/P # TST-DEL-0001?", b.Html);
			// The confirm page alone deletes nothing: the row is still in the table.
			Assert.Equal(1, Count("TST-DEL-0001"));
			b.Post("tbProjDeleteConfirm|OnDeleteConfirmOK");
			Assert.Contains("The application was deleted.", b.Messages());
			Assert.Empty(b.Rows());
			Assert.Equal(0, Count("TST-DEL-0001"));
			// Deleting the application also removes the common plan copy its plan copy pointed at.
			Assert.Equal(0L, Scalar("SELECT count(*) FROM commonplancopy WHERE copyid = 'TST-DEL-1'"));
		}

		[Fact]
		public void DeleteOfAnApplicationWithFeesKeepsItsFeesAndMarksItDeleted()
		{
			// `NewApplication` returns the project application key; fees and the deleted flag hang
			// on `application`, so its key is looked up here.
			int application = (int)Scalar("SELECT applicationkey FROM projectapplication WHERE projectapplicationkey = @p0", NewApplication("TST-FEE-0001", true));
			Browser b = new Browser();
			b.Get(Search);
			b.Post("_ctl0_Button1|PerformSearch", "ebApNumber", "TST-FEE-0001");
			b.Post("_ctl0_Button3|OnDeleteApplication", "_ctl0$gdSearch$sel", "0");
			// Cancel goes back to the applet page, and the application is still there to select
			// again.
			b.Post("btCancel|OnDeleteConfirmCancel");
			Assert.EndsWith("/Applet.aspx", b.Url.AbsolutePath);
			b.Post("_ctl0_Button3|OnDeleteApplication", "_ctl0$gdSearch$sel", "0");
			b.Post("btOK|OnDeleteConfirmOK");
			Assert.Equal("The application has fees: it was marked as deleted.", b.Messages().Single());
			Assert.Empty(b.Rows());
			Assert.Equal(0, Count("TST-FEE-0001"));
			// The query yields true only if the application row is flagged and its fee row still
			// exists. With no fee row it yields null, which fails the comparison.
			Assert.Equal(true, Scalar("SELECT isdeleted FROM application WHERE applicationkey = @p0 AND EXISTS (SELECT 1 FROM fee WHERE applicationkey = @p0)", application));
		}

		[Fact]
		public void LinkedLocationSearchMatchesAnAssociatedSiteToo()
		{
			Browser b = new Browser();
			b.Get(Search);
			// 01-0122-000 is the parcel of BLD-2026-0001's associated site, not its own.
			b.Post("_ctl0_Button1|PerformSearch", "ebParcel", "01-0122");
			Assert.StartsWith("BLD-2026-0001|", b.Rows().Single());
			b.Post("_ctl0_Button1|PerformSearch", "ebParcel", "01-0120", "ddbLocationType", "N");
			Assert.Empty(b.Rows());
			// A street name of the address place finds the applications at it alone.
			b.Post("_ctl0_Button1|PerformSearch", "ebParcel", "", "ddbLocationType", "Y", "ebStName", "Oak");
			Assert.StartsWith("BLD-2026-0002|", b.Rows().Single());
			// An address picked there (120 of 120 and 122 Maple Avenue) finds the applications at it.
			NewApplication("TST-ADR-0122");
			Scalar("UPDATE projectapplication SET addresskey = (SELECT addresskey FROM address WHERE fulladdress LIKE '122 Maple%') WHERE applicationnumber = 'TST-ADR-0122'");
			b.Post(Event(b, "|OnAddressSearch"), "ebStName", "Maple");
			// The grid's event target is built from the found button's value by swapping `btFind`
			// for `Grid1` and dropping the handler part. `OnAddressSelect` with 0 picks the grid's
			// first address.
			b.Post(Event(b, "|OnAddressSearch").Replace("btFind", "Grid1").Split('|')[0] + "|OnAddressSelect|0");
			b.Post("_ctl0_Button1|PerformSearch");
			// More than one row can match the picked address, so the check keeps only `BUILDING`
			// rows.
			Assert.StartsWith("BLD-2026-0001|", b.Rows().Single(r => r.Contains("|BUILDING|")));
			// The form's Clear takes the picked address away too.
			b.Post("_ctl0_Button2|OnClickClear");
			b.Post("_ctl0_Button1|PerformSearch", "ebApNumber", "TST-ADR-0122");
			// The number search finds `TST-ADR-0122` only because Clear dropped the picked
			// address, which would otherwise still narrow the search.
			Assert.StartsWith("TST-ADR-0122|", b.Rows().Single());
		}

		[Fact]
		public void PickersFillTheFormBoxTheyWereOpenedFrom()
		{
			Browser b = new Browser();
			b.Get(Search);
			b.Post("_ctl0_ebProperty|OnPropertyPopup");
			Assert.Contains("Search Properties", b.Html);
			b.Post("_ctl0_btSearch|PerformSearch", "ebPropertyID", "PR-2");
			Assert.Equal("PR-2001", b.Rows().Single());
			b.Post("_ctl0_gdSearch|OnSelect|0");
			Assert.Equal("PR-2001", b.Fields()["_ctl0$ebProperty"]);
			b.Post("_ctl0_ebWorkType|OnWorkTypePopup");
			// The row index of the first entry starting with `REPAIR` is posted as the `OnSelect`
			// argument.
			b.Post("_ctl0_gdSearch|OnSelect|" + b.Rows().FindIndex(r => r.StartsWith("REPAIR")));
			Assert.Equal("REPAIR", b.Fields()["_ctl0$ebWorkType"]);
			// Only the page's script part is checked: it must name the work type box the picker
			// was opened from.
			Assert.Contains("_ctl0_ebWorkType", b.Html.Substring(b.Html.IndexOf("<script>")));
			b.Post("_ctl0_Button1|PerformSearch");
			Assert.StartsWith("ELE-2026-0001|", b.Rows().Single());
		}

		[Fact]
		public void StatusesWithoutTheLookupRightAreLeftOut()
		{
			// The clerk holds the lookup right of status OPEN alone.
			VisualApplet applet;
			// Starts the applet directly, with an empty parameter table and the clerk's sign-in,
			// bypassing the browser and the main page.
			Result result = AppletManager.Start("Welririx.CDR.Project.SearchProjApplicationsApplet", new Hashtable(), User.SignIn("clerk"), out applet);
			Assert.True(result.IsSuccess);
			GridState gs = new GridState();
			gs.AddColumn("gcAPNo", "ProjectApplication.ApplicationNumber", null);
			gs.AddColumn("gcStatus", "ProjectApplication.ProjectApplicationStatus.Code", null);
			// The applet reads the grid's state from its context under the grid's ID.
			// `PerformSearch` then fills `gs.Rows` in place.
			applet.VContext.ControlValues["_ctl0_gdSearch"] = gs;
			applet.Invoke("PerformSearch");
			Assert.NotEmpty(gs.Rows);
			Assert.All(gs.Rows, r => Assert.Equal("OPEN", r.Cells["ProjectApplication.ProjectApplicationStatus.Code"].Value));
			// Cell 0 is the first column added, `gcAPNo`, so this compares application numbers.
			Assert.DoesNotContain(gs.Rows, r => (string)r.Cells[0].Value == "ELE-2026-0001");
		}
	}
}
