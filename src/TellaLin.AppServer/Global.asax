<%@ Application Inherits="TellaLin.AppServer.MvcApplication" Language="C#" %>
