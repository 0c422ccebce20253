/*
 * Drives the site pages through a Browser and checks each outcome twice: on the rendered page and,
 * through Scalar, directly in the database. Each test inserts its own application first. It then
 * posts events in an order the pages need: a viewer is opened before its change-of-sites or
 * add-site event is posted, and a popup is opened before a row of its grid is selected. Site and
 * Sites flatten the primary and associated sites into single strings, so one Assert.Equal checks
 * the whole stored state, including after refused saves that must leave the rows untouched.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Npgsql;
using Xunit;

namespace Welririx.Tests
{
	// Jobs 14, 15 and 33: the change of an application's sites, the select of an associated site
	// and the browser information, each started from an application viewer (the one the search's
	// results open, or the one of the main page), with the rules they rest on.
	[Collection("site")]
	public class ProjChangeSiteTests : SiteTests
	{
		/// <summary>
		/// Prefix of the ids inside the address control of the change-of-sites page; PickAddress
		/// joins it with the button and grid names, so both posts depend on it.
		/// </summary>
		private const string Address = "ctlInfo_uc_uccProjApplicationAddress_uc_";

		public ProjChangeSiteTests(TestSite site) : base(site)
		{
		}

		// A new OPEN building application of that number on the address given; its key.
		private int NewApplication(string number, string address)
		{
			// One statement inserts the application row and then the project application row that
			// points at it, so the two keys stay paired. The type, status and address keys are
			// looked up by value in the cross join. If no address has that full address, the
			// SELECT yields no row, nothing goes into projectapplication and RETURNING gives no
			// key.
			return (int)Scalar(
				"WITH a AS (INSERT INTO application (cdrproductfamily) VALUES (2) RETURNING applicationkey) " +
				"INSERT INTO projectapplication (applicationnumber, applicationkey, applicationtypekey, projectapplicationstatuskey, addresskey) " +
				"SELECT @p0, a.applicationkey, t.applicationtypekey, s.projectstatuscodekey, ad.addresskey FROM a, applicationtype t, projectstatuscode s, address ad " +
				"WHERE t.applicationtype = 'BUILDING' AND s.code = 'OPEN' AND ad.fulladdress = @p1 RETURNING projectapplicationkey", number, address);
		}

		// The primary site of an application: "address/parcel ID/property ID".
		private string Site(int application)
		{
			// Each part is coalesced to an empty string so a missing address, parcel or property
			// keeps its slot. An application on a parcel only reads "/05-0031-000/". The LEFT
			// JOINs keep the row when a key is null.
			return (string)Scalar("SELECT coalesce(a.fulladdress, '') || '/' || coalesce(pa.parcelid, '') || '/' || coalesce(pr.propertyid, '') " +
				"FROM projectapplication p LEFT JOIN address a USING (addresskey) LEFT JOIN parcel pa ON pa.parcelkey = p.parcelkey " +
				"LEFT JOIN propertyinformation pr ON pr.propertykey = p.propertykey WHERE p.projectapplicationkey = @p0", application);
		}

		// The associated sites of an application in key order: "kind:site:relationship", a linked
		// one marked "*".
		private string Sites(int application)
		{
			// Each join carries its type condition, so a row takes its site from one join only (1
			// address, 2 parcel, 3 property), and coalesce picks whichever matched. Rows are
			// joined with spaces in associatedpropertykey order, so the expected strings follow
			// insert order. No rows give an empty string rather than null. An unlinked parcel row
			// with relationship ACCESS reads "2:02-0045-000:ACCESS".
			return (string)Scalar("SELECT coalesce(string_agg(x.type || ':' || coalesce(a.fulladdress, pa.parcelid, pr.propertyid, '') || ':' || coalesce(r.code, '') " +
				"|| CASE WHEN x.islinkedlocation THEN '*' ELSE '' END, ' ' ORDER BY x.associatedpropertykey), '') FROM associatedproperty x " +
				"LEFT JOIN address a ON a.addresskey = x.addresskey AND x.type = 1 LEFT JOIN parcel pa ON pa.parcelkey = x.parcelkey AND x.type = 2 " +
				"LEFT JOIN propertyinformation pr ON pr.propertykey = x.propertykey AND x.type = 3 LEFT JOIN siterelationship r USING (siterelationshipkey) " +
				"WHERE x.projectapplicationkey = @p0", application);
		}

		// The change of sites of the application the viewer shows.
		private static Browser ChangeSites(string number)
		{
			Browser b = OpenViewer(number);
			// The path check makes a test fail here, rather than later on posts to the wrong page.
			b.Post("mcChangeSites|OnChangeSitePropertyInfo");
			Assert.EndsWith("/ProjChangeSiteProperty.aspx", b.Url.AbsolutePath);
			return b;
		}

		// Picks the address of that street in the address control of the change of sites.
		private static void PickAddress(Browser b, string street)
		{
			// The street goes in as the search field and the first result row is selected, so the
			// wanted address must come first in the results.
			b.Post(Address + "btFind|OnAddressSearch", "ebStName", street);
			b.Post(Address + "Grid1|OnAddressSelect|0");
		}

		[Fact]
		public void TheSiteChangesToAnotherAddressWithItsLinkedSitesAndThenToAParcel()
		{
			int application = NewApplication("TST-SITE-1401", "9 Elm Street, Riverton 40103");
			Browser b = new Browser();
			b.Get(Search);
			b.Post("_ctl0_Button1|PerformSearch", "ebApNumber", "TST-SITE-1401");
			// Opens the first row of the search results, which takes the same path as a user and
			// not the OpenViewer shortcut.
			b.Post("_ctl0_gdSearch|OnOpen|0");
			Assert.EndsWith("/ProjApplicationViewer.aspx", b.Url.AbsolutePath);
			b.Post("mcChangeSites|OnChangeSitePropertyInfo");
			// Before anything is picked, the change page shows the current primary address.
			Assert.Equal("9 Elm Street, Riverton 40103", Field(b, "ebSelected"));
			PickAddress(b, "Birch");
			// Picking the address brings its parcel and its property into the grid; the save
			// stores them as associated sites.
			Assert.Contains("Parcel||05-0031-000|", b.Rows());
			Assert.Contains("Property|||PR-5001", b.Rows());
			b.Post("btnSave|OnProjChangeSitePropertySave");
			Assert.EndsWith("/ProjApplicationViewer.aspx", b.Url.AbsolutePath);
			Assert.Equal("31 Birch Court, Riverton 40105//", Site(application));
			// The parcel and property are stored as linked ("*") associated sites with no
			// relationship, and the primary site becomes the address alone.
			Assert.Equal("2:05-0031-000:* 3:PR-5001:*", Sites(application));
			Assert.Equal("31 Birch Court, Riverton 40105", Field(b, "ebAddress"));

			b.Post("mcChangeSites|OnChangeSitePropertyInfo");
			// The site type is switched to parcel before the parcel popup is opened. The popup row
			// is then found by its parcel ID rather than by a fixed index.
			b.Post("btSiteType|OnSelectSiteRule", "ddbSiteType", "parcel");
			b.Post("ctlInfo_uc_ebParcelID|OnParcelPopup");
			b.Post("_ctl0_gdSearch|OnSelect|" + b.Rows().FindIndex(r => r.Contains("05-0031-000")));
			Assert.Equal("05-0031-000", Field(b, "ebParcelID"));
			b.Post("btnSave|OnProjChangeSitePropertySave");
			Assert.Equal("/05-0031-000/", Site(application));
			// The parcel is now primary. The property stays first in key order, and the previous
			// address follows it as a new linked row, so its key is higher.
			Assert.Equal("3:PR-5001:* 1:31 Birch Court, Riverton 40105:*", Sites(application));
			Assert.Equal("05-0031-000", Field(b, "ebParcel"));

			// A property picked shows its addresses and parcels.
			b.Post("mcChangeSites|OnChangeSitePropertyInfo");
			b.Post("btSiteType|OnSelectSiteRule", "ddbSiteType", "property");
			b.Post("ctlInfo_uc_hebPropertyID|PropertyIDPopupSearch");
			// IndexOf needs a row that is exactly "PR-1002", unlike the Contains lookups
			// elsewhere.
			b.Post("_ctl0_gdSearch|OnSelect|" + b.Rows().IndexOf("PR-1002"));
			Assert.Contains("122 Maple Avenue, Riverton 40101", b.Rows());
			Assert.Contains("01-0122-000", b.Rows());
		}

		[Fact]
		public void AnAssociatedSiteIsAddedAndRemovedInTheViewer()
		{
			int application = NewApplication("TST-SITE-1501", "9 Elm Street, Riverton 40103");
			Browser b = OpenViewer("TST-SITE-1501");
			// The property tab is shown before the add event of its grid is posted.
			b.Post(Event(b, "|Rule_swpProperty"));
			b.Post(Event(b, "grAssocProp|OnAssocPropAdd"));
			Assert.EndsWith("/ProjAssociatedPropertySelect.aspx", b.Url.AbsolutePath);
			b.Post("btSiteType|OnSelectSiteTypeRule", "ddbSiteType", "parcel");
			b.Post("ctlInfo_uc_ebParcelID|OnFindByID", "ebParcelID", "02-0045-000");
			b.Post("btnSave|OnSiteSelect", "ebRelationship", "ACCESS", "ebStatus", "ACTIVE", "ebStart", "2026-13-45");
			// An invalid start date refuses the save with this single message.
			Assert.Equal(new[] { "From is not a valid date." }, b.Messages());
			// Only the cleared date is posted. The ACCESS check below shows that the other fields
			// from the refused post are kept on the page.
			b.Post("btnSave|OnSiteSelect", "ebStart", "");
			Assert.EndsWith("/ProjectInformationViewerSearch.aspx", b.Url.AbsolutePath);
			// The relationship is stored and the site is not linked, so no "*" follows.
			Assert.Equal("2:02-0045-000:ACCESS", Sites(application));
			Assert.Contains(b.Rows(), r => r.Contains("02-0045-000") && r.Contains("ACCESS"));

			// Posts the grid's row selection with row 0 and then deletes; both the database row
			// and the grid row must go.
			b.Post(Event(b, "grAssocProp|OnAssocPropDelete"), Rows(b, "grAssocProp"), "0");
			Assert.Equal("", Sites(application));
			Assert.DoesNotContain(b.Rows(), r => r.Contains("02-0045-000"));
		}

		[Fact]
		public void TheBrowserInformationShowsTheApplicationAndItsSite()
		{
			NewApplication("TST-SITE-3301", "45 Harbor Road, Riverton 40102");
			Browser b = OpenViewer("TST-SITE-3301");
			// The applet page shows the number, address and status of the new application, and
			// closing it returns to the viewer search page.
			b.Post(Event(b, "tbBrowserInfo|OnOpenApplet"));
			Assert.EndsWith("/Applet.aspx", b.Url.AbsolutePath);
			Assert.Equal("TST-SITE-3301", Field(b, "ebAPNo"));
			Assert.Equal("45 Harbor Road, Riverton 40102", Field(b, "ebAddress"));
			Assert.Equal("OPEN", Field(b, "ebProcessStatus"));
			b.Post("_ctl0_btnClose|OnCloseWindow");
			Assert.EndsWith("/ProjectInformationViewerSearch.aspx", b.Url.AbsolutePath);
		}

		[Fact]
		public void AChangeOfSitesThatFailsPartWayLeavesTheDatabaseAsItWas()
		{
			int application = NewApplication("TST-SITE-1402", "9 Elm Street, Riverton 40103");
			// A parcel associated site is inserted directly, so the change has a stored row to
			// delete.
			Scalar("INSERT INTO associatedproperty (projectapplicationkey, type, parcelkey) SELECT @p0, 2, parcelkey FROM parcel WHERE parcelid = '02-0045-000'", application);
			// An address made only to be picked and then removed.
			int gone = (int)Scalar("INSERT INTO address (fulladdress, streetname) VALUES ('1 Gone Way, Riverton', 'Gone Way') RETURNING addresskey");
			Browser b = ChangeSites("TST-SITE-1402");
			b.Post(Event(b, "grAssocProp|OnAssocPropDelete"), Rows(b, "grAssocProp"), "0");
			// The delete changes only the page; the database keeps the row until a save.
			Assert.DoesNotContain(b.Rows(), r => r.Contains("02-0045-000"));
			PickAddress(b, "Gone");
			// Removing the picked address between the pick and the save makes the save fail
			// partway. The checks below require both the primary site and the associated parcel to
			// be as they were, so all steps of the save must be undone together.
			Scalar("DELETE FROM address WHERE addresskey = @p0", gone);
			b.Post("btnSave|OnProjChangeSitePropertySave");
			// A failed save stays on the change page and shows at least one message.
			Assert.EndsWith("/ProjChangeSiteProperty.aspx", b.Url.AbsolutePath);
			Assert.NotEmpty(b.Messages());
			Assert.Equal("9 Elm Street, Riverton 40103//", Site(application));
			Assert.Equal("2:02-0045-000:", Sites(application));
		}

		[Fact]
		public void TheSelectOfASiteRefusesAnUnknownParcelAndTheViewerRefusesThePrimarySiteAndAnUnknownRelationship()
		{
			int application = NewApplication("TST-SITE-1502", "9 Elm Street, Riverton 40103");
			// The primary site is moved from the address to a parcel, so that the same parcel can
			// be offered as an associated site and refused.
			Scalar("UPDATE projectapplication SET addresskey = NULL, parcelkey = (SELECT parcelkey FROM parcel WHERE parcelid = '03-0009-000') WHERE projectapplicationkey = @p0", application);
			Browser b = OpenViewer("TST-SITE-1502");
			b.Post(Event(b, "|Rule_swpProperty"));
			b.Post(Event(b, "grAssocProp|OnAssocPropAdd"));
			b.Post("btSiteType|OnSelectSiteTypeRule", "ddbSiteType", "parcel");
			// A save with no parcel ID is refused before any lookup.
			b.Post("btnSave|OnSiteSelect");
			Assert.Contains("Enter a parcel ID.", b.Messages());
			b.Post("ctlInfo_uc_ebParcelID|OnFindByID", "ebParcelID", "99-9999-999");
			Assert.Contains("No Parcel has the ParcelID 99-9999-999.", b.Messages());
			b.Post("ctlInfo_uc_ebParcelID|OnFindByID", "ebParcelID", "03-0009-000");
			b.Post("btnSave|OnSiteSelect");
			// A site equal to the application's primary site is refused.
			Assert.Contains("The site is the primary site of the application.", b.Messages());
			// A property picked in the popup shows; a relationship that names no row is refused.
			b.Post(Event(b, "grAssocProp|OnAssocPropAdd"));
			b.Post("btSiteType|OnSelectSiteTypeRule", "ddbSiteType", "property");
			b.Post("ctlInfo_uc_ebPropertyID|PropertyIDPopupSearch");
			b.Post("_ctl0_btSearch|PerformSearch");
			b.Post("_ctl0_gdSearch|OnSelect|" + b.Rows().FindIndex(r => r.Contains("PR-1002")));
			Assert.Equal("PR-1002", Field(b, "ebPropertyID"));
			b.Post("btnSave|OnSiteSelect", "ebRelationship", "NEARBY");
			// An unknown relationship code is refused; the empty Sites check then shows that none
			// of the attempts stored a row.
			Assert.Contains("NEARBY is an invalid value for Site Relationship.", b.Messages());
			Assert.Equal("", Sites(application));
		}

		[Fact]
		public void AnAssociatedSiteWithAnUnknownRelationshipIsNotSaved()
		{
			int application = NewApplication("TST-SITE-1503", "9 Elm Street, Riverton 40103");
			Browser b = ChangeSites("TST-SITE-1503");
			// An address picked for an associated site shows in its row, and in its edit.
			b.Post("grAssocProp|OnAssocPropAdd");
			// The associated-site address control has its own prefix, different from the Address
			// constant.
			b.Post("ctlInfo_uc_uccSiteAddress_uc_btFind|OnAddressSearch", "ebStName", "Birch");
			b.Post("ctlInfo_uc_uccSiteAddress_uc_Grid1|OnAddressSelect|0");
			b.Post("btnSave|OnSiteSelect");
			// The row is found by its leading columns, so the change opens the Birch Court address
			// row and not a linked one.
			b.Post("grAssocProp|OnAssocPropChange|" + b.Rows().FindIndex(r => r.StartsWith("Address|31 Birch Court, Riverton 40105|")));
			Assert.Equal("31 Birch Court, Riverton 40105", Field(b, "ebSelected"));
			b.Post("btnSave|OnSiteSelect");
			b.Post("grAssocProp|OnAssocPropAdd");
			b.Post("btSiteType|OnSelectSiteTypeRule", "ddbSiteType", "parcel");
			b.Post("ctlInfo_uc_ebParcelID|OnFindByID", "ebParcelID", "02-0045-000");
			b.Post("btnSave|OnSiteSelect", "ebRelationship", "NEARBY");
			// The site page accepted the unknown relationship, so the refusal comes at the save of
			// the whole change, and nothing reaches the database.
			b.Post("btnSave|OnProjChangeSitePropertySave");
			Assert.Contains(b.Messages(), m => m.Contains("NEARBY is an invalid value for Site Relationship."));
			Assert.Equal("", Sites(application));
			// An edit of the site that is cancelled leaves it as it was.
			b.Post("grAssocProp|OnAssocPropChange|0");
			// The relationship posted with the cancel is discarded, so the same refusal repeats on
			// the next save.
			b.Post("btnCancel|OnSiteClosed", "ebRelationship", "ACCESS");
			b.Post("btnSave|OnProjChangeSitePropertySave");
			Assert.Contains(b.Messages(), m => m.Contains("NEARBY is an invalid value for Site Relationship."));
			Assert.Equal("", Sites(application));
			// Corrected, both sites are saved (the address too, whose insert the refusals rolled back).
			b.Post("grAssocProp|OnAssocPropChange|" + Regex.Match(b.Html, "02-0045-000(?:(?!</tr>).)*OnAssocPropChange\\|(\\d+)", RegexOptions.Singleline).Groups[1].Value);
			b.Post("btnSave|OnSiteSelect", "ebRelationship", "ACCESS");
			b.Post("btnSave|OnProjChangeSitePropertySave");
			// The address comes first in key order with an empty relationship, then the parcel
			// with ACCESS. StartsWith leaves whatever follows the trailing space unchecked.
			Assert.StartsWith("1:31 Birch Court, Riverton 40105: 2:02-0045-000:ACCESS ", Sites(application));
		}
	}
}
