<%@ Page Language="C#" AutoEventWireup="true" Inherits="manage_Microblog_UpdateMbUser" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>修改微博用户</title>
</head>
<body>
<form id="form1" runat="server">
<p><a href="MircGuide.aspx">微博管理</a> &gt;&gt; <a href="MbUser.aspx">微博用户管理</a> &gt;&gt; 修改微博用户</p>
<table>
<tr><td>用户名：</td><td><asp:TextBox ID="txtName" runat="server" ReadOnly="true" /></td></tr>
<tr><td>认证：</td><td><asp:CheckBox ID="cen" runat="server" Text="已认证" /></td></tr>
<tr><td>认证说明：</td><td><asp:TextBox ID="txtRemark" runat="server" /></td></tr>
<tr><td>认证备注：</td><td><asp:TextBox ID="txtCRemark" runat="server" /></td></tr>
<tr><td>推荐：</td><td><asp:CheckBox ID="Elect" runat="server" Text="推荐" /></td></tr>
<tr><td>档案：</td><td><asp:TextBox ID="txtRecord" runat="server" TextMode="MultiLine" /></td></tr>
<tr><td>微博标题：</td><td><asp:TextBox ID="txttitle" runat="server" /></td></tr>
<tr><td>状态：</td><td><asp:RadioButtonList ID="rbisUse" runat="server" RepeatDirection="Horizontal" Enabled="false">
<asp:ListItem Value="1">启用</asp:ListItem>
<asp:ListItem Value="0">禁用</asp:ListItem>
</asp:RadioButtonList></td></tr>
</table>
<asp:HiddenField ID="hfid" runat="server" />
<asp:Button ID="EBtnSubmit" runat="server" Text="修改" OnClick="EBtnSubmit_Click" />
<input type="button" value="返回" onclick="location.href='MbUser.aspx'" />
</form>
</body>
</html>
