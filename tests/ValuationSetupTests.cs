/*
 * Checks the valuation setup list and its detail page. OpenList starts the list from the menu, and
 * Setup builds the fields one setup posts. ListWith adds a setup so that estimation and search
 * tests can make a line use it, or delete it. The tests cover the reference rows, adding,
 * duplicate codes, field checks, update and delete.
 */
using System;
using Xunit;

namespace Welririx.CDR.Building.Tests
{
	/// <summary>
	/// The valuation setups, through BldgValuationSetupApplet as the host drives it.
	/// </summary>
	public class ValuationSetupTests
	{
		/// <summary>
		/// Id of the setup grid. Row cells 0 to 3 are the use group, construction type, modifier
		/// and multiplier.
		/// </summary>
		private const string Grid = "GDBldgValuationSetup0";

		private static Browser OpenList()
		{
			Browser browser = new Browser();
			browser.Start("Building and Project Valuation Setup");
			return browser;
		}

		/// <summary>
		/// The list of setups after one of that use group (V-B, STD, multiplier 10) is added.
		/// </summary>
		internal static Browser ListWith(string useGroup)
		{
			Browser browser = OpenList();
			browser.Press("OnValuationSetupAdd");
			// Adds the setup with a multiplier of 10 and the square-foot box set to True.
			browser.Press("OnValuationSetupSave", Setup(useGroup, "V-B", "STD", "10"));
			return browser;
		}

		private static string[] Setup(string useGroup, string constructionType, string modifier, string multiplier)
		{
			return new string[] { "EBUseGroup", useGroup, "EBConstructionType", constructionType, "EBValuationModifier", modifier, "EBMultiplier", multiplier, "ddbUseSF", "True" };
		}

		[Fact]
		public void ListShowsTheReferenceSetups()
		{
			Browser browser = OpenList();
			Assert.EndsWith("BldgValuationSetup.aspx", browser.Page);
			Assert.Contains(browser.Rows(Grid), row => row[0] == "B" && row[1] == "II-B" && row[2] == "STD" && row[3] == "150.00");
		}

		[Fact]
		public void AddShowsTheNewSetupAndRefusesTheSameCodesAgain()
		{
			Browser browser = OpenList();
			browser.Press("OnValuationSetupAdd");
			Assert.EndsWith("BldgValuationSetupDetail.aspx", browser.Page);
			browser.Press("OnValuationSetupSave", Setup("ADD-1", "V-A", "STD", "88.25"));
			Assert.EndsWith("BldgValuationSetup.aspx", browser.Page);
			Assert.Contains(browser.Rows(Grid), row => row[0] == "ADD-1" && row[3] == "88.25");

			browser.Press("OnValuationSetupAdd");
			// The lower-case "add-1" is refused as a duplicate, so codes are compared without
			// regard to case.
			browser.Press("OnValuationSetupSave", Setup("add-1", "V-A", "STD", "10"));
			Assert.Contains("Building and Project Valuation Setup already exists.", browser.Messages);
			// After __Close, only one ADD-1 row is listed.
			browser.Press("__Close");
			Assert.Single(browser.Rows(Grid), row => row[0] == "ADD-1");
		}

		[Fact]
		public void SaveChecksRequiredAndTypedFields()
		{
			Browser browser = OpenList();
			browser.Press("OnValuationSetupAdd");
			browser.Press("OnValuationSetupSave", Setup("", "V-A", "STD", "many"));
			Assert.EndsWith("BldgValuationSetupDetail.aspx", browser.Page);
			// Shows the required message for the empty use group and the invalid message for
			// "many", in that order.
			Assert.Equal(new[] { "This field is required.", "This is not a valid value." }, browser.Messages);
			// The rejected text stays in the box.
			Assert.Equal("many", browser.Value("EBMultiplier"));
		}

		[Fact]
		public void UpdateChangesTheSetupButNotIntoAnotherOnesCodes()
		{
			Browser browser = ListWith("UPD-1");
			// The key stays the same through an update, so it is reused for the second update
			// below.
			int key = browser.KeyOf(Grid, "UPD-1");
			browser.Press("OnValuationSetupUpdate|" + key);
			Assert.Equal("UPD-1", browser.Value("EBUseGroup"));
			Assert.Equal("10", browser.Value("EBMultiplier"));
			browser.Press("OnValuationSetupSave", Setup("UPD-1", "V-A", "STD", "12.5"));
			Assert.Contains(browser.Rows(Grid), row => row[0] == "UPD-1" && row[3] == "12.5");

			browser.Press("OnValuationSetupUpdate|" + key);
			// Changing the codes to those of the reference B II-B STD row is refused.
			browser.Press("OnValuationSetupSave", Setup("B", "II-B", "STD", "12.5"));
			Assert.Contains("Building and Project Valuation Setup already exists.", browser.Messages);
		}

		[Fact]
		public void DeleteRemovesTheCheckedRowAndNeedsOne()
		{
			Browser browser = OpenList();
			// With no row checked, the delete fails with a message about the missing deleted keys.
			browser.Press("OnValuationSetupDelete");
			Assert.Contains("Could not find grid or grids deleted keys in control list", browser.Messages);

			browser = ListWith("DEL-1");
			// RowOf gives the index that is posted as the checked box; after the delete, RowOf
			// returns -1.
			browser.Press("OnValuationSetupDelete", Grid + "$row", browser.RowOf(Grid, "DEL-1").ToString());
			Assert.Equal(-1, browser.RowOf(Grid, "DEL-1"));
		}
	}
}
