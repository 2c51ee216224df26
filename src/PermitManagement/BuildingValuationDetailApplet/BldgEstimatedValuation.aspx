<%@ Page Language="C#" Inherits="Welririx.CDR.Building.BldgEstimatedValuation" %>
<html><body><form id="Form1" runat="server">
	<wx:GroupBox id="GroupBox5" runat="server" GroupingText="Job Estimation">
		<p>Name <wx:EditBox id="EBName" runat="server" Bind="EstimatedValuation.Name" Required="true" /></p>
		<p>Application Type <wx:EditBox id="EBApplicationType" runat="server" Bind="EstimatedValuation.ApplicationType.ApplicationType" Required="true" PopupMethod="APTypePopupSearch" /></p>
		<p>Declared Valuation <wx:EditBox id="EBDeclaredValuation" runat="server" Bind="EstimatedValuation.DeclaredValuation" /></p>
		<p>Building Area <wx:EditBox id="EBBuildingArea" runat="server" Bind="EstimatedValuation.BuildingArea" ReadOnly="true" /></p>
		<p>Calculated Valuation <wx:EditBox id="EBCalculatedValuation" runat="server" Bind="EstimatedValuation.CalculatedValuation" ReadOnly="true" /></p>
		<p>Comments <wx:HTMLComments id="HTMLComments1" runat="server" Bind="EstimatedValuation.Comments" /></p>
	</wx:GroupBox>
	<wx:Grid id="GDBldgEstimatedValuation0" runat="server" Bind="EstimatedValuation.EstimatedValuationDetails" AddMethod="OnEstimatedValuationDetailAdd" EditMethod="OnEstimatedValuationDetailUpdate" DeleteMethod="OnEstimatedValuationDetailDelete">
		<wx:GridColumn id="GDColEstimatedValuationDetailKey" runat="server" Bind="EstimatedValuationDetail.EstimatedValuationDetailKey" IsKey="true" Hidden="true" />
		<wx:GridColumn id="GDColValuationSetup" runat="server" Bind="EstimatedValuationDetail.ValuationSetup.UseGroup.Code" Header="Use Group" />
		<wx:GridColumn runat="server" Bind="EstimatedValuationDetail.ValuationSetup.ConstructionType.Code" Header="Construction Type" />
		<wx:GridColumn runat="server" Bind="EstimatedValuationDetail.ValuationSetup.ValuationModifier.Code" Header="Modifier" />
		<wx:GridColumn id="GDColDeclaredValuation" runat="server" Bind="EstimatedValuationDetail.Description" Header="Description" />
		<wx:GridColumn id="GDColBuildingArea" runat="server" Bind="EstimatedValuationDetail.BuildingArea" Header="Area" />
		<wx:GridColumn id="GDColCalculatedValuation" runat="server" Bind="EstimatedValuationDetail.CalculatedValuation" Header="Calculated Valuation" />
		<wx:GridColumn id="GDColComments" runat="server" Bind="EstimatedValuationDetail.Comments" Header="Comments" />
	</wx:Grid>
	<wx:NavigationBar id="NBBldgEstimatedValuation" runat="server" Buttons="Save=EstimatedValuationSave" />
</form></body></html>
