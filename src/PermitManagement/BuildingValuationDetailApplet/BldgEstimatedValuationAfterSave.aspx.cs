/*
 * Code-behind for a building valuation page that declares a fees grid, an unpaid-fees edit box,
 * text templates and a navigation bar. Initialization attaches the load handler, and on load the
 * header title is set again to the name assigned during initialization.
 */
namespace Welririx.CDR.Building
{
	using System;
	using Welririx.UI.Web.Controls;
	using Welririx.Search;
	using Welririx.Core;
	using Welririx.Search.Xpressions;

	#region class BldgEstimatedValuationAfterSave
	public class BldgEstimatedValuationAfterSave: Page
	{
    protected TextTemplate TextTemplate1;
    protected TextTemplate TextTemplate2;
    protected TextTemplate Texttemplate3;
    protected GroupBox GroupBox1;
    protected EditBox ebUnpaidFees;
    protected Grid gFees;
    protected TextTemplate ttTitle;
    protected NavigationBar NBBldgEstimatedValuationAfterSave;
    
		#region Page_Load
		private void Page_Load(object sender, System.EventArgs e)
		{
			HeaderTitle = "BuildingValuationDetailApplet";
		}
		#endregion

		#region OnInit
		protected override void OnInit(EventArgs e)
		{
			// Attaches Page_Load before the base initialization continues.
			InitializeComponent();
			base.OnInit(e);
		}
		#endregion

		#region InitializeComponent
		private void InitializeComponent()
		{
			// Do not change the HeaderTitle property.  The header content will be generated at run time.
			HeaderTitle = "BuildingValuationDetailApplet";
			this.Load += new EventHandler(this.Page_Load);
		}
		#endregion
	}
	#endregion
}
