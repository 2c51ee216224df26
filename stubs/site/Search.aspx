<%-- Stand-in for the Welririx platform's search page: it shows the active search applet's view. --%>
<%@ Page Language="C#" Inherits="Welririx.Search.SearchPage" %>
<html><body><form id="SearchForm" runat="server"></form></body></html>
