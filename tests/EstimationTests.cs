/*
 * Builds job estimations as a user would. NewEstimate opens the entry page and fills the
 * application type from its popup. Line builds the field pairs that one line posts, and AddLine
 * opens, values and saves a line on the entry page; the other test classes reuse all three
 * helpers. The tests check line values and totals before the save, the save's checks, the page and
 * fees after it, and that a line using a valuation setup stops that setup from being deleted.
 */
using System;
using System.Text.RegularExpressions;
using Xunit;

namespace Welririx.CDR.Building.Tests
{
	/// <summary>
	/// A new job estimation, its lines, its save and its estimated fees.
	/// </summary>
	public class EstimationTests
	{
		private const string Lines = "GDBldgEstimatedValuation0";

		internal static Browser NewEstimate(string name, string applicationType)
		{
			Browser browser = new Browser();
			browser.Start("Job Estimation");
			// The name is posted together with the popup press; ApplicationTypePopupFillsTheType
			// checks that it is still in the box afterwards.
			browser.Press("APTypePopupSearch||EBApplicationType", "EBName", name);
			// Searches the popup by the given type text and selects the first row found, which
			// returns to the entry page.
			browser.Press("Search", "view$ebApplicationType", applicationType);
			browser.Press("Select", "view$gdSearch$row", "0");
			return browser;
		}

		internal static string[] Line(string useGroup, string constructionType, string modifier, string area)
		{
			// These are the field names the line detail page posts. Setup in ValuationSetupTests
			// gives the modifier box a different name.
			return new string[] { "EBUseGroup", useGroup, "EBConstructionType", constructionType, "ebModifier", modifier, "EBBuildingArea", area };
		}

		internal static void AddLine(Browser browser, params string[] line)
		{
			// The order matters. The detail page must be open before the setup change values the
			// line, and the save posts the same fields again because Press carries none over.
			browser.Press("OnEstimatedValuationDetailAdd");
			browser.Press("OnValuationSetupChange", line);
			browser.Press("OnEstimatedValuationDetailSave", line);
		}

		[Fact]
		public void ApplicationTypePopupFillsTheType()
		{
			// The short text "comm" is enough for the popup to find Commercial Building.
			Browser browser = NewEstimate("Popup house", "comm");
			Assert.EndsWith("BldgEstimatedValuation.aspx", browser.Page);
			Assert.Equal("Commercial Building", browser.Value("EBApplicationType"));
			Assert.Equal("Popup house", browser.Value("EBName"));
		}

		[Fact]
		public void SetupPopupFiltersByCodesAndDatesAndFillsTheLine()
		{
			Browser browser = NewEstimate("Setup popup", "Residential");
			browser.Press("OnEstimatedValuationDetailAdd");
			// Only the area is filled when the use group popup opens.
			browser.Press("OnValuationSetupPopup||EBUseGroup", Line("", "", "", "10"));
			browser.Press("Search", "view$ebConstType", "ii-b", "view$ckEffectiveOnly", "on");
			// With the effective-only box ticked, "ii-b" still finds II-B, so the code filter
			// ignores case; row[0] is the use group.
			Assert.Equal(new[] { "B" }, Array.ConvertAll(browser.Rows("gdSearch").ToArray(), row => row[0]));
			// Each search applies only the filters posted with it. This one drops the
			// effective-only box and so also finds M.
			browser.Press("Search", "view$ebConstType", "ii-b");
			Assert.Equal(new[] { "B", "M" }, Array.ConvertAll(browser.Rows("gdSearch").ToArray(), row => row[0]));
			browser.Press("Search", "view$ebUseGroup", "A-2", "view$ebModifier", "std");
			Assert.Single(browser.Rows("gdSearch"));
			browser.Press("Select", "view$gdSearch$row", "0");
			Assert.EndsWith("BldgEstimatedValuationDetail.aspx", browser.Page);
			Assert.Equal("A-2", browser.Value("EBUseGroup"));
			Assert.Equal("I-A", browser.Value("EBConstructionType"));
			// Selecting a row fills the use group, construction type and multiplier 210.00 into
			// the line.
			Assert.Equal("210.00", browser.Value("EBMultiplier"));
		}

		[Fact]
		public void LinesAreValuedAndTotalledBeforeTheEstimateIsSaved()
		{
			Browser browser = NewEstimate("Lines", "Residential");
			browser.Press("OnEstimatedValuationDetailAdd");
			browser.Press("OnValuationSetupChange", Line("R-3", "V-B", "HIGH", "100"));
			// HIGH gives 15062.5, which is 1.25 times the 12050 that STD gives for the same area
			// of 100.
			Assert.Equal(15062.5m, decimal.Parse(browser.Value("EBCalculatedValuation")));
			browser.Press("OnValuationSetupChange", Line("R-3", "V-B", "NONE", "100"));
			// The NONE modifier values the line at 0.
			Assert.Equal(0m, decimal.Parse(browser.Value("EBCalculatedValuation")));
			browser.Press("OnValuationSetupChange", Line("R-3", "V-B", "STD", "100"));
			browser.Press("OnAreaChange", Line("R-3", "V-B", "STD", "10"));
			// OnAreaChange revalues the line for area 10, giving 1205, a tenth of 12050.
			Assert.Equal(1205m, decimal.Parse(browser.Value("EBCalculatedValuation")));
			browser.Press("OnEstimatedValuationDetailSave", Line("R-3", "V-B", "STD", "10"));
			AddLine(browser, Line("U", "V-B", "LOW", "50"));
			AddLine(browser, Line("B", "II-B", "STD", "20"));
			Assert.Equal(3, browser.Rows(Lines).Count);
			// 4205 is 1205 plus 3000 for B at area 20, so the U line adds nothing to the
			// valuation. Likewise the area of 30 counts only 10 + 20.
			Assert.Equal(4205m, decimal.Parse(browser.Value("EBCalculatedValuation")));
			Assert.Equal("30", browser.Value("EBBuildingArea"));

			browser.Press("OnEstimatedValuationDetailUpdate|" + browser.KeyOf(Lines, "B"));
			Assert.Equal("20", browser.Value("EBBuildingArea"));
			browser.Press("OnAreaChange", Line("B", "II-B", "STD", "40"));
			browser.Press("OnEstimatedValuationDetailSave", Line("B", "II-B", "STD", "40"));
			// B at area 40 is worth 6000, so the total becomes 1205 + 6000.
			Assert.Equal(7205m, decimal.Parse(browser.Value("EBCalculatedValuation")));

			// Deleting R-3 leaves the valuation at 6000 and the area at 40.
			browser.Press("OnEstimatedValuationDetailDelete", Lines + "$row", browser.RowOf(Lines, "R-3").ToString());
			Assert.Equal(2, browser.Rows(Lines).Count);
			Assert.Equal(6000m, decimal.Parse(browser.Value("EBCalculatedValuation")));
			Assert.Equal("40", browser.Value("EBBuildingArea"));
		}

		[Fact]
		public void SaveNeedsANameAndATypeForEstimation()
		{
			Browser browser = NewEstimate("", "Demolition");
			// Without a name, the save shows only the required message. With a name, Demolition is
			// refused for estimation and the page stays the same.
			browser.Press("EstimatedValuationSave", "EBApplicationType", "Demolition");
			Assert.Equal(new[] { "This field is required." }, browser.Messages);
			browser.Press("EstimatedValuationSave", "EBName", "Pulled down", "EBApplicationType", "Demolition");
			Assert.Equal(new[] { "This Application Type is not defined to use in Job Estimation" }, browser.Messages);
			Assert.EndsWith("BldgEstimatedValuation.aspx", browser.Page);
		}

		[Fact]
		public void SaveShowsTheEstimateAndItsFeesAndFeeEstimationAgrees()
		{
			Browser browser = NewEstimate("Saved house", "Residential");
			AddLine(browser, Line("R-3", "V-B", "HIGH", "100"));
			AddLine(browser, Line("B", "II-B", "STD", "20"));
			// The total valuation is 15062.5 + 3000 = 18062.5. The after-save page lists two fee
			// rows, and their unpaid total is asserted.
			browser.Press("EstimatedValuationSave", "EBName", "Saved house", "EBApplicationType", "Residential Building");
			Assert.EndsWith("BldgEstimatedValuationAfterSave.aspx", browser.Page);
			Assert.Matches("Successfully added job estimation #\\d+ for </span><span>Saved house<", browser.Html);
			Assert.Equal(2, browser.Rows("gFees").Count);
			Assert.Equal(260.46875m, decimal.Parse(browser.Value("ebUnpaidFees")));

			// Fee estimation from the saved estimate shows the same unpaid total.
			browser.Press("EstimateFees");
			Assert.EndsWith("BldgEstimateFees.aspx", browser.Page);
			Assert.Equal(260.46875m, decimal.Parse(browser.Value("ebUnpaidFees")));
			Assert.Contains(browser.Rows("gFees"), row => row[0] == "Building permit" && decimal.Parse(row[1]) == 165.3125m);
		}

		[Fact]
		public void SetupUsedByASavedLineIsNotDeleted()
		{
			// The setup list is opened, and the USED setup added, before the estimate is made.
			// This page is kept, so the row index for the delete below comes from that earlier
			// list.
			Browser setups = ValuationSetupTests.ListWith("USED");

			Browser browser = NewEstimate("Uses a setup", "Residential");
			AddLine(browser, Line("USED", "V-B", "STD", "5"));
			browser.Press("EstimatedValuationSave", "EBName", "Uses a setup", "EBApplicationType", "Residential Building");

			// The delete is refused while the saved line uses the setup, and the row stays in the
			// list.
			setups.Press("OnValuationSetupDelete", "GDBldgValuationSetup0$row", setups.RowOf("GDBldgValuationSetup0", "USED").ToString());
			Assert.Equal(new[] { "This record cannot be deleted: other records use it." }, setups.Messages);
			Assert.NotEqual(-1, setups.RowOf("GDBldgValuationSetup0", "USED"));
		}
	}
}
