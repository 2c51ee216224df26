<%@ Page Language="C#" Inherits="Welririx.CDR.Building.BldgEstimatedValuationDetail" %>
<html><body><form id="Form1" runat="server">
	<wx:GroupBox id="GroupBox5" runat="server" GroupingText="Valuation Setup">
		<p>Use Group <wx:EditBox id="EBUseGroup" runat="server" Bind="EstimatedValuationDetail.ValuationSetup.UseGroup.Code" Required="true" ChangeMethod="OnValuationSetupChange" PopupMethod="OnValuationSetupPopup" /></p>
		<p>Construction Type <wx:EditBox id="EBConstructionType" runat="server" Bind="EstimatedValuationDetail.ValuationSetup.ConstructionType.Code" Required="true" ChangeMethod="OnValuationSetupChange" /></p>
		<p>Modifier <wx:EditBox id="ebModifier" runat="server" Bind="EstimatedValuationDetail.ValuationSetup.ValuationModifier.Code" Required="true" ChangeMethod="OnValuationSetupChange" /></p>
		<p>Multiplier <wx:EditBox id="EBMultiplier" runat="server" Bind="EstimatedValuationDetail.ValuationSetup.Multiplier" ReadOnly="true" /></p>
	</wx:GroupBox>
	<p>Description <wx:EditBox id="ebDescription" runat="server" Bind="EstimatedValuationDetail.Description" /></p>
	<p>Building Area <wx:EditBox id="EBBuildingArea" runat="server" Bind="EstimatedValuationDetail.BuildingArea" Required="true" ChangeMethod="OnAreaChange" /></p>
	<p>Calculated Valuation <wx:EditBox id="EBCalculatedValuation" runat="server" Bind="EstimatedValuationDetail.CalculatedValuation" ReadOnly="true" /></p>
	<p>Comments <wx:HTMLComments id="HTMLComments1" runat="server" Bind="EstimatedValuationDetail.Comments" /></p>
	<wx:NavigationBar id="NBBldgEstimatedValuationDetail" runat="server" Buttons="Save=OnEstimatedValuationDetailSave;Close=OnCloseEstimatedValuationDetail" />
</form></body></html>
