<%@ Page Language="C#" AutoEventWireup="true" Inherits="manage_Microblog_ThemeManage" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>话题管理</title>
</head>
<body>
<form id="form1" runat="server">
<p><a href="MircGuide.aspx">微博管理</a> &gt;&gt; 话题管理 [<a href="AddTheme.aspx">新增话题</a>]</p>
<p><asp:DropDownList ID="souchtable" runat="server">
<asp:ListItem Value="1">话题内容</asp:ListItem>
<asp:ListItem Value="2">话题ID</asp:ListItem>
</asp:DropDownList>
<asp:TextBox ID="souchkey" runat="server" />
<asp:Button ID="souchok" runat="server" Text="搜索" OnClick="souchok_Click" /></p>
<div id="nocontent" runat="server">暂无话题</div>
<div id="cont" runat="server">
<table border="1">
<tr><th>选择</th><th>ID</th><th>话题</th><th>标题</th><th>分类</th><th>创建者</th><th>状态</th><th>操作</th></tr>
<asp:Repeater ID="repter" runat="server" OnItemCommand="repter_ItemCommand">
<ItemTemplate>
<tr>
<td><asp:CheckBox ID="chkSel" runat="server" /><asp:HiddenField ID="hfId" runat="server" Value='<%# Eval("Id") %>' /></td>
<td><%# Eval("Id") %></td>
<td><%# Eval("ThemeCon") %></td>
<td><%# Eval("Title") %></td>
<td><%# GetClass(Eval("ClassId").ToString()) %></td>
<td><%# GetCreater(Eval("Creater").ToString()) %></td>
<td><%# GetIsUser(Eval("IsUse").ToString()) %></td>
<td><asp:LinkButton ID="lbUpd" runat="server" CommandName="upd" CommandArgument='<%# Eval("Id") %>'>修改</asp:LinkButton>
<asp:LinkButton ID="lbDel" runat="server" CommandName="del" CommandArgument='<%# Eval("Id") %>' OnClientClick="return confirm('确定删除？')">删除</asp:LinkButton></td>
</tr>
</ItemTemplate>
</asp:Repeater>
</table>
<p>共 <asp:Label ID="Allnum" runat="server" /> 条 <asp:Label ID="Toppage" runat="server" /> <asp:Label ID="Prevpage" runat="server" /> <asp:Label ID="Downpage" runat="server" /> <asp:Label ID="Endpage" runat="server" />
页次：<asp:Label ID="Nowpage" runat="server" />/<asp:Label ID="PageSize" runat="server" />页
<asp:TextBox ID="txtPage" runat="server" AutoPostBack="true" OnTextChanged="txtPage_TextChanged" Width="30" />条/页
转到第<asp:DropDownList ID="DropDownList1" runat="server" AutoPostBack="true" OnSelectedIndexChanged="DropDownList1_SelectedIndexChanged" />页</p>
<p><asp:CheckBox ID="CheckSelectAll" runat="server" AutoPostBack="true" OnCheckedChanged="CheckSelectAll_CheckedChanged" Text="全选" />
<asp:Button ID="Button1" runat="server" Text="删除选中" OnClick="Button1_Click1" OnClientClick="return confirm('确定删除选中的话题？')" />
<asp:Button ID="btnIsUse" runat="server" Text="启用选中" OnClick="btnIsUse_Click" />
<asp:Button ID="btnT" runat="server" Text="停用选中" OnClick="btnT_Click" /></p>
</div>
</form>
</body>
</html>
