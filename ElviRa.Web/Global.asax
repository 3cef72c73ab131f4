<%@ Application Inherits="ElviRa.Web.Global" Language="C#" %>
