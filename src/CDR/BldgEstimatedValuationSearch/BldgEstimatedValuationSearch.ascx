<%@ Control Language="C#" Inherits="Welririx.CDR.Building.BldgEstimatedValuationSearch" %>
<wx:GroupBox id="gbSearchCriteria" runat="server" GroupingText="Search Criteria">
	Name <wx:EditBox id="ebName" runat="server" Bind="EstimatedValuation.Name" />
	Application Type <wx:EditBox id="ebApplType" runat="server" Bind="EstimatedValuation.ApplicationType.ApplicationType" />
</wx:GroupBox>
<wx:SearchGridLayout id="RG" runat="server" />
<wx:Grid id="gdEstVal" runat="server" Bind="SearchResults" RowType="Welririx.CDR.Building.EstimatedValuation">
	<wx:GridColumn id="colKey" runat="server" Bind="EstimatedValuation.EstimatedValuationKey" Header="Number" IsKey="true" />
	<wx:GridColumn id="colName" runat="server" Bind="EstimatedValuation.Name" Header="Name" />
	<wx:GridColumn id="colApplicationType" runat="server" Bind="EstimatedValuation.ApplicationType.ApplicationType" Header="Application Type" />
	<wx:GridColumn id="colCalculatedValuation" runat="server" Bind="EstimatedValuation.CalculatedValuation" Header="Calculated Valuation" />
</wx:Grid>
<wx:NavigationBar id="nbSearchBldgAppl" runat="server" Buttons="Delete=OnDeleteEstimatedValuation" />
