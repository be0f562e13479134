<%@ Page Language="C#" AutoEventWireup="true" Inherits="manage_Microblog_MircGuide" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>微博管理</title>
</head>
<body>
<form id="form1" runat="server">
<h3>微博管理</h3>
<ul>
<li><a href="ClassManage.aspx">分类管理</a> <a href="AddClass.aspx">添加分类</a></li>
<li><a href="ThemeManage.aspx">话题管理</a> <a href="AddTheme.aspx">新增话题</a></li>
<li><a href="MbUser.aspx">微博用户管理</a></li>
<li><a href="ContentManage.aspx">微博内容管理</a></li>
</ul>
</form>
</body>
</html>
