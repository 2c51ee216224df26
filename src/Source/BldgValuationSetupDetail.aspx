<%@ Page Language="C#" Inherits="Welririx.CDR.Building.BldgValuationSetupDetail" %>
<html><body><form id="Form1" runat="server">
	<p>Use Group <wx:EditBox id="EBUseGroup" runat="server" Bind="ValuationSetup.UseGroup.Code" Required="true" /></p>
	<p>Construction Type <wx:EditBox id="EBConstructionType" runat="server" Bind="ValuationSetup.ConstructionType.Code" Required="true" /></p>
	<p>Valuation Modifier <wx:EditBox id="EBValuationModifier" runat="server" Bind="ValuationSetup.ValuationModifier.Code" Required="true" /></p>
	<p>Multiplier <wx:EditBox id="EBMultiplier" runat="server" Bind="ValuationSetup.Multiplier" Required="true" /></p>
	<p>Use Square Footage <wx:DropDownBox id="ddbUseSF" runat="server" Bind="ValuationSetup.UseSquareFootage">
		<asp:ListItem Value="True">Yes</asp:ListItem>
		<asp:ListItem Value="False">No</asp:ListItem>
	</wx:DropDownBox></p>
	<p>Effective Date <wx:EditBox id="ebEffectiveDate" runat="server" Bind="ValuationSetup.EffectiveDate" /></p>
	<p>Expire Date <wx:EditBox id="ebExpireDate" runat="server" Bind="ValuationSetup.ExpireDate" /></p>
	<wx:NavigationBar id="NBBldgValuationSetupDetail" runat="server" Buttons="Save=OnValuationSetupSave" />
</form></body></html>
