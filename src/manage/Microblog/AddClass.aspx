<%@ Page Language="C#" AutoEventWireup="true" Inherits="manage_Microblog_AddClass" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title><asp:Literal ID="LTitle" runat="server" /></title>
</head>
<body>
<form id="form1" runat="server">
<p><a href="MircGuide.aspx">微博管理</a> &gt;&gt; <a href="ClassManage.aspx">分类管理</a> &gt;&gt; <asp:Label ID="lbltitle" runat="server" /></p>
<table>
<tr><td>分类名称：</td><td><asp:TextBox ID="txtTheme" runat="server" />
<asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="txtTheme" ErrorMessage="分类名称不能为空" /></td></tr>
<tr><td>所属分类：</td><td><asp:DropDownList ID="ddclass" runat="server" />
<asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="ddclass" ErrorMessage="请选择所属分类" /></td></tr>
</table>
<asp:HiddenField ID="hfid" runat="server" />
<asp:Button ID="EBtnSubmit" runat="server" OnClick="EBtnSubmit_Click" />
<input type="button" value="返回" onclick="location.href='ClassManage.aspx'" />
</form>
</body>
</html>
