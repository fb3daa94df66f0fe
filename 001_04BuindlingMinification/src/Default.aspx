<%@ Page Language="C#" Inherits="_04_Buindling_Minification.Default" %>
<!DOCTYPE html>
<html>
<head>
    <link href="Content/css" rel="stylesheet" />
    <script src="Scripts/js"></script>
</head>
<body><h1>Bundling and minification</h1><div id="message"></div></body>
</html>
