/*
 * Exercises the application viewer through Browser. The viewer is opened from the search results
 * or from its own search box, stepped through records, and its details, logs and related-records
 * tabs are driven by posted events. Each change is then checked in the database with Details and
 * Links. Events whose full client IDs are not written out are looked up on the current page with
 * Event, given the end of the event value.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Npgsql;
using Xunit;

namespace Welririx.Tests
{
	// Job 3: the application viewer, opened from the search's results and started from the main
	// page, with the rules its editors rest on.
	[Collection("site")]
	public class ProjApplicationViewerTests : SiteTests
	{
		public ProjApplicationViewerTests(TestSite site) : base(site)
		{
		}

		private long Details(string number, string type)
		{
			// Counts the detail rows of one type for an application, matching the type by its
			// description and the application by its number.
			return (long)Scalar("SELECT count(*) FROM applicationdetail d JOIN projectapplication p USING (projectapplicationkey) " +
				"JOIN applicationdetailtype t USING (applicationdetailtypekey) WHERE p.applicationnumber = @p0 AND t.description = @p1", number, type);
		}

		private long Links(int child)
		{
			// Counts parent links by the child's key rather than its number.
			return (long)Scalar("SELECT count(*) FROM parentchildrelationship WHERE childapplicationkey = @p0", child);
		}

		[Fact]
		public void ViewerShowsAnApplicationFromTheResultsAndKeepsItsDetails()
		{
			Browser b = new Browser();
			b.Get(Search);
			// The prefix matches the site's seeded BLD applications; OnOpen|0 opens the first
			// result, and Next and Previous then step through the results in order.
			b.Post("_ctl0_Button1|PerformSearch", "ebApNumber", "BLD-2026-000");
			b.Post("_ctl0_gdSearch|OnOpen|0");
			Assert.EndsWith("/ProjApplicationViewer.aspx", b.Url.AbsolutePath);
			Assert.Equal("BLD-2026-0001", Field(b, "ebAppNo"));
			Assert.Equal("BUILDING", Field(b, "ebApplType"));
			Assert.Contains("Status: OPEN", b.Html);
			Assert.Equal("01-0120-000", Field(b, "ebParcel"));
			Assert.Equal("ALTER", Field(b, "ebWorkType"));
			b.Post("btnInfoNext|InfoNextButtonClicked");
			Assert.Equal("BLD-2026-0002", Field(b, "ebAppNo"));
			b.Post("btnInfoPrevious|InfoPreviousButtonClicked");
			Assert.Equal("BLD-2026-0001", Field(b, "ebAppNo"));

			b.Get(Viewer);
			b.Post("btnSearch|OnSearchApplications", "ebStName", "Oak");
			Assert.Equal("BLD-2026-0002", Field(b, "ebAppNo"));
			// The street box is cleared in the same post, so this search is by number alone and
			// finds nothing.
			b.Post("btnSearch|OnSearchApplications", "ebStName", "", "EBApplicationNumber", "NO-SUCH-0001");
			Assert.Contains("No record found.", b.Html);
			// With both search boxes empty, the search is refused with a message instead of being
			// run.
			b.Post("btnSearch|OnSearchApplications", "EBApplicationNumber", "");
			Assert.Contains("Enter an application number or a project/phase name to search by.", b.Messages());
			b.Post("btnSearch|OnSearchApplications", "EBApplicationNumber", "BLD-2026-0001");
			b.Post(Event(b, "|Rule_swpApplicationDetails"));
			b.Post(Event(b, "|OnAddDetail"));
			// The second entry of the type list is added as Energy Code, which shows as the second
			// detail row, next to the existing Plan Check.
			b.Post("_ctl0_gdDetailTypes|OnSelect|1");
			Assert.Equal(1, Details("BLD-2026-0001", "Energy Code"));
			Assert.Equal("Energy Code|20", b.Rows()[1]);
			// The extra pair marks detail row 1 as selected before the delete, so only Energy Code
			// is removed and Plan Check stays.
			b.Post(Event(b, "|OnDeleteDetail"), Rows(b, "gridApplicationDetails"), "1");
			Assert.Equal(0, Details("BLD-2026-0001", "Energy Code"));
			Assert.Equal(1, Details("BLD-2026-0001", "Plan Check"));
			// Back from a window, the viewer's tabs are made once again for the next search.
			b.Post("btnSearch|OnSearchApplications", "EBApplicationNumber", "BLD-2026-0002");
			Assert.Equal("BLD-2026-0002", Field(b, "ebAppNo"));
			// An event log entry takes a date or none, not any text.
			b.Post(Event(b, "|Rule_swpLogs"));
			b.Post(Event(b, "|OngEventLogRowAdd"));
			// Text that is not a date is refused with a message naming the Date field.
			b.Post("btSave|OnClickSaveEventLog", "ebLogDate", "not a date", "ebEventType", "Site visit");
			Assert.Contains("Date is not a valid date.", b.Messages());
		}

		[Fact]
		public void ParentMustBeAnotherExistingApplication()
		{
			// The child's key is kept so Links can count its parents directly.
			int child = NewApplication("TST-REL-0002");
			NewApplication("TST-REL-0001");
			// The viewer opened from the search.
			Browser b = new Browser();
			b.Get(Search);
			b.Post("_ctl0_Button1|PerformSearch", "ebApNumber", "TST-REL-0002");
			b.Post("_ctl0_gdSearch|OnOpen|0");
			b.Post(Event(b, "|Rule_swpRelatedRecords"));
			b.Post(Event(b, "grParents|OnParentAdd"));
			b.Post("button1|OnParentChildSave", "ebAppNo", "TST-REL-0002");
			Assert.Contains("Cannot make an application a parent or a child of itself.", b.Messages());
			b.Post("button1|OnParentChildSave", "ebAppNo", "NO-SUCH-0002");
			Assert.Contains("No application exists with this number.", b.Messages());
			// Neither refusal wrote a link.
			Assert.Equal(0, Links(child));
			b.Post("button1|OnParentChildSave", "ebAppNo", "TST-REL-0001");
			Assert.EndsWith("/ProjApplicationViewer.aspx", b.Url.AbsolutePath);
			Assert.Equal(1, Links(child));
			// The viewer comes back on the tab the user was on.
			Assert.Contains("name=\"uccTabPages_uc$tpApplInfo\" value=\"Related Records\"", b.Html);
		}

		[Fact]
		public void DetailTypeTheApplicationHasIsNotAddedAgain()
		{
			NewApplication("TST-DET-0001");
			Browser b = new Browser();
			b.Get(Viewer);
			b.Post("btnSearch|OnSearchApplications", "EBApplicationNumber", "TST-DET-0001");
			b.Post(Event(b, "|Rule_swpApplicationDetails"));
			// The same first type is added twice; the application keeps a single row of it.
			for (int i = 0; i < 2; i++)
			{
				b.Post(Event(b, "|OnAddDetail"));
				b.Post("_ctl0_gdDetailTypes|OnSelect|0");
			}
			Assert.Equal(1, Details("TST-DET-0001", "Plan Check"));
		}

		[Fact]
		public void LinkThatPassesPlanningConditionsGoesOnlyOnceConfirmed()
		{
			int parent = NewApplication("TST-LNK-0001");
			int child = NewApplication("TST-LNK-0002");
			// The parent carries a planning condition, so deleting the link goes through a
			// confirmation page.
			Scalar("INSERT INTO parentchildrelationship (parentapplicationkey, childapplicationkey) VALUES (@p0, @p1)", parent, child);
			Scalar("INSERT INTO planningcondition (projectapplicationkey, conditiontext) VALUES (@p0, 'Landscaping')", parent);
			Browser b = new Browser();
			b.Get(Viewer);
			b.Post("btnSearch|OnSearchApplications", "EBApplicationNumber", "TST-LNK-0002");
			b.Post(Event(b, "|Rule_swpRelatedRecords"));
			b.Post(Event(b, "grParents|OnParentDelete"), Rows(b, "grParents"), "0");
			Assert.EndsWith("/ProjectLinkDeleteConfirm.aspx", b.Url.AbsolutePath);
			b.Post("btCancel|OnLinkDeleteConfirmCancel");
			// Cancel left the link in place; the second try below confirms the delete and returns
			// to the viewer search.
			Assert.Equal(1, Links(child));
			b.Post(Event(b, "grParents|OnParentDelete"), Rows(b, "grParents"), "0");
			b.Post("btOK|OnLinkDeleteConfirmOK");
			Assert.EndsWith("/ProjectInformationViewerSearch.aspx", b.Url.AbsolutePath);
			Assert.Equal(0, Links(child));
		}
	}
}
