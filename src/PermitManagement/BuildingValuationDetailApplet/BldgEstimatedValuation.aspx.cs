/*
 * Code-behind for a building valuation page that declares its grid columns, edit boxes, comments
 * box and navigation bar, and sets the page header title. Initialization attaches the load
 * handler, and when the page loads it replaces the header title assigned during initialization.
 */
namespace Welririx.CDR.Building
{
	using System;
	using Welririx.UI.Web.Controls;
	using Welririx.Search;
	using Welririx.Core;
	using Welririx.Search.Xpressions;

	#region class BldgEstimatedValuation
	public class BldgEstimatedValuation: Page
  {
		protected GridColumn GDColValuationSetup;
		protected GridColumn GDColDeclaredValuation;
		protected GridColumn GDColComments;
		protected GridColumn GDColCalculatedValuation;
		protected GridColumn GDColEstimatedValuationDetailKey;
    protected NavigationBar NBBldgEstimatedValuation;
    protected EditBox EBApplicationType;
    protected EditBox EBBuildingArea;
    protected EditBox EBCalculatedValuation;
    protected EditBox EBDeclaredValuation;
    protected EditBox EBName;
    protected Grid GDBldgEstimatedValuation0;
    protected HTMLComments HTMLComments1;
    protected GroupBox GroupBox5;
		protected GridColumn GDColBuildingArea;
    
		#region Page_Load
		/// <summary>
		/// Runs after InitializeComponent, so this title overwrites the applet name set there.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			HeaderTitle = "Job Estimation";
		}
		#endregion

		#region OnInit
		protected override void OnInit(EventArgs e)
		{
			// Must run before the page loads, or Page_Load is never attached.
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
