namespace Welririx.CDR.Building
{
	using System;
	using System.ComponentModel;
	using Welririx.UI.Web;
	using Welririx.UI.Web.Controls;
	using Welririx.CDR;
	using Welririx.Core;

	public class BldgEstimateFees : Welririx.UI.Web.Controls.Page
	{
		protected Welririx.UI.Web.Controls.Grid gFees;
		protected Welririx.UI.Web.Controls.Label lbTitle;
		protected Welririx.UI.Web.Controls.EditBox ebUnpaidFees; 
		protected Welririx.UI.Web.Controls.Button button1;
		protected Welririx.UI.Web.Controls.NavigationBar NBBldgEstimateFees;

		private void Page_Load(object sender, System.EventArgs e)
		{
			this.HeaderTitle = "BuildingValuationDetailApplet";
		}

		#region Web Form Designer generated code
		/// <summary>
		/// Raises OnInit event
		/// </summary>
		/// <param name="e">Event Arguments</param>
		protected override void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		///Required method for Designer support - do not modify
		///the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.HeaderTitle = "BuildingValuationDetailApplet";
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
