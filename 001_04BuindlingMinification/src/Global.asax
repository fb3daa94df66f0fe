<%@ Application Inherits="_04_Buindling_Minification.Global" %>
