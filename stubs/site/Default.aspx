<%-- Stand-in for the Welririx platform's home page: the menu of Web.config. --%>
<%@ Page Language="C#" Inherits="Welririx.UI.Web.HomePage" %>
