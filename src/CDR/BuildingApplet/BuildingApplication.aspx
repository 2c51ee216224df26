<%@ Page Language="C#" Inherits="Welririx.UI.Web.Controls.Page" %>
<html><body><form id="Form1" runat="server">
	<h3>Building Application</h3>
	<p><wx:Label id="lbEstimatedValuation" runat="server" /></p>
	<p>Application Type <wx:Label id="lbApplicationType" runat="server" Bind="BuildingApplication.ApplicationType.ApplicationType" /></p>
	<wx:Grid id="gValuations" runat="server" Bind="BuildingApplication.Valuations">
		<wx:GridColumn runat="server" Bind="Valuation.ValuationSetup.UseGroup.Code" Header="Use Group" />
		<wx:GridColumn runat="server" Bind="Valuation.ValuationSetup.ConstructionType.Code" Header="Construction Type" />
		<wx:GridColumn runat="server" Bind="Valuation.ValuationSetup.ValuationModifier.Code" Header="Modifier" />
		<wx:GridColumn runat="server" Bind="Valuation.BuildingArea" Header="Area" />
		<wx:GridColumn runat="server" Bind="Valuation.CalculatedValuation" Header="Calculated Valuation" />
	</wx:Grid>
</form></body></html>
