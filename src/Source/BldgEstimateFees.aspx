<%@ Page Language="C#" Inherits="Welririx.CDR.Building.BldgEstimateFees" %>
<html><body><form id="Form1" runat="server">
	<h3><wx:Label id="lbTitle" runat="server" Text="Estimated Fees" /></h3>
	<wx:Grid id="gFees" runat="server" Bind="BuildingApplication.Application.Fees">
		<wx:GridColumn id="GDColFee" runat="server" Bind="Fee.Description" Header="Fee" />
		<wx:GridColumn id="GDColAmount" runat="server" Bind="Fee.TotalAmount" Header="Amount" />
	</wx:Grid>
	<p>Total <wx:EditBox id="ebUnpaidFees" runat="server" ReadOnly="true" /></p>
	<wx:NavigationBar id="NBBldgEstimateFees" runat="server" />
	<wx:Button id="button1" runat="server" Text="Close" Method="__Close" />
</form></body></html>
