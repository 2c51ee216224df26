<%@ Page Language="C#" Inherits="Welririx.CDR.Building.BldgEstimatedValuationInfoViewer" %>
<html><body><form id="Form1" runat="server">
	<wx:GroupBox id="Groupbox1" runat="server" GroupingText="Job Estimation">
		<p>Number <wx:Label runat="server" Bind="EstimatedValuation.EstimatedValuationKey" /></p>
		<p>Name <wx:EditBox id="EBName" runat="server" Bind="EstimatedValuation.Name" Required="true" /></p>
		<p>Application Type <wx:EditBox id="EBApplicationType" runat="server" Bind="EstimatedValuation.ApplicationType.ApplicationType" ReadOnly="true" /></p>
		<p>Declared Valuation <wx:EditBox id="EBDeclaredValuation" runat="server" Bind="EstimatedValuation.DeclaredValuation" /></p>
		<p>Building Area <wx:EditBox id="EBBuildingArea" runat="server" Bind="EstimatedValuation.BuildingArea" ReadOnly="true" /></p>
		<p>Calculated Valuation <wx:EditBox id="EBCalculatedValuation" runat="server" Bind="EstimatedValuation.CalculatedValuation" ReadOnly="true" /></p>
		<p>Comments <wx:HTMLComments id="HTMLComments1" runat="server" Bind="EstimatedValuation.Comments" /></p>
	</wx:GroupBox>
	<wx:GroupBox id="GroupBox2" runat="server" GroupingText="Lines">
		<wx:Grid id="GDBldgEstimatedValuation0" runat="server" Bind="EstimatedValuation.EstimatedValuationDetails" AddMethod="OnEstimatedValuationDetailAdd" EditMethod="OnEstimatedValuationDetailUpdate" DeleteMethod="OnEstimatedValuationDetailDelete">
			<wx:GridColumn id="GDColEstimatedValuationDetailKey" runat="server" Bind="EstimatedValuationDetail.EstimatedValuationDetailKey" IsKey="true" Hidden="true" />
			<wx:GridColumn runat="server" Bind="EstimatedValuationDetail.ValuationSetup.UseGroup.Code" Header="Use Group" />
			<wx:GridColumn runat="server" Bind="EstimatedValuationDetail.ValuationSetup.ConstructionType.Code" Header="Construction Type" />
			<wx:GridColumn runat="server" Bind="EstimatedValuationDetail.ValuationSetup.ValuationModifier.Code" Header="Modifier" />
			<wx:GridColumn runat="server" Bind="EstimatedValuationDetail.Description" Header="Description" />
			<wx:GridColumn runat="server" Bind="EstimatedValuationDetail.BuildingArea" Header="Area" />
			<wx:GridColumn runat="server" Bind="EstimatedValuationDetail.CalculatedValuation" Header="Calculated Valuation" />
		</wx:Grid>
	</wx:GroupBox>
	<wx:NavigationBar id="NBBldgEstimatedValuationInfoViewer" runat="server" Buttons="Save=SaveEstimatedValuation;Estimate Fees=OnEstimateFees;Start Application=OnStartApplication" />
</form></body></html>
