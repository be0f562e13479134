<%@ Page Language="C#" AutoEventWireup="true" Inherits="manage_Microblog_ClassManage" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>分类管理</title>
</head>
<body>
<form id="form1" runat="server">
<p><a href="MircGuide.aspx">微博管理</a> &gt;&gt; 分类管理 [<a href="AddClass.aspx">添加分类</a>]</p>
<div id="nocontent" runat="server">暂无分类</div>
<div id="cont" runat="server">
<table border="1">
<tr><th>选择</th><th>ID</th><th>分类名称</th><th>所属分类</th><th>操作</th></tr>
<asp:Repeater ID="repter" runat="server" OnItemCommand="repter_ItemCommand">
<ItemTemplate>
<tr>
<td><asp:CheckBox ID="chkSel" runat="server" /><asp:HiddenField ID="hfId" runat="server" Value='<%# Eval("id") %>' /></td>
<td><%# Eval("id") %></td>
<td><%# Eval("ClassName") %></td>
<td><%# GetClass(Eval("Classid").ToString()) %></td>
<td><asp:LinkButton ID="lbUpd" runat="server" CommandName="upd" CommandArgument='<%# Eval("id") %>'>修改</asp:LinkButton>
<asp:LinkButton ID="lbDel" runat="server" CommandName="del" CommandArgument='<%# Eval("id") %>' OnClientClick="return confirm('确定删除？')">删除</asp:LinkButton></td>
</tr>
</ItemTemplate>
</asp:Repeater>
</table>
<p>共 <asp:Label ID="Allnum" runat="server" /> 条 <asp:Label ID="Toppage" runat="server" /> <asp:Label ID="Prevpage" runat="server" /> <asp:Label ID="Downpage" runat="server" /> <asp:Label ID="Endpage" runat="server" />
页次：<asp:Label ID="Nowpage" runat="server" />/<asp:Label ID="PageSize" runat="server" />页
<asp:TextBox ID="txtPage" runat="server" AutoPostBack="true" OnTextChanged="txtPage_TextChanged" Width="30" />条/页
转到第<asp:DropDownList ID="DropDownList1" runat="server" AutoPostBack="true" OnSelectedIndexChanged="DropDownList1_SelectedIndexChanged" />页</p>
<p><asp:CheckBox ID="CheckSelectAll" runat="server" AutoPostBack="true" OnCheckedChanged="CheckSelectAll_CheckedChanged" Text="全选" />
<asp:Button ID="Button1" runat="server" Text="删除选中" OnClick="Button1_Click" OnClientClick="return confirm('确定删除选中的分类？')" /></p>
</div>
</form>
</body>
</html>
