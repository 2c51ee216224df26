namespace Welririx.CDR.Building
{
	using System;
	using System.ComponentModel;
	using Welririx.UI.Web;
	using Welririx.UI.Web.Controls;
	using Welririx.CDR;
	using Welririx.Core;

	public class BldgValuationSetupDetail : Welririx.UI.Web.Controls.Page
	{
		protected Welririx.UI.Web.Controls.EditBox EBUseGroup;
		protected Welririx.UI.Web.Controls.EditBox EBConstructionType;
		protected Welririx.UI.Web.Controls.EditBox EBValuationModifier;
  		protected Welririx.UI.Web.Controls.EditBox EBMultiplier;
		protected Welririx.UI.Web.Controls.EditBox ebEffectiveDate;
		protected Welririx.UI.Web.Controls.EditBox ebExpireDate;
		protected Welririx.UI.Web.Controls.DropDownBox ddbUseSF;
		protected Welririx.UI.Web.Controls.NavigationBar NBBldgValuationSetupDetail;

		private void Page_Load(object sender, System.EventArgs e)
		{
			this.HeaderTitle = "Building Valuation Setup";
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
