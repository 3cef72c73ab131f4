<%@ Page Language="C#" Inherits="ElviRa.Web.DefaultPage" %>
<%@ Register TagPrefix="v1" Namespace="ElviRa.Web" Assembly="ElviRa.Web" %>
<%= ApplicationSettings.Doctype() %>
<html>
<v1:HeadControl runat="server" />
<body runat="server">
	<form id="theForm" runat="server">
		<asp:PlaceHolder id="FormPlaceHolder" runat="server" />
	</form>
	<div id="Debug" runat="server"></div>
	<v1:ScriptSiteControl runat="server" />
</body>
</html>
