/*
 * Code-behind for a page that shows building valuation detail. The protected control fields bind
 * to controls of the same name in the page markup. The only logic sets the header title. OnInit
 * calls InitializeComponent, which sets the title and subscribes Page_Load, and Page_Load sets the
 * same title again when the page loads.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;

namespace Welririx.CDR.Building
{
	public class BldgEstimatedValuationInfoViewer : Welririx.UI.Web.Controls.InfoViewerPage
	{
		protected Welririx.UI.Web.Controls.EditBox EBName;
		protected Welririx.UI.Web.Controls.HTMLComments HTMLComments1;
		protected Welririx.UI.Web.Controls.Grid GDBldgEstimatedValuation0;
		protected Welririx.UI.Web.Controls.EditBox EBApplicationType;		
		protected Welririx.UI.Web.Controls.EditBox EBDeclaredValuation;
		protected Welririx.UI.Web.Controls.EditBox EBBuildingArea;
		protected Welririx.UI.Web.Controls.EditBox EBCalculatedValuation;
		protected Welririx.UI.Web.Controls.GroupBox GroupBox2;
		protected Welririx.UI.Web.Controls.GroupBox Groupbox1;
		protected Welririx.UI.Web.Controls.NavigationBar NBBldgEstimatedValuationInfoViewer;		

		private void Page_Load(object sender, System.EventArgs e)
		{
			HeaderTitle = "Building Valuation Detail InfoViewer";
		}
		override protected void OnInit(EventArgs e)
		{
			// This runs before base.OnInit so the Load handler is attached before the page
			// lifecycle reaches Load.
			InitializeComponent();
			base.OnInit(e);
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			HeaderTitle = "Building Valuation Detail InfoViewer";
			this.Load += new System.EventHandler(this.Page_Load);
		}
	}
}
