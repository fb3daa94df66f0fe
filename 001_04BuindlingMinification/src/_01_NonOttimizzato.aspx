<%@ Page Language="C#" Inherits="_04_Buindling_Minification._01_NonOttimizzato" %>
<!DOCTYPE html>
<html>
<head>
    <link href="Content/message.css" rel="stylesheet" />
    <link href="Content/site.css" rel="stylesheet" />
    <script src="Scripts/greeting.js"></script>
    <script src="Scripts/page.js"></script>
</head>
<body><h1>Bundling and minification</h1><div id="message"></div></body>
</html>
