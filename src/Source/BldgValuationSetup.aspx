<%@ Page Language="C#" Inherits="Welririx.CDR.Building.BldgValuationSetup" %>
<html><body><form id="Form1" runat="server">
	<wx:NavigationBar id="NBBldgValuationSetup" runat="server" />
	<wx:Grid id="GDBldgValuationSetup0" runat="server" Bind="ValuationSetups" AddMethod="OnValuationSetupAdd" EditMethod="OnValuationSetupUpdate" DeleteMethod="OnValuationSetupDelete">
		<wx:GridColumn id="GDColValuationSetupKey" runat="server" Bind="ValuationSetup.ValuationSetupKey" IsKey="true" Hidden="true" />
		<wx:GridColumn id="GDColUseGroup" runat="server" Bind="ValuationSetup.UseGroup.Code" Header="Use Group" />
		<wx:GridColumn id="GDColConstructionType" runat="server" Bind="ValuationSetup.ConstructionType.Code" Header="Construction Type" />
		<wx:GridColumn id="GDColValuationModifier" runat="server" Bind="ValuationSetup.ValuationModifier.Code" Header="Valuation Modifier" />
		<wx:GridColumn id="GDColMultiplier" runat="server" Bind="ValuationSetup.Multiplier" Header="Multiplier" />
		<wx:GridColumn id="GDColUseSF" runat="server" Bind="ValuationSetup.UseSquareFootage" Header="Use Square Footage" />
		<wx:GridColumn id="GDColEffectiveDate" runat="server" Bind="ValuationSetup.EffectiveDate" Header="Effective Date" />
		<wx:GridColumn id="GDColExpireDate" runat="server" Bind="ValuationSetup.ExpireDate" Header="Expire Date" />
	</wx:Grid>
</form></body></html>
