<%@ Page Language="C#" AutoEventWireup="true" Inherits="system_index" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title></title></head>
<body>
</body>
</html>
