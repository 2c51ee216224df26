<%@ Page Language="C#" Inherits="Welririx.CDR.Building.BldgEstimatedValuationAfterSave" %>
<html><body><form id="Form1" runat="server">
	<h3><wx:TextTemplate id="ttTitle" runat="server"><wx:Label runat="server" /><wx:Label runat="server" /></wx:TextTemplate></h3>
	<wx:GroupBox id="GroupBox1" runat="server" GroupingText="Estimated Fees">
		<wx:TextTemplate id="TextTemplate1" runat="server"><wx:Label runat="server" Text="Fees of the application type on the estimated valuation." /></wx:TextTemplate>
		<wx:Grid id="gFees" runat="server" Bind="BuildingApplication.Application.Fees">
			<wx:GridColumn id="GDColFee" runat="server" Bind="Fee.Description" Header="Fee" />
			<wx:GridColumn id="GDColAmount" runat="server" Bind="Fee.TotalAmount" Header="Amount" />
		</wx:Grid>
		<p><wx:TextTemplate id="TextTemplate2" runat="server"><wx:Label runat="server" Text="Total" /></wx:TextTemplate> <wx:EditBox id="ebUnpaidFees" runat="server" ReadOnly="true" /></p>
	</wx:GroupBox>
	<wx:TextTemplate id="Texttemplate3" runat="server"><wx:Label runat="server" Text="What next?" /></wx:TextTemplate>
	<wx:NavigationBar id="NBBldgEstimatedValuationAfterSave" runat="server" Buttons="New Estimate=NewEstimate;New Estimate with Same Info=NewEstimateSameInfo;View=OnEstimatedValuationViewer;Estimate Fees=EstimateFees;Start Application=StartApplication" />
</form></body></html>
