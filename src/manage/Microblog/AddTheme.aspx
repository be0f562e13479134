<%@ Page Language="C#" AutoEventWireup="true" Inherits="manage_Microblog_AddTheme" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title><asp:Literal ID="LTitle" runat="server" /></title>
</head>
<body>
<form id="form1" runat="server" enctype="multipart/form-data">
<p><a href="MircGuide.aspx">微博管理</a> &gt;&gt; <a href="ThemeManage.aspx">话题管理</a> &gt;&gt; <asp:Label ID="lbltitle" runat="server" /></p>
<table>
<tr><td>话题：</td><td><asp:TextBox ID="txtTheme" runat="server" />
<asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="txtTheme" ErrorMessage="话题不能为空" /></td></tr>
<tr><td>标题：</td><td><asp:TextBox ID="txtTitle" runat="server" /></td></tr>
<tr><td>所属分类：</td><td><asp:DropDownList ID="ddclass" runat="server" />
<asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="ddclass" ErrorMessage="请选择所属分类" /></td></tr>
<tr><td>图片：</td><td><asp:FileUpload ID="FileUpload1" runat="server" /></td></tr>
<tr><td>状态：</td><td><asp:RadioButtonList ID="rbisUse" runat="server" RepeatDirection="Horizontal">
<asp:ListItem Value="0" Selected="True">启用</asp:ListItem>
<asp:ListItem Value="1">停用</asp:ListItem>
</asp:RadioButtonList></td></tr>
<tr><td>推荐：</td><td><asp:CheckBox ID="cbRecommon" runat="server" Text="推荐" /> <asp:CheckBox ID="cbHot" runat="server" Text="热门" /></td></tr>
</table>
<asp:HiddenField ID="hfid" runat="server" />
<asp:Button ID="EBtnSubmit" runat="server" OnClick="EBtnSubmit_Click" />
<input type="button" value="返回" onclick="location.href='ThemeManage.aspx'" />
</form>
</body>
</html>
