<%@ Page Language="C#" Inherits="Welririx.CDR.Building.BldgEstimatedValuationDeleteConfirm" %>
<html><body><form id="Form1" runat="server">
	<wx:GroupBox id="GroupBox1" runat="server"><p><wx:TextButton id="tbEstDeleteConfirm" runat="server" /></p></wx:GroupBox>
	<wx:NavigationBar id="NavigationBar1" runat="server" Buttons="OK=OnDeleteConfirmOK;Cancel=OnDeleteConfirmCancel" />
</form></body></html>
