<%@ Page Language="C#" AutoEventWireup="true" Inherits="manage_Microblog_MbUser" %>
<!DOCTYPE html>
<html>
<head>
<meta charset="utf-8" />
<title>微博用户管理</title>
</head>
<body>
<form id="form1" runat="server">
<p><a href="MircGuide.aspx">微博管理</a> &gt;&gt; 微博用户管理</p>
<p><asp:DropDownList ID="souchtable" runat="server">
<asp:ListItem Value="1">用户ID</asp:ListItem>
<asp:ListItem Value="2">用户名</asp:ListItem>
</asp:DropDownList>
<asp:TextBox ID="souchkey" runat="server" />
<asp:Button ID="souchok" runat="server" Text="搜索" OnClick="souchok_Click" /></p>
<div id="nocontent" runat="server">暂无微博用户</div>
<div id="cont" runat="server">
<table border="1">
<tr><th>选择</th><th>ID</th><th>用户名</th><th>微博数</th><th>认证</th><th>状态</th><th>操作</th></tr>
<asp:Repeater ID="repter" runat="server" OnItemCommand="repter_ItemCommand" OnItemDataBound="repter_ItemDataBound">
<ItemTemplate>
<tr>
<td><asp:CheckBox ID="chkSel" runat="server" /><asp:HiddenField ID="hfId" runat="server" Value='<%# Eval("id") %>' /></td>
<td><%# Eval("id") %></td>
<td><%# GetUserName(Eval("UserId").ToString()) %></td>
<td><%# GetTopNum(Eval("UserId").ToString()) %></td>
<td><%# isCertification(Eval("Certification").ToString()) %></td>
<td><%# isStart(Eval("Start").ToString()) %></td>
<td><asp:LinkButton ID="lbUpd" runat="server" CommandName="upd" CommandArgument='<%# Eval("id") %>'>修改</asp:LinkButton>
<asp:LinkButton ID="btnDel" runat="server" CommandName="del" CommandArgument='<%# Eval("id") %>' /></td>
</tr>
</ItemTemplate>
</asp:Repeater>
</table>
<p>共 <asp:Label ID="Allnum" runat="server" /> 条 <asp:Label ID="Toppage" runat="server" /> <asp:Label ID="Prevpage" runat="server" /> <asp:Label ID="Downpage" runat="server" /> <asp:Label ID="Endpage" runat="server" />
页次：<asp:Label ID="Nowpage" runat="server" />/<asp:Label ID="PageSize" runat="server" />页
<asp:TextBox ID="txtPage" runat="server" AutoPostBack="true" OnTextChanged="txtPage_TextChanged" Width="30" />条/页
转到第<asp:DropDownList ID="DropDownList1" runat="server" AutoPostBack="true" OnSelectedIndexChanged="DropDownList1_SelectedIndexChanged" />页
<asp:RangeValidator ID="RangeValidator1" runat="server" ControlToValidate="txtPage" Type="Integer" MinimumValue="1" MaximumValue="1000" ErrorMessage="每页条数为1至1000" /></p>
<p><asp:CheckBox ID="CheckSelectAll" runat="server" AutoPostBack="true" OnCheckedChanged="CheckSelectAll_CheckedChanged" Text="全选" />
<asp:Button ID="Button1" runat="server" Text="启用选中" OnClick="Button1_Click1" />
<asp:Button ID="Button2" runat="server" Text="禁用选中" OnClick="Button2_Click" /></p>
</div>
</form>
</body>
</html>
