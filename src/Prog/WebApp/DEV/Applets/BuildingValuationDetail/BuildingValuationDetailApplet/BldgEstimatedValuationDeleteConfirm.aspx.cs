using System;
using Welririx.UI.Web.Controls;

namespace Welririx.CDR.Building
{
 public class BldgEstimatedValuationDeleteConfirm : Welririx.UI.Web.Controls.Page
	{
		protected Welririx.UI.Web.Controls.NavigationBar NavigationBar1;
		protected Welririx.UI.Web.Controls.TextButton tbEstDeleteConfirm;
		protected Welririx.UI.Web.Controls.GroupBox GroupBox1;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Put user code to initialize the page here
      this.HeaderTitle = "BuildingValuationDetailApplet";
		}

		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
      this.HeaderTitle = "BuildingValuationDetailApplet";
			this.Load += new System.EventHandler(this.Page_Load);
		}		
	}
}
