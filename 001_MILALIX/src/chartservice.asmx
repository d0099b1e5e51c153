<%@ WebService Language="C#" Class="MILALIX.Services.chartservice" %>
