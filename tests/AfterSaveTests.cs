/*
 * Drives a saved job estimation onward. Each test saves an estimate with SavedEstimate and reads
 * its number with Number. It then presses buttons on the after-save page to copy the estimate, to
 * start a building application, or to open the info viewer. Browser.Press posts only the fields
 * passed to it, so the name and application type are sent again wherever a page needs them. The
 * expected amounts come from the first line, R-3 V-B STD, valued at 12050 for an area of 100.
 */
using System;
using System.Text.RegularExpressions;
using Xunit;

namespace Welririx.CDR.Building.Tests
{
	/// <summary>
	/// What follows a saved job estimation, the info viewer and the building application.
	/// </summary>
	public class AfterSaveTests
	{
		/// <summary>
		/// Id of the grid that lists the estimate's lines; Rows, RowOf and KeyOf find the grid by
		/// this id.
		/// </summary>
		private const string Lines = "GDBldgEstimatedValuation0";

		/// <summary>
		/// Opens a Residential estimate and always adds an R-3 V-B STD line of area 100 first. It
		/// then adds any further lines and saves, leaving the browser on the page the save leads
		/// to.
		/// </summary>
		private static Browser SavedEstimate(string name, params string[][] moreLines)
		{
			Browser browser = EstimationTests.NewEstimate(name, "Residential");
			EstimationTests.AddLine(browser, EstimationTests.Line("R-3", "V-B", "STD", "100"));
			foreach (string[] line in moreLines)
			{
				EstimationTests.AddLine(browser, line);
			}
			// The type is posted as the full name the popup filled in, because Press carries no
			// earlier field values.
			browser.Press("EstimatedValuationSave", "EBName", name, "EBApplicationType", "Residential Building");
			return browser;
		}

		/// <summary>
		/// Gives the digits after "job estimation #" on the page, or an empty string when the page
		/// shows no number.
		/// </summary>
		private static string Number(Browser browser)
		{
			return Regex.Match(browser.Html, "job estimation #(\\d+)").Groups[1].Value;
		}

		[Fact]
		public void NewEstimatesStartEmptyOrAsACopyThatSavesUnderANewNumber()
		{
			Browser browser = SavedEstimate("Copied house");
			string number = Number(browser);
			browser.Press("NewEstimateSameInfo");
			Assert.EndsWith("BldgEstimatedValuation.aspx", browser.Page);
			Assert.Equal("Copied house", browser.Value("EBName"));
			Assert.Equal("Residential Building", browser.Value("EBApplicationType"));
			Assert.Equal("R-3", browser.Rows(Lines)[0][0]);
			browser.Press("EstimatedValuationSave", "EBName", "Copied house", "EBApplicationType", "Residential Building");
			Assert.NotEqual(number, Number(browser));
			// If both reads failed, both would be empty and the line above would already fail. A
			// failed second read alone would pass that line, so this check catches it.
			Assert.NotEqual("", Number(browser));

			browser.Press("NewEstimate");
			Assert.EndsWith("BldgEstimatedValuation.aspx", browser.Page);
			Assert.Equal("", browser.Value("EBName"));
			Assert.Empty(browser.Rows(Lines));
		}

		[Fact]
		public void StartApplicationShowsTheTypeValuationsAndEstimate()
		{
			Browser browser = SavedEstimate("Application house", EstimationTests.Line("B", "II-B", "STD", "20"));
			string number = Number(browser);
			browser.Press("StartApplication");
			Assert.EndsWith("BuildingApplication.aspx", browser.Page);
			Assert.Contains("From job estimation #" + number, browser.Html);
			Assert.Contains(">Residential Building<", browser.Html);
			// 12050 for 100 and 3000 for 20 are rates of 120.5 and 150 per unit of area. On this
			// page the amounts are shown with four decimals.
			Assert.Equal(new[] { "R-3", "V-B", "STD", "100", "12050.0000" }, browser.Rows("gValuations")[0]);
			Assert.Equal(new[] { "B", "II-B", "STD", "20", "3000.0000" }, browser.Rows("gValuations")[1]);
		}

		[Fact]
		public void InfoViewerSavesTheEstimateAndStartsItsApplication()
		{
			Browser browser = SavedEstimate("Viewed house");
			browser.Press("OnEstimatedValuationViewer");
			Assert.EndsWith("BldgEstimatedValuationInfoViewer.aspx", browser.Page);
			Assert.Equal("Viewed house", browser.Value("EBName"));
			Assert.Single(browser.Rows(Lines));
			// Renames the estimate and sets its comments in one save; the textarea check below
			// confirms the comment was stored.
			browser.Press("SaveEstimatedValuation", "EBName", "Viewed house, renamed", "HTMLComments1", "corner lot");
			Assert.Equal(new[] { "Record updated successfully." }, browser.Messages);
			Assert.Matches("<textarea[^>]*id=\"(\\w+_)?HTMLComments1\">\r?\ncorner lot</textarea>", browser.Html);
			browser.Press("OnEstimateFees", "EBName", "Viewed house, renamed");
			// The fee for the renamed estimate, whose only line is valued at 12050.
			Assert.Equal(215.375m, decimal.Parse(browser.Value("ebUnpaidFees")));
			// Leaves the fee page, so the next press is posted from the page it returns to.
			browser.Press("__Close");
			browser.Press("OnStartApplication", "EBName", "Viewed house, renamed");
			Assert.EndsWith("BuildingApplication.aspx", browser.Page);
		}

		[Fact]
		public void InfoViewerLinesAreStoredAtOnceWithTheTotals()
		{
			Browser browser = SavedEstimate("Stored lines");
			browser.Press("OnEstimatedValuationViewer");
			browser.Press("OnEstimatedValuationDetailAdd", "EBName", "Stored lines");
			Assert.EndsWith("BldgEstimatedValuationDetail.aspx", browser.Page);
			browser.Press("OnValuationSetupChange", EstimationTests.Line("B", "II-B", "STD", "10"));
			browser.Press("OnEstimatedValuationDetailSave", EstimationTests.Line("B", "II-B", "STD", "10"));
			Assert.EndsWith("BldgEstimatedValuationInfoViewer.aspx", browser.Page);
			Assert.Equal(2, browser.Rows(Lines).Count);
			// 13550 is 12050 for R-3 plus 1500 for B at area 10. The area box shows the total area
			// of the lines, 100 + 10.
			Assert.Equal(13550m, decimal.Parse(browser.Value("EBCalculatedValuation")));
			Assert.Equal("110", browser.Value("EBBuildingArea"));

			// The key comes from the Edit button of the B row. The detail page it opens shows only
			// that line's area, 10.
			browser.Press("OnEstimatedValuationDetailUpdate|" + browser.KeyOf(Lines, "B"), "EBName", "Stored lines");
			Assert.Equal("10", browser.Value("EBBuildingArea"));
			// Closing without saving discards the 99, so the viewer's total area stays 110.
			browser.Press("OnCloseEstimatedValuationDetail", EstimationTests.Line("B", "II-B", "STD", "99"));
			Assert.Equal("110", browser.Value("EBBuildingArea"));

			// The row index of the R-3 line is posted as the checked box. The remaining B line
			// leaves 1500, and the fee is worked out from that.
			browser.Press("OnEstimatedValuationDetailDelete", Lines + "$row", browser.RowOf(Lines, "R-3").ToString(), "EBName", "Stored lines");
			Assert.Equal(1500m, decimal.Parse(browser.Value("EBCalculatedValuation")));
			browser.Press("OnEstimateFees", "EBName", "Stored lines");
			Assert.Equal(136.25m, decimal.Parse(browser.Value("ebUnpaidFees")));
		}
	}
}
