<%@ Page Language="C#" AutoEventWireup="true" Inherits="manage_Microblog_ContentManage" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>微博内容管理</title>
</head>
<body>
<form id="form1" runat="server">
<p><a href="MircGuide.aspx">微博管理</a> &gt;&gt; 微博内容管理</p>
<p><asp:DropDownList ID="types" runat="server">
<asp:ListItem Value="0">用户名</asp:ListItem>
<asp:ListItem Value="1">内容</asp:ListItem>
</asp:DropDownList>
<asp:TextBox ID="keys" runat="server" />
<asp:Button ID="souchok" runat="server" Text="搜索" OnClick="souchok_Click" /></p>
<div id="nocontent" runat="server">暂无微博</div>
<div id="cont" runat="server">
<table border="1">
<tr><th>选择</th><th>ID</th><th>作者</th><th>话题</th><th>类型</th><th>内容</th><th>转发数</th><th>操作</th></tr>
<asp:Repeater ID="repter" runat="server" OnItemCommand="repter_ItemCommand">
<ItemTemplate>
<tr>
<td><asp:CheckBox ID="chkSel" runat="server" /><asp:HiddenField ID="hfId" runat="server" Value='<%# Eval("id") %>' /></td>
<td><%# Eval("id") %></td>
<td><%# GetUserName(Eval("UserID").ToString()) %></td>
<td><%# GetTheme(Eval("ThemeId").ToString()) %></td>
<td><%# GetTypes(Eval("Types").ToString()) %></td>
<td><%# GetCont(Eval("id").ToString()) %></td>
<td><%# Eval("Sendto") %></td>
<td><asp:LinkButton ID="lbDel" runat="server" CommandName="del" CommandArgument='<%# Eval("id") %>' OnClientClick="return confirm('确定删除？')">删除</asp:LinkButton></td>
</tr>
</ItemTemplate>
</asp:Repeater>
</table>
<p>共 <asp:Label ID="Allnum" runat="server" /> 条 <asp:Label ID="Toppage" runat="server" /> <asp:Label ID="Prevpage" runat="server" /> <asp:Label ID="Downpage" runat="server" /> <asp:Label ID="Endpage" runat="server" />
页次：<asp:Label ID="Nowpage" runat="server" />/<asp:Label ID="PageSize" runat="server" />页
<asp:TextBox ID="txtPage" runat="server" AutoPostBack="true" OnTextChanged="txtPage_TextChanged" Width="30" />条/页
转到第<asp:DropDownList ID="DropDownList1" runat="server" AutoPostBack="true" OnSelectedIndexChanged="DropDownList1_SelectedIndexChanged" />页</p>
<p><asp:CheckBox ID="CheckSelectAll" runat="server" AutoPostBack="true" OnCheckedChanged="CheckSelectAll_CheckedChanged" Text="全选" />
<asp:Button ID="Button1" runat="server" Text="删除选中" OnClick="Button1_Click" OnClientClick="return confirm('确定删除选中的微博？')" /></p>
</div>
</form>
</body>
</html>
