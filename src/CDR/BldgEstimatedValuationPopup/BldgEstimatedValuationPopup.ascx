<%@ Control Language="C#" Inherits="Welririx.CDR.Building.BldgEstimatedValuationPopup" %>
<p>Name <wx:EditBox id="ebName" runat="server" Bind="EstimatedValuation.Name" /></p>
<wx:SearchGridLayout id="RG" runat="server" />
<wx:Grid id="gdSearch" runat="server" Bind="SearchResults" RowType="Welririx.CDR.Building.EstimatedValuation">
	<wx:GridColumn id="colKey" runat="server" Bind="EstimatedValuation.EstimatedValuationKey" Header="Number" IsKey="true" />
	<wx:GridColumn id="colName" runat="server" Bind="EstimatedValuation.Name" Header="Name" />
	<wx:GridColumn id="colApplicationType" runat="server" Bind="EstimatedValuation.ApplicationType.ApplicationType" Header="Application Type" />
</wx:Grid>
