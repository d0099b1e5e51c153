<%@ Page Title="Inventory Package" Language="C#" MasterPageFile="~/SunMaster.Master" AutoEventWireup="true" Inherits="MILALIX.InventoryPackage" %>

<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server">
    <script type="text/javascript">
        // The package search and the item search lists stay on the page; these show them.
        function ShowPackageModelList() { var d = document.getElementById('packageList'); if (d) d.style.display = 'block'; }
        function ShowModelPackageItemList() { var d = document.getElementById('packageItemList'); if (d) d.style.display = 'block'; }
        function CloseModal2() { return false; }
        function GetActiveSession5() { }
    </script>
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Inventory Package</h2>
    <asp:UpdatePanel ID="UpdatePanel1" runat="server">
        <ContentTemplate>
            <div class="panel">
                <asp:Label ID="lblBranchAliasName" runat="server"></asp:Label>
                <asp:DropDownList ID="cmbBranches" runat="server" AutoPostBack="true" OnSelectedIndexChanged="cmbBranches_SelectedIndexChanged"></asp:DropDownList>
            </div>
            <div class="panel">
                <h3>Find the package (class 9 items)</h3>
                <asp:DropDownList ID="cmbSearch" runat="server" AutoPostBack="true" OnSelectedIndexChanged="cmbSearch_SelectedIndexChanged">
                    <asp:ListItem Value="0">None</asp:ListItem>
                    <asp:ListItem Value="1">Alias (item id)</asp:ListItem>
                    <asp:ListItem Value="2">Barcode</asp:ListItem>
                    <asp:ListItem Value="3">Inventory name</asp:ListItem>
                    <asp:ListItem Value="4">Description</asp:ListItem>
                    <asp:ListItem Value="5">Category</asp:ListItem>
                </asp:DropDownList>
                <asp:TextBox ID="txtSearchVal" runat="server" OnTextChanged="txtSearchVal_TextChanged"></asp:TextBox>
                <asp:CheckBox ID="chkActiveonly" runat="server" Text="Active only" Checked="true" />
                <asp:Button ID="btnSearch" runat="server" Text="Search" OnClick="btnSearch_Click" />
                <asp:Button ID="btnPackageSearchClear" runat="server" Text="Clear" OnClick="btnPackageSearchClear_Click" />
                <div id="packageList">
                    <asp:GridView ID="grdInventory" runat="server" AutoGenerateColumns="false" CssClass="grid" OnSelectedIndexChanged="OnSelectedIndexChanged">
                        <Columns>
                            <asp:ButtonField CommandName="Select" Text="Select" />
                            <asp:BoundField DataField="InventoryID" HeaderText="ID" />
                            <asp:TemplateField HeaderText="Barcode">
                                <ItemTemplate><asp:Label ID="lblBarCode" runat="server" Text='<%# Eval("BarCode") %>'></asp:Label></ItemTemplate>
                            </asp:TemplateField>
                            <asp:BoundField DataField="InventoryName" HeaderText="Name" />
                            <asp:BoundField DataField="CategoryName" HeaderText="Category" />
                            <asp:BoundField DataField="Price" HeaderText="Price" DataFormatString="{0:0.00}" />
                        </Columns>
                    </asp:GridView>
                    <asp:GridView ID="GridView1" runat="server" Visible="false"></asp:GridView>
                </div>
            </div>
            <div class="panel">
                <h3>Package</h3>
                <table>
                    <tr><td>Item id</td><td><asp:TextBox ID="txtPInvID" runat="server" ReadOnly="true"></asp:TextBox></td>
                        <td>Barcode</td><td><asp:TextBox ID="txtPBarcode" runat="server" ReadOnly="true"></asp:TextBox></td></tr>
                    <tr><td>Name</td><td><asp:TextBox ID="txtPInventoryName" runat="server" ReadOnly="true"></asp:TextBox></td>
                        <td>Description</td><td><asp:TextBox ID="txtPDescription" runat="server" ReadOnly="true"></asp:TextBox></td></tr>
                </table>
                <p>Current package price: <asp:Label ID="lblCurrentPackageAmount" runat="server"></asp:Label>
                    &nbsp; New price <asp:TextBox ID="txtFinalPackagePrice" runat="server" Width="90px"></asp:TextBox>
                    <asp:Button ID="btnSetPackagePrice" runat="server" Text="Set Package Price" OnClick="btnSetPackagePrice_Click" /></p>
                <asp:Label ID="Label2" runat="server" Text="Items in the package"></asp:Label>
                <asp:Panel ID="Panel3" runat="server">
                    <asp:GridView ID="GrdPackagedItems" runat="server" AutoGenerateColumns="false" CssClass="grid" DataKeyNames="PackageID"
                        OnRowDeleting="GrdPackagedItems_RowDeleting" OnSelectedIndexChanged="GrdPackagedItems_OnSelectedIndexChanged">
                        <Columns>
                            <asp:BoundField DataField="PackageID" HeaderText="No" />
                            <asp:BoundField DataField="PackageInventoryID" HeaderText="Item id" />
                            <asp:BoundField DataField="Barcode" HeaderText="Barcode" />
                            <asp:BoundField DataField="InventoryName" HeaderText="Name" />
                            <asp:BoundField DataField="Quantity" HeaderText="Qty" DataFormatString="{0:0.###}" />
                            <asp:BoundField DataField="Price" HeaderText="Price" DataFormatString="{0:0.00}" />
                            <asp:CommandField ShowDeleteButton="true" />
                        </Columns>
                    </asp:GridView>
                </asp:Panel>
                <asp:Label ID="lblAdjustPendingText" runat="server" Text="Items picked, not added yet"></asp:Label>
                <asp:Panel ID="Panel4" runat="server">
                    <asp:GridView ID="GrdInvPIList" runat="server" AutoGenerateColumns="false" CssClass="grid" DataKeyNames="SNo" OnRowDeleting="GrdInvPIList_RowDeleting">
                        <Columns>
                            <asp:BoundField DataField="SNo" HeaderText="No" />
                            <asp:TemplateField HeaderText="Item">
                                <ItemTemplate>
                                    <asp:Label ID="lblPackageInvID" runat="server" Text='<%# Eval("PackageInvID") %>' CssClass="muted"></asp:Label>
                                    <asp:Label ID="lblItemInvID" runat="server" Text='<%# Eval("ItemInvID") %>'></asp:Label>
                                </ItemTemplate>
                            </asp:TemplateField>
                            <asp:TemplateField HeaderText="Qty">
                                <ItemTemplate><asp:Label ID="lblQty" runat="server" Text='<%# Eval("Qty") %>'></asp:Label></ItemTemplate>
                            </asp:TemplateField>
                            <asp:TemplateField HeaderText="Price">
                                <ItemTemplate><asp:Label ID="lblPrice" runat="server" Text='<%# Eval("Price") %>'></asp:Label></ItemTemplate>
                            </asp:TemplateField>
                            <asp:CommandField ShowDeleteButton="true" />
                        </Columns>
                    </asp:GridView>
                </asp:Panel>
                <asp:Button ID="btnAddPackageItem" runat="server" Text="Add Picked Items" OnClick="btnAddPackageItem_Click" />
            </div>
            <div class="panel">
                <h3>Items to put in the package</h3>
                <asp:DropDownList ID="cmbPISearch" runat="server" AutoPostBack="true" OnSelectedIndexChanged="cmbPISearch_SelectedIndexChanged">
                    <asp:ListItem Value="0">None</asp:ListItem>
                    <asp:ListItem Value="1">Alias (item id)</asp:ListItem>
                    <asp:ListItem Value="2">Barcode</asp:ListItem>
                    <asp:ListItem Value="3">Inventory name</asp:ListItem>
                    <asp:ListItem Value="4">Category</asp:ListItem>
                    <asp:ListItem Value="5">Group 1</asp:ListItem>
                    <asp:ListItem Value="6">Group 2</asp:ListItem>
                    <asp:ListItem Value="7">Group 3</asp:ListItem>
                    <asp:ListItem Value="8">Group 4</asp:ListItem>
                    <asp:ListItem Value="9">Group 5</asp:ListItem>
                    <asp:ListItem Value="10">Description</asp:ListItem>
                </asp:DropDownList>
                <asp:TextBox ID="txtPISearchVal" runat="server" OnTextChanged="txtPISearchVal_TextChanged"></asp:TextBox>
                <asp:CheckBox ID="chkPIActiveonly" runat="server" Text="Active only" Checked="true" />
                <asp:Button ID="btnPISearch" runat="server" Text="Search" OnClick="btnPISearch_Click" />
                <asp:Button ID="btnSearchClear" runat="server" Text="Clear" OnClick="btnSearchClear_Click" />
                <div id="packageItemList">
                    <asp:Panel ID="Panel1" runat="server">
                        <asp:GridView ID="grdPIInventoryView" runat="server" AutoGenerateColumns="false" CssClass="grid" AllowPaging="true" PageSize="20"
                            AllowSorting="true" OnSorting="OnSorting" OnPageIndexChanging="grdPIInventoryView_PageIndexChanging"
                            OnSelectedIndexChanged="grdPIInventoryView_SelectedIndexChanged">
                            <Columns>
                                <asp:ButtonField CommandName="Select" Text="Pick" />
                                <asp:TemplateField HeaderText="ID" SortExpression="InventoryID">
                                    <ItemTemplate><asp:Label ID="lblInventoryID" runat="server" Text='<%# Eval("InventoryID") %>'></asp:Label></ItemTemplate>
                                </asp:TemplateField>
                                <asp:BoundField DataField="BarCode" HeaderText="Barcode" />
                                <asp:BoundField DataField="InventoryName" HeaderText="Name" SortExpression="InventoryName" />
                                <asp:BoundField DataField="CategoryName" HeaderText="Category" />
                                <asp:BoundField DataField="OnHandICA" HeaderText="On hand" DataFormatString="{0:0.###}" />
                                <asp:TemplateField HeaderText="Price">
                                    <ItemTemplate><asp:Label ID="lblPrice" runat="server" Text='<%# Eval("Price", "{0:0.00}") %>'></asp:Label></ItemTemplate>
                                </asp:TemplateField>
                                <asp:TemplateField HeaderText="Qty">
                                    <ItemTemplate><asp:TextBox ID="txtQty" runat="server" Width="60px"></asp:TextBox></ItemTemplate>
                                </asp:TemplateField>
                            </Columns>
                        </asp:GridView>
                    </asp:Panel>
                </div>
                <asp:Button ID="btnSave" runat="server" Text="Add Items To Package" OnClick="btnSave_Click" />
            </div>
        </ContentTemplate>
    </asp:UpdatePanel>
    <asp:UpdateProgress ID="UpdateProgress" runat="server" AssociatedUpdatePanelID="UpdatePanel1">
        <ProgressTemplate><span class="muted">Please wait...</span></ProgressTemplate>
    </asp:UpdateProgress>
</asp:Content>
