<%@ Page Language="C#" AutoEventWireup="true" CodeFile="RewardManagementSetBranch.aspx.cs" Inherits="RewardManagementSetBranch" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>Reward Shop List</title>
</head>
<body>
    <form id="form1" runat="server">
        <a href="javascript:history.back()"><asp:Label ID="lbBack" runat="server" /></a>
        <h3><asp:Label ID="lbHeader" runat="server" /></h3>
        <asp:GridView ID="GvBranch" runat="server" AutoGenerateColumns="False">
            <Columns>
                <asp:TemplateField><ItemTemplate><asp:CheckBox ID="ckID" runat="server" /></ItemTemplate></asp:TemplateField>
                <asp:BoundField DataField="ShopID" HeaderText="ID" />
                <asp:BoundField DataField="ProductLevelCode" />
                <asp:BoundField DataField="ProductLevelName" />
            </Columns>
        </asp:GridView>
        <asp:LinkButton ID="LinkButtonSelectPro" runat="server" Text="Select all" OnClick="LinkButtonSelectPro_Click" />
        <asp:LinkButton ID="LinkButtonClearPro" runat="server" Text="Clear" OnClick="LinkButtonClearPro_Click" />
        <asp:Button ID="bntDeleteShop" runat="server" Text="Delete" OnClick="bntDeleteShop_Click" />

        <h3><asp:Label ID="lbHeader2" runat="server" /></h3>
        <asp:GridView ID="GvProductleve" runat="server" AutoGenerateColumns="False" OnRowDataBound="GvProductleve_RowDataBound">
            <Columns>
                <asp:TemplateField><ItemTemplate><asp:CheckBox ID="ckID" runat="server" /></ItemTemplate></asp:TemplateField>
                <asp:BoundField DataField="ProductLevelID" HeaderText="ID" />
                <asp:BoundField DataField="ProductLevelCode" />
                <asp:BoundField DataField="ProductLevelName" />
            </Columns>
        </asp:GridView>
        <asp:LinkButton ID="LinkBranchSelect" runat="server" Text="Select all" OnClick="LinkBranchSelect_Click" />
        <asp:LinkButton ID="LinkBranchClear" runat="server" Text="Clear" OnClick="LinkBranchClear_Click" />
        <asp:Button ID="bntOk" runat="server" Text="OK" OnClick="bntOk_Click" />
    </form>
    <script type="text/javascript"><%= script %></script>
</body>
</html>
