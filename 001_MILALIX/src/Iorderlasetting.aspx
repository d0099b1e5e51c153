<%@ Page Title="iOrderla Setting" Language="C#" MasterPageFile="~/SunMaster.Master" AutoEventWireup="true" Inherits="MILALIX.Iorderlasetting" %>

<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server">
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>iOrderla Product Timing</h2>
    <div class="panel">
        <div><asp:Label ID="lblBranchAliasName" runat="server"></asp:Label></div>
        <asp:DropDownList ID="cmbBranches" runat="server" AutoPostBack="true" OnSelectedIndexChanged="cmbBranches_SelectedIndexChanged"></asp:DropDownList>
        <input type="button" value="Choose an item" onclick="ShowModalInventoryList();" />
    </div>
    <div class="panel">
        <h3>Selling hours of all items (base schedule)</h3>
        <p class="muted">Tick the days to change, set the times (HH:mm), then generate: every item gets these hours, except items kept on their own hours.</p>
        <asp:GridView ID="grdTiming" runat="server" AutoGenerateColumns="false" CssClass="grid">
            <Columns>
                <asp:TemplateField HeaderText="Select">
                    <ItemTemplate><asp:CheckBox ID="chkSelect" runat="server" /></ItemTemplate>
                </asp:TemplateField>
                <asp:TemplateField HeaderText="Id">
                    <ItemTemplate><asp:Label ID="lblid" runat="server" Text='<%# Eval("ID") %>'></asp:Label></ItemTemplate>
                </asp:TemplateField>
                <asp:TemplateField HeaderText="Day">
                    <ItemTemplate><asp:Label ID="lblDays" runat="server" Text='<%# Eval("Days") %>'></asp:Label></ItemTemplate>
                </asp:TemplateField>
                <asp:TemplateField HeaderText="Start">
                    <ItemTemplate><asp:TextBox ID="txtT1_StTm" runat="server" Width="60" placeholder="HH:mm" Text='<%# Eval("T1_StTm") %>'></asp:TextBox></ItemTemplate>
                </asp:TemplateField>
                <asp:TemplateField HeaderText="End">
                    <ItemTemplate><asp:TextBox ID="txtT1_EndTm" runat="server" Width="60" placeholder="HH:mm" Text='<%# Eval("T1_EndTm") %>'></asp:TextBox></ItemTemplate>
                </asp:TemplateField>
                <asp:TemplateField HeaderText="Second end">
                    <ItemTemplate><asp:TextBox ID="txtT2_EndTm" runat="server" Width="60" placeholder="HH:mm" Text='<%# Eval("T2_EndTm") %>'></asp:TextBox></ItemTemplate>
                </asp:TemplateField>
            </Columns>
        </asp:GridView>
        <p><asp:Button ID="btnGenerateIorderlaTiming" runat="server" Text="Generate timing for all items" OnClick="btnGenerateIorderlaTiming_Click" /></p>
    </div>
    <div class="panel">
        <h3>Selling hours of one item</h3>
        <div>
            <asp:Label ID="lblSInvetoryName" runat="server" Text="Item:" CssClass="muted"></asp:Label>
            <asp:Label ID="lblRInventoryName" runat="server"></asp:Label>
            <asp:Label ID="lblSInvetoryDesc" runat="server" Text="Description:" CssClass="muted"></asp:Label>
            <asp:Label ID="lblRInventoryDescription" runat="server"></asp:Label>
            <asp:HiddenField ID="hidvalue" runat="server" />
        </div>
        <div>
            <asp:CheckBox ID="chkCommonUpdate" runat="server" AutoPostBack="true" OnCheckedChanged="chkCommonUpdate_CheckedChanged" />
            <asp:Label ID="lblCommonUpateText" runat="server" Text="Keep this item on its own hours"></asp:Label>
            <asp:CheckBox ID="chkNotAvilable" runat="server" AutoPostBack="true" OnCheckedChanged="chkNotAvilable_CheckedChanged" />
            <asp:Label ID="lblNotAvilable" runat="server" Text="Not available (web ordering)"></asp:Label>
            <asp:CheckBox ID="chkOutofStock" runat="server" AutoPostBack="true" OnCheckedChanged="chkOutofStock_CheckedChanged" />
            <asp:Label ID="lblOutofStock" runat="server" Text="Out of stock (POS / kiosk)"></asp:Label>
        </div>
        <asp:GridView ID="grdTimingbyid" runat="server" AutoGenerateColumns="false" CssClass="grid">
            <Columns>
                <asp:TemplateField HeaderText="Select">
                    <ItemTemplate><asp:CheckBox ID="chkSelect" runat="server" /></ItemTemplate>
                </asp:TemplateField>
                <asp:TemplateField HeaderText="Id">
                    <ItemTemplate><asp:Label ID="lblid" runat="server" Text='<%# Eval("ID") %>'></asp:Label></ItemTemplate>
                </asp:TemplateField>
                <asp:TemplateField HeaderText="Day">
                    <ItemTemplate><asp:Label ID="lblDays" runat="server" Text='<%# Eval("Days") %>'></asp:Label></ItemTemplate>
                </asp:TemplateField>
                <asp:TemplateField HeaderText="Item">
                    <ItemTemplate><asp:Label ID="lblInventoryid" runat="server" Text='<%# Eval("Inventoryid") %>'></asp:Label></ItemTemplate>
                </asp:TemplateField>
                <asp:TemplateField HeaderText="Start">
                    <ItemTemplate><asp:TextBox ID="txtT1_StTm" runat="server" Width="60" placeholder="HH:mm" Text='<%# Eval("T1_StTm") %>'></asp:TextBox></ItemTemplate>
                </asp:TemplateField>
                <asp:TemplateField HeaderText="End">
                    <ItemTemplate><asp:TextBox ID="txtT1_EndTm" runat="server" Width="60" placeholder="HH:mm" Text='<%# Eval("T1_EndTm") %>'></asp:TextBox></ItemTemplate>
                </asp:TemplateField>
                <asp:TemplateField HeaderText="Second end">
                    <ItemTemplate><asp:TextBox ID="txtT2_EndTm" runat="server" Width="60" placeholder="HH:mm" Text='<%# Eval("T2_EndTm") %>'></asp:TextBox></ItemTemplate>
                </asp:TemplateField>
            </Columns>
        </asp:GridView>
        <p>
            <asp:Button ID="btnGeneratebyinventoryid" runat="server" Text="Save the item's hours" OnClick="btnGeneratebyinventoryid_Click" />
            <asp:Button ID="btnNotAvailable" runat="server" Text="Not available on ticked days" OnClick="btnNotAvailable_Click" />
            <asp:Button ID="btnAvailable" runat="server" Text="Available on ticked days" OnClick="btnAvailable_Click" />
        </p>
    </div>
    <div id="inventoryList" class="panel" style="display:none">
        <h3 id="Inventoryx">Items <input type="button" value="Close" onclick="this.parentNode.parentNode.style.display='none';" /></h3>
        <asp:DropDownList ID="cmbSearch" runat="server" AutoPostBack="true" OnSelectedIndexChanged="cmbSearch_SelectedIndexChanged">
            <asp:ListItem>All</asp:ListItem>
            <asp:ListItem>Inventory id</asp:ListItem>
            <asp:ListItem>Barcode</asp:ListItem>
            <asp:ListItem>Name</asp:ListItem>
            <asp:ListItem>Description</asp:ListItem>
            <asp:ListItem>Sale price</asp:ListItem>
            <asp:ListItem>Category</asp:ListItem>
            <asp:ListItem>Barcode 2</asp:ListItem>
            <asp:ListItem>Group 1</asp:ListItem>
            <asp:ListItem>Group 2</asp:ListItem>
            <asp:ListItem>Group 3</asp:ListItem>
            <asp:ListItem>Group 4</asp:ListItem>
            <asp:ListItem>Group 5</asp:ListItem>
        </asp:DropDownList>
        <asp:TextBox ID="txtSearchVal" runat="server" OnTextChanged="txtSearchVal_TextChanged"></asp:TextBox>
        <asp:CheckBox ID="chkActiveonly" runat="server" Text="Active only" Checked="true" />
        <asp:Button ID="btnSearch" runat="server" Text="Search" OnClick="btnSearch_Click" />
        <asp:GridView ID="grdInventoryView" runat="server" AutoGenerateColumns="false" CssClass="grid"
            OnRowCommand="grdInventoryView_RowCommand" OnSelectedIndexChanged="OnSelectedIndexChanged">
            <Columns>
                <asp:BoundField DataField="InventoryID" HeaderText="Id" />
                <asp:TemplateField HeaderText="Barcode">
                    <ItemTemplate><asp:Label ID="lblBarCode" runat="server" Text='<%# Eval("BarCode") %>'></asp:Label></ItemTemplate>
                </asp:TemplateField>
                <asp:BoundField DataField="InventoryName" HeaderText="Name" />
                <asp:BoundField DataField="CategoryName" HeaderText="Category" />
                <asp:TemplateField>
                    <ItemTemplate><asp:Button ID="btnSelect" runat="server" Text="Choose" CommandName="Select" CommandArgument='<%# Container.DisplayIndex %>' /></ItemTemplate>
                </asp:TemplateField>
            </Columns>
        </asp:GridView>
    </div>
    <script type="text/javascript">
        function ShowModalInventoryList() { document.getElementById('inventoryList').style.display = 'block'; }
    </script>
</asp:Content>
