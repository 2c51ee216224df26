<%@ Control Language="C#" Inherits="Welririx.CDR.Building.BldgValuationSetupPopup" %>
<p>Use Group <wx:EditBox id="ebUseGroup" runat="server" Bind="ValuationUseGroup.Code" />
Construction Type <wx:EditBox id="ebConstType" runat="server" Bind="ConstructionType.Code" />
Modifier <wx:EditBox id="ebModifier" runat="server" Bind="ValuationModifier.Code" />
<wx:CheckBox id="ckEffectiveOnly" runat="server" Checked="true" Text="Effective only" /></p>
<wx:SearchGridLayout id="RG" runat="server" />
<wx:Grid id="gdSearch" runat="server" Bind="SearchResults" RowType="Welririx.CDR.ValuationSetup">
	<wx:GridColumn id="colKey" runat="server" Bind="ValuationSetup.ValuationSetupKey" IsKey="true" Hidden="true" />
	<wx:GridColumn id="colUseGroup" runat="server" Bind="ValuationSetup.UseGroup.Code" Header="Use Group" />
	<wx:GridColumn id="colConstructionType" runat="server" Bind="ValuationSetup.ConstructionType.Code" Header="Construction Type" />
	<wx:GridColumn id="colModifier" runat="server" Bind="ValuationSetup.ValuationModifier.Code" Header="Modifier" />
	<wx:GridColumn id="colMultiplier" runat="server" Bind="ValuationSetup.Multiplier" Header="Multiplier" />
	<wx:GridColumn id="colEffectiveDate" runat="server" Bind="ValuationSetup.EffectiveDate" Header="Effective Date" />
	<wx:GridColumn id="colExpireDate" runat="server" Bind="ValuationSetup.ExpireDate" Header="Expire Date" />
</wx:Grid>
