/*
 * Drives the web site through a Browser that posts control events and reads back grid rows, fields
 * and messages, then checks what was stored with direct Scalar queries. The tests cover building
 * valuation, deposits and transactions, application details with their log, and model homes with
 * their options. Most tests insert a fresh application under a number of their own, open the
 * viewer on a tab rule and post events in an order the pages expect, since each post acts on the
 * page the last one left open. Row and Number turn grid text into a row index and field text into
 * a decimal.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Npgsql;
using Xunit;

namespace Welririx.Tests
{
	// Jobs 27 to 31, started from the application viewer: valuation, deposits, transactions,
	// application details with their log, models with their options; and the rules they rest on.
	[Collection("site")]
	public class ValuationDetailsModelsTests : SiteTests
	{
		/// <summary>
		/// The TestSite comes from the xUnit "site" collection, so every class in that collection
		/// shares one site and none of them run in parallel with another.
		/// </summary>
		public ValuationDetailsModelsTests(TestSite site) : base(site)
		{
		}

		// A new OPEN building application of that number whose model homes are single family
		// homes; its key.
		private int NewApplication(string number)
		{
			// A data-modifying CTE runs whether or not its rows are used, so the application row
			// is inserted even when a lookup code is missing; in that case the cross join yields
			// nothing and no key comes back. The (int) cast unboxes, so the key must come back as
			// a 32-bit integer.
			return (int)Scalar(
				"WITH a AS (INSERT INTO application (cdrproductfamily) VALUES (2) RETURNING applicationkey) " +
				"INSERT INTO projectapplication (applicationnumber, applicationkey, applicationtypekey, projectapplicationstatuskey, modelcharacteristicgroupkey) " +
				"SELECT @p0, a.applicationkey, t.applicationtypekey, s.projectstatuscodekey, g.characteristicgroupkey FROM a, applicationtype t, projectstatuscode s, characteristicgroup g " +
				"WHERE t.applicationtype = 'BUILDING' AND s.code = 'OPEN' AND g.code = 'SFR' RETURNING projectapplicationkey", number);
		}

		private static int Row(Browser b, string text)
		{
			// First row whose text contains the given text, by substring, or -1 when none does;
			// callers append the index to an event string, as in "OnSelect|2".
			return b.Rows().FindIndex(r => r.Contains(text));
		}

		private static decimal Number(string text)
		{
			// Invariant culture makes "198000.00" parse the same on any server culture, and
			// decimal equality ignores scale, so 198000m equals 198000.00m.
			return Decimal.Parse(text, System.Globalization.CultureInfo.InvariantCulture);
		}

		[Fact]
		public void ValuationIsAddedFromAPickedSetupAndUpdated()
		{
			// Both saves hold to the same rate per unit of area: 198000 for 1500 and 132000 for
			// 1000, 132 each, whatever the multiplier field shows.
			int app = NewApplication("TST-VAL-0001");
			Browser b = OpenViewer("TST-VAL-0001", "Rule_swpValuations");
			b.Post(Event(b, "GDProjValuation0|OnValuationAdd"));
			Assert.EndsWith("/ProjValuation.aspx", b.Url.AbsolutePath);
			b.Post("EBUseGroup|OnValuationSetupPopup");
			b.Post("_ctl0_gdSearch|OnSelect|" + Row(b, "RESPREM"));
			// Picking the set-up row fills the multiplier from that set-up before any area is
			// entered.
			Assert.Equal("120", Field(b, "EBMultiplier"));
			b.Post("EBBuildingArea|OnAreaChange", "EBBuildingArea", "1500");
			Assert.Equal(198000m, Number(Field(b, "EBCalculatedValuation")));
			b.Post("btSave|OnValuationSave");
			Assert.EndsWith("/ProjectInformationViewerSearch.aspx", b.Url.AbsolutePath);
			// Saving also copies the figure onto the application row itself.
			Assert.Equal(198000m, (decimal)Scalar("SELECT calculatedvaluation FROM projectapplication WHERE projectapplicationkey = @p0", app));

			// Row 0 is the valuation just added, the only one this application has.
			b.Post(Event(b, "GDProjValuation0|OnValuationUpdate|0"));
			b.Post("EBBuildingArea|OnAreaChange", "EBBuildingArea", "1000");
			b.Post("btSave|OnValuationSave");
			// The update must reach both the valuation row and the application's copy.
			Assert.Equal(132000m, (decimal)Scalar("SELECT calculatedvaluation FROM valuation WHERE projectapplicationkey = @p0", app));
			Assert.Equal(132000m, (decimal)Scalar("SELECT calculatedvaluation FROM projectapplication WHERE projectapplicationkey = @p0", app));
		}

		[Fact]
		public void DepositsAndTransactionsOfTheApplicationAreShown()
		{
			// Uses a seeded application, so the expected rows depend on the seed data.
			Browser b = OpenViewer("BLD-2026-0001", "Rule_swpFees");
			b.Post(Event(b, "|OnViewAllDeposits"));
			Assert.EndsWith("/ProjViewDeposits.aspx", b.Url.AbsolutePath);
			// Single fails unless exactly one deposit is listed; cells are joined by '|'.
			Assert.Equal("01/12/2026|Plan review deposit|500.00|150.00|Taken at intake", b.Rows().Single());
			b.Post("btClose|OnCloseWindow");
			b.Post(Event(b, "tbViewTransactions|OnOpenApplet"));
			// No billing licence: the transactions page without billing.
			Assert.EndsWith("/ProjectViewTransaction.aspx", b.Url.AbsolutePath);
			// Charges show as positive amounts and payments as negative ones.
			Assert.Equal(new[] { "01/12/2026|Fee|Plan review fee|350.00", "01/12/2026|Payment|Check|-200.00" }, b.Rows());
			b.Post("btClose|OnCloseWindow");
			Assert.EndsWith("/ProjectInformationViewerSearch.aspx", b.Url.AbsolutePath);
		}

		[Fact]
		public void DetailAddedInTheViewerIsSavedAndLogged()
		{
			NewApplication("TST-DTL-0001");
			Browser b = OpenViewer("TST-DTL-0001", "Rule_swpApplicationDetails");
			b.Post(Event(b, "|OnAddDetail"));
			// Picking a type in the popup adds a detail of that type to the grid.
			b.Post("_ctl0_gdDetailTypes|OnSelect|" + Row(b, "Energy Code"));
			b.Post(Event(b, "gridApplicationDetails|OnOpenInfoViewer|0"));
			Assert.EndsWith("/ProjApplicationViewerDetail.aspx", b.Url.AbsolutePath);
			Assert.Equal("Energy Code", Field(b, "ebDetailType"));
			b.Post("tbComment|Rule_swpComments");
			// The comment box is posted under its user control's form name, with '$' as the
			// separator.
			b.Post("btSaveOnNav|OnSave", "tbComment_uc$hcComments", "Checked by the plans examiner");
			Assert.Equal("Checked by the plans examiner", Scalar("SELECT d.comments FROM applicationdetail d JOIN projectapplication p USING (projectapplicationkey) WHERE p.applicationnumber = 'TST-DTL-0001'"));
			b.Post("btLog|OnOpenApplet");
			Assert.EndsWith("/ProjApplicationDetailLog.aspx", b.Url.AbsolutePath);
			// The first cell of each log row is dropped so the check does not depend on it; the
			// two entries must come in this order.
			Assert.Equal(new[] { "admin|Detail added", "admin|Detail updated" }, b.Rows().Select(r => r.Substring(r.IndexOf('|') + 1)));
			b.Post("btClose|OnCloseWindow");
			b.Post("btClose|OnClose");
			Assert.EndsWith("/ProjectInformationViewerSearch.aspx", b.Url.AbsolutePath);

			// "Edit Detail" adds a detail type to the set-up of the application's type.
			b.Post(Event(b, "|OnEditDetail"));
			Assert.EndsWith("/ProjDetailsAddOn.aspx", b.Url.AbsolutePath);
			b.Post("btSave|OnSaveDetailType", "ebDescription", "Survey", "ebDisplayOrder", "40");
			// Saved without cbEffective, the new type is not effective.
			Assert.Equal(false, Scalar("SELECT iseffective FROM applicationdetailtype WHERE description = 'Survey'"));
			// A second type of that name is saved, guarded by the access item the name has.
			b.Post(Event(b, "|OnEditDetail"));
			b.Post("btSave|OnSaveDetailType", "ebDescription", "Survey", "ebDisplayOrder", "41");
			Assert.Empty(b.Messages());
			// HAVING returns no row unless exactly two Survey types exist, so the check fails if
			// the second save was refused or doubled; both must share one access item.
			Assert.Equal(1L, Scalar("SELECT count(DISTINCT accessitemkey) FROM applicationdetailtype WHERE description = 'Survey' HAVING count(*) = 2"));
			b.Post(Event(b, "|OnEditDetail"));
			b.Post("btSave|OnSaveDetailType", "ebDescription", "Soils report", "ebDisplayOrder", "30", "cbEffective", "True");
			// The new type is attached to BUILDING, the type of the application open in the
			// viewer.
			Assert.Equal("BUILDING", Scalar("SELECT t.applicationtype FROM applicationdetailtype d JOIN applicationtype t USING (applicationtypekey) WHERE d.description = 'Soils report'"));
			// A detail of the new type is opened, and deleted with another at once.
			b.Post(Event(b, "|OnAddDetail"));
			b.Post("_ctl0_gdDetailTypes|OnSelect|" + Row(b, "Soils report"));
			b.Post(Event(b, "gridApplicationDetails|OnOpenInfoViewer|" + Row(b, "Soils report")));
			Assert.Equal("Soils report", Field(b, "ebDetailType"));
			b.Post("btClose|OnClose");
			// The grid's row field is posted twice, with 0 and with 1, ticking both details for
			// one delete.
			b.Post(Event(b, "gridApplicationDetails|OnDeleteDetail"), Rows(b, "gridApplicationDetails"), "0", Rows(b, "gridApplicationDetails"), "1");
			Assert.Empty(b.Messages());
			// Both the Energy Code and the Soils report details must be gone.
			Assert.Equal(0L, Scalar("SELECT count(*) FROM applicationdetail d JOIN projectapplication p USING (projectapplicationkey) WHERE p.applicationnumber = 'TST-DTL-0001'"));
		}

		[Fact]
		public void ModelWithAnOptionIsAddedAndTheOptionViewed()
		{
			int app = NewApplication("TST-MOD-0001");
			Browser b = OpenViewer("TST-MOD-0001", "Rule_swpModelHomes");
			b.Post(Event(b, "gModel|OnModelAdd"));
			Assert.EndsWith("/ProjApplicationModelPage.aspx", b.Url.AbsolutePath);
			// The new model page shows three grid rows before any option exists.
			Assert.Equal(3, b.Rows().Count);
			// Title and the first characteristic value travel with the post that opens the option
			// page, so the model's unsaved input is kept.
			b.Post(Event(b, "OptionsGrid|OnNewOption"), "ModelTitleEditBox", "Plan A", "CharacteristicsGrid$0$valueColumn", "4");
			Assert.EndsWith("/ProjApplicationOptionPage.aspx", b.Url.AbsolutePath);
			b.Post("SaveButton|SaveOptionData", "ModelTitleEditBox", "Garage");
			// The option of the model not saved yet is edited in hand.
			b.Post(Event(b, "OptionsGrid|OnEditOption|0"));
			b.Post("SaveButton|SaveOptionData", "ModelTitleEditBox", "Three-car garage");
			Assert.Contains(b.Rows(), r => r.Contains("Three-car garage"));
			// An edit closed without Save leaves the option as it was.
			b.Post(Event(b, "OptionsGrid|OnEditOption|0"));
			b.Post("CloseButton|OnCloseWindow", "ModelTitleEditBox", "MD Carport");
			Assert.DoesNotContain(b.Rows(), r => r.Contains("MD Carport"));
			b.Post("btnSave|SaveData");
			Assert.EndsWith("/ProjectInformationViewerSearch.aspx", b.Url.AbsolutePath);
			Assert.Contains(b.Rows(), r => r.Contains("Plan A") && r.Contains("Three-car garage"));
			// The count spans the characteristic rows of every model row of the application, model
			// and option alike.
			Assert.Equal(5L, Scalar("SELECT count(*) FROM projectmodelcharacteristic c JOIN projectmodel m USING (projectmodelkey) WHERE m.projectapplicationkey = @p0", app));
			// The value posted into grid row 0 is stored as the Bedrooms characteristic.
			Assert.Equal("4", Scalar("SELECT c.value FROM projectmodelcharacteristic c JOIN modelcharacteristictype t USING (modelcharacteristictypekey) JOIN projectmodel m USING (projectmodelkey) " +
				"WHERE m.projectapplicationkey = @p0 AND t.description = 'Bedrooms'", app));

			// The tab's Model # opens the model (Next walks the tab's models), its Option # the option.
			b.Post(Event(b, "gModel|OnViewModel|0|gcModelNumber"));
			Assert.Equal("Plan A", Field(b, "ModelTitleEditBox"));
			b.Post("btnNext|ModelNextButtonClicked");
			// The application has one model, so Next reports that it is on the last one.
			Assert.Contains("LastRecord - No Next Model", b.Messages());
			b.Post("btnClose|ModelCloseButtonClicked");
			b.Post(Event(b, "gModel|OnViewOption|0|gcOptionModelNumber"));
			Assert.EndsWith("/ProjApplicationOptionLinkPage.aspx", b.Url.AbsolutePath);
			Assert.Equal("Three-car garage", Field(b, "ModelTitleEditBox"));
			b.Post("CloseButton|OnCloseWindow");

			b.Post(Event(b, "gModel|OnModelUpdate|" + Row(b, "Plan A")));
			b.Post(Event(b, "OptionsGrid|OnOpenInfoViewer|0"));
			Assert.EndsWith("/ProjApplicationOptionPage.aspx", b.Url.AbsolutePath);
			Assert.Equal("Three-car garage", Field(b, "ModelTitleEditBox"));
			Assert.Equal("Plan A", Field(b, "ebBaseModel"));
			// The pattern picks out the title input's tag; in the read-only view it must carry
			// disabled.
			Assert.Contains(" disabled", Regex.Match(b.Html, "<input[^>]*id=\"ModelTitleEditBox\"[^>]*>").Value);

			// A saved option's edit is stored at once; an option added to the saved model stays in its grid.
			b.Post("CloseButton|OnCloseWindow");
			b.Post(Event(b, "OptionsGrid|OnEditOption|0"));
			b.Post("SaveButton|SaveOptionData", "ModelTitleEditBox", "Four-car garage");
			// Editing an option of a saved model writes it at once, without the model's Save.
			Assert.Equal(1L, Scalar("SELECT count(*) FROM projectmodel WHERE projectapplicationkey = @p0 AND modeltitle = 'Four-car garage'", app));
			b.Post(Event(b, "OptionsGrid|OnNewOption"));
			b.Post("SaveButton|SaveOptionData", "ModelTitleEditBox", "Porch");
			Assert.Contains(b.Rows(), r => r.Contains("Porch"));
			Assert.Contains(b.Rows(), r => r.Contains("Four-car garage"));

			// An option saved after Next is the one the model shows and keeps; the option edited
			// comes back unticked, so a Delete with no tick deletes nothing.
			b.Post("btnSave|SaveData");
			b.Post(Event(b, "gModel|OnModelUpdate|" + Row(b, "Plan A")));
			b.Post(Event(b, "OptionsGrid|OnEditOption|0"));
			// Next moves from option 0 to the next option, Porch.
			b.Post("NextButton|OptionNextButtonClicked");
			Assert.Equal("Porch", Field(b, "ModelTitleEditBox"));
			b.Post("SaveButton|SaveOptionData", "ModelTitleEditBox", "Back porch");
			Assert.Contains(b.Rows(), r => r.Contains("Back porch"));
			// Nothing is ticked, so this Delete must leave both options in place.
			b.Post(Event(b, "OptionsGrid|OnDeleteOption"));
			b.Post("btnSave|SaveData");
			// Options are stored with modeltype 2; sorting the titles makes the joined string
			// stable.
			Assert.Equal("Back porch|Four-car garage", Scalar("SELECT string_agg(modeltitle, '|' ORDER BY modeltitle) FROM projectmodel WHERE projectapplicationkey = @p0 AND modeltype = 2", app));

			// The option view stays read-only, without Save, Previous or Next, on the next option.
			b.Post(Event(b, "gModel|OnModelUpdate|" + Row(b, "Plan A")));
			b.Post(Event(b, "OptionsGrid|OnOpenInfoViewer|0"));
			b.Post("btnInfoNext|InfoNextButtonClicked");
			// No characteristic value inputs are rendered in the read-only view.
			Assert.DoesNotContain("$valueColumn\"", b.Html);
			Assert.Contains("<textarea id=\"HTMLComments\" name=\"HTMLComments\" readonly>", b.Html);
			// Neither the save handler nor the Next handler may appear on the page.
			Assert.DoesNotContain("SaveOptionData", b.Html);
			Assert.DoesNotContain("OptionNextButtonClicked", b.Html);
		}

		[Fact]
		public void UnknownSetupCombinationZeroesTheValuation()
		{
			NewApplication("TST-VAL-0002");
			Browser b = OpenViewer("TST-VAL-0002", "Rule_swpValuations");
			b.Post(Event(b, "GDProjValuation0|OnValuationAdd"));
			b.Post("EBBuildingArea|OnAreaChange", "EBBuildingArea", "1500");
			b.Post("EBModifier|OnValuationSetupChange", "EBUseGroup", "R-3", "EBConstructionType", "V-B", "EBModifier", "PREM");
			// Typing the codes gives the same 198000 for 1500 as picking the set-up in the first
			// valuation test.
			Assert.Equal(198000m, Number(Field(b, "EBCalculatedValuation")));
			b.Post("EBModifier|OnValuationSetupChange", "EBModifier", "NONE");
			// A combination with no set-up zeroes both the multiplier and the result.
			Assert.Equal("0", Field(b, "EBMultiplier"));
			Assert.Equal("0", Field(b, "EBCalculatedValuation"));
			// A set-up not figured by square footage gives nothing, whatever the area.
			b.Post("EBModifier|OnValuationSetupChange", "EBUseGroup", "B", "EBConstructionType", "II-B", "EBModifier", "STD");
			// Even with 1500 entered, this set-up yields zero.
			Assert.Equal("0", Field(b, "EBCalculatedValuation"));
		}

		[Fact]
		public void ValuationNeedsItsCodesAndArea()
		{
			int app = NewApplication("TST-VAL-0003");
			Browser b = OpenViewer("TST-VAL-0003", "Rule_swpValuations");
			b.Post(Event(b, "GDProjValuation0|OnValuationAdd"));
			// Area is blanked and no use group is chosen, so both messages must show and the page
			// must not move on.
			b.Post("btSave|OnValuationSave", "EBBuildingArea", "");
			Assert.Contains("Use group is required.", b.Messages());
			Assert.Contains("Building area is required.", b.Messages());
			Assert.EndsWith("/ProjValuation.aspx", b.Url.AbsolutePath);
			// A refused save stores no valuation row.
			Assert.Equal(0L, Scalar("SELECT count(*) FROM valuation WHERE projectapplicationkey = @p0", app));
		}

		[Fact]
		public void ModelTitleIsNeededAndUniqueAmongTheApplicationsModels()
		{
			int app = NewApplication("TST-MOD-0002");
			// A model titled Plan A already exists, so the later save collides with it.
			Scalar("INSERT INTO projectmodel (projectapplicationkey, modeltitle, modeltype) VALUES (@p0, 'Plan A', 1) RETURNING projectmodelkey", app);
			Browser b = OpenViewer("TST-MOD-0002", "Rule_swpModelHomes");
			b.Post(Event(b, "gModel|OnModelAdd"));
			b.Post("btnSave|SaveData");
			// A blank title is refused before uniqueness is checked.
			Assert.Contains("Must provide a Model title", b.Messages());
			b.Post("btnSave|SaveData", "ModelTitleEditBox", "Plan A");
			Assert.Contains("This Model title already exists", b.Messages());
			Assert.EndsWith("/ProjApplicationModelPage.aspx", b.Url.AbsolutePath);
			// Neither refused save added a model.
			Assert.Equal(1L, Scalar("SELECT count(*) FROM projectmodel WHERE projectapplicationkey = @p0", app));
		}

		[Fact]
		public void OptionTitleIsUniqueAmongTheModelsOptions()
		{
			NewApplication("TST-MOD-0003");
			Browser b = OpenViewer("TST-MOD-0003", "Rule_swpModelHomes");
			b.Post(Event(b, "gModel|OnModelAdd"));
			b.Post(Event(b, "OptionsGrid|OnNewOption"), "ModelTitleEditBox", "Plan A");
			b.Post("SaveButton|SaveOptionData", "ModelTitleEditBox", "Deck");
			b.Post(Event(b, "OptionsGrid|OnNewOption"));
			b.Post("SaveButton|SaveOptionData", "ModelTitleEditBox", "Deck");
			// The duplicate keeps the user on the option page.
			Assert.Contains("This Option title already exists", b.Messages());
			Assert.EndsWith("/ProjApplicationOptionPage.aspx", b.Url.AbsolutePath);
		}

		[Fact]
		public void DeletingAModelDeletesItsOptionsAndTheirValues()
		{
			int app = NewApplication("TST-MOD-0004");
			Browser b = OpenViewer("TST-MOD-0004", "Rule_swpModelHomes");
			b.Post(Event(b, "gModel|OnModelAdd"));
			b.Post(Event(b, "OptionsGrid|OnNewOption"), "ModelTitleEditBox", "Plan A");
			b.Post("SaveButton|SaveOptionData", "ModelTitleEditBox", "Deck");
			b.Post("btnSave|SaveData");
			// The regex finds the grid's selection field, whose name ends in "$sel", and posts 0
			// to tick the first model.
			b.Post(Event(b, "gModel|OnModelDelete"), Regex.Match(b.Html, "name=\"([^\"]*gModel\\$sel)\"").Groups[1].Value, "0");
			Assert.Equal(0L, Scalar("SELECT count(*) FROM projectmodel WHERE projectapplicationkey = @p0", app));
			// Counts orphaned characteristic rows across the whole table, so leftovers from any
			// test would fail this check.
			Assert.Equal(0L, Scalar("SELECT count(*) FROM projectmodelcharacteristic c LEFT JOIN projectmodel m USING (projectmodelkey) WHERE m.projectmodelkey IS NULL"));
		}
	}
}
