/*
 * Saves estimates through the entry page and checks what the job estimation search, its delete and
 * the estimate popup for one application type list. Save adds a single V-B STD line of area 10
 * with the given use group. Names reads the second text cell of each grid row, which holds the
 * estimate's name. Saved estimates can be found from any new browser, so each test uses names of
 * its own.
 */
using System;
using Xunit;

namespace Welririx.CDR.Building.Tests
{
	/// <summary>
	/// The job estimation search, its delete, and the estimate popup for one application type.
	/// </summary>
	public class SearchTests
	{
		private static void Save(string name, string applicationType, string useGroup)
		{
			Browser browser = EstimationTests.NewEstimate(name, applicationType);
			EstimationTests.AddLine(browser, EstimationTests.Line(useGroup, "V-B", "STD", "10"));
			// The type is posted in full here, the same text NewEstimate used to search the popup.
			browser.Press("EstimatedValuationSave", "EBName", name, "EBApplicationType", applicationType);
		}

		private static string[] Names(Browser browser, string grid)
		{
			return Array.ConvertAll(browser.Rows(grid).ToArray(), row => row[1]);
		}

		[Fact]
		public void SearchFindsEstimatesByNameAndApplicationType()
		{
			Save("Searched alpha", "Residential Building", "R-3");
			Save("Searched beta", "Commercial Building", "R-3");
			Browser browser = new Browser();
			browser.Start("Job Estimation Search");
			// The lower-case "searched " matches both names, so the name search ignores case.
			browser.Press("Search", "view$ebName", "searched ");
			Assert.Equal(new[] { "Searched alpha", "Searched beta" }, Names(browser, "gdEstVal"));
			browser.Press("Search", "view$ebName", "searched", "view$ebApplType", "comm");
			Assert.Equal(new[] { "Searched beta" }, Names(browser, "gdEstVal"));
			// A search with no filters can list other tests' estimates too, so the test only
			// checks that both names are there.
			browser.Press("Search");
			Assert.Contains("Searched alpha", Names(browser, "gdEstVal"));
			Assert.Contains("Searched beta", Names(browser, "gdEstVal"));
		}

		[Fact]
		public void DeleteAsksThenDeletesTheEstimateWithItsLines()
		{
			// The GONE setup is made first so that the estimate's line can use it.
			Browser setups = ValuationSetupTests.ListWith("GONE");
			Save("Deleted estimate", "Residential Building", "GONE");

			Browser browser = new Browser();
			browser.Start("Job Estimation Search");
			browser.Press("Search", "view$ebName", "Deleted estimate");
			// Pressing delete with no row checked only shows a message.
			browser.Press("OnDeleteEstimatedValuation");
			Assert.Equal(new[] { "Select a record from the grid." }, browser.Messages);
			browser.Press("OnDeleteEstimatedValuation", "view$gdEstVal$row", "0");
			Assert.EndsWith("BldgEstimatedValuationDeleteConfirm.aspx", browser.Page);
			Assert.Contains("Delete selected estimated valuation?", browser.Html);
			// Cancel returns to the search with the estimate still listed.
			browser.Press("OnDeleteConfirmCancel");
			Assert.Single(browser.Rows("gdEstVal"));
			browser.Press("OnDeleteEstimatedValuation", "view$gdEstVal$row", "0");
			browser.Press("OnDeleteConfirmOK");
			Assert.Equal(new[] { "Job Estimation deleted successfully" }, browser.Messages);
			Assert.Empty(browser.Rows("gdEstVal"));

			// Once the estimate and its lines are deleted, nothing uses GONE, so its setup deletes
			// without a message.
			setups.Press("OnValuationSetupDelete", "GDBldgValuationSetup0$row", setups.RowOf("GDBldgValuationSetup0", "GONE").ToString());
			Assert.Empty(setups.Messages);
			Assert.Equal(-1, setups.RowOf("GDBldgValuationSetup0", "GONE"));
		}

		[Fact]
		public void PopupListsOnlyItsApplicationTypeAndSelectEndsIt()
		{
			Save("Popup residential", "Residential Building", "R-3");
			Save("Popup commercial", "Commercial Building", "R-3");
			Browser browser = new Browser();
			browser.Start("Commercial Building Job Estimations");
			browser.Press("Search", "view$ebName", "popup");
			// The popup lists only Commercial Building estimates, even though the name filter
			// matches both.
			Assert.Equal(new[] { "Popup commercial" }, Names(browser, "gdSearch"));
			browser.Press("Search");
			Assert.DoesNotContain("Popup residential", Names(browser, "gdSearch"));
			Assert.All(browser.Rows("gdSearch"), row => Assert.Equal("Commercial Building", row[2]));
			browser.Press("Select", "view$gdSearch$row", "0");
			// Selecting a row ends the popup at Default.aspx.
			Assert.Equal("Default.aspx", browser.Page);
		}
	}
}
