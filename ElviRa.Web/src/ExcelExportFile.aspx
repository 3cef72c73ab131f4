<%@ Page Language="C#" Inherits="ElviRa.Web.ExcelExportFile" %>
<html xmlns:x="urn:schemas-microsoft-com:office:excel">
<head>
	<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
	<title><%: PageTitle %></title>
	<!--[if gte mso 9]><xml><x:ExcelWorkbook><x:ExcelWorksheets><x:ExcelWorksheet><x:Name><%: WorksheetName %></x:Name></x:ExcelWorksheet></x:ExcelWorksheets></x:ExcelWorkbook></xml><![endif]-->
</head>
<body>
	<h3><%: HeaderText %></h3>
	<asp:PlaceHolder id="GridPlace" runat="server" />
</body>
</html>
