<%@ Control Language="C#" Inherits="System.Web.UI.UserControl" %>
<p>Application Type <wx:EditBox id="ebApplicationType" runat="server" Bind="ApplicationType.ApplicationType" /></p>
<wx:SearchGridLayout id="RG" runat="server" />
<wx:Grid id="gdSearch" runat="server" Bind="SearchResults" RowType="Welririx.CDR.Building.ApplicationType">
	<wx:GridColumn id="colKey" runat="server" Bind="ApplicationType.ApplicationTypeKey" IsKey="true" Hidden="true" />
	<wx:GridColumn id="colName" runat="server" Bind="ApplicationType.ApplicationType" Header="Application Type" />
	<wx:GridColumn id="colUseEstimation" runat="server" Bind="ApplicationType.UseEstimation" Header="Job Estimation" />
</wx:Grid>
