<%@ Application Inherits="ApiSimulators.WebApiApplication" Language="C#" %>
