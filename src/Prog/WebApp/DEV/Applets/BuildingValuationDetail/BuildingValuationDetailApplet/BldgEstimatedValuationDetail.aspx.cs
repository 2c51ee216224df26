using System;
using Welririx.UI.Web.Controls;

namespace Welririx.CDR.Building
{
	public class BldgEstimatedValuationDetail : Welririx.UI.Web.Controls.Page
	{

		protected Welririx.UI.Web.Controls.NavigationBar NBBldgEstimatedValuationDetail;
		protected Welririx.UI.Web.Controls.EditBox EBBuildingArea;
		protected Welririx.UI.Web.Controls.EditBox EBUseGroup;
		protected Welririx.UI.Web.Controls.EditBox EBConstructionType;
		protected Welririx.UI.Web.Controls.EditBox EBMultiplier;
		protected Welririx.UI.Web.Controls.HTMLComments HTMLComments1;
		protected Welririx.UI.Web.Controls.GroupBox GroupBox5;
		protected Welririx.UI.Web.Controls.EditBox ebDescription;
		protected Welririx.UI.Web.Controls.EditBox ebModifier;
		protected Welririx.UI.Web.Controls.EditBox EBCalculatedValuation;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Put user code to initialize the page here
			this.HeaderTitle = "Job Estimation Detail";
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

			this.Load += new System.EventHandler(this.Page_Load);

		}
	}
}
