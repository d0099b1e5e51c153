<%@ Page Title="Customer Master" Language="C#" MasterPageFile="~/SunMaster.Master" AutoEventWireup="true" Inherits="MILALIX.CustomerMaster" %>

<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server">
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <div class="panel">
        <h2>Customer Master</h2>
        <asp:Button ID="btnExcel" runat="server" Text="Excel" OnClick="btnExcel_Click" />
    </div>
    <asp:UpdatePanel ID="updatepanel1" runat="server">
        <ContentTemplate>
            <div class="panel">
                <div class="field">
                    <label>Branch</label>
                    <asp:DropDownList ID="cmbBranches" runat="server" AutoPostBack="true" OnSelectedIndexChanged="cmbBranches_SelectedIndexChanged"></asp:DropDownList>
                    <asp:Label ID="lblBranchAliasName" runat="server"></asp:Label>
                </div>
                <asp:HiddenField ID="hidCustomerID" runat="server" />
                <div class="field"><label>Customer number</label><asp:TextBox ID="txtCustNo" runat="server"></asp:TextBox></div>
                <div class="field"><label>Customer name</label><asp:TextBox ID="txtCustomerName" runat="server"></asp:TextBox></div>
                <div class="field"><label>Birth date</label><asp:TextBox ID="txtBirthDate" runat="server" placeholder="yyyy-mm-dd"></asp:TextBox>
                    <ajaxToolkit:CalendarExtender ID="calFirstDueDate" runat="server" TargetControlID="txtBirthDate" Format="yyyy-MM-dd" /></div>
                <div class="field"><label>Mobile</label><asp:TextBox ID="txtMobileNo" runat="server"></asp:TextBox></div>
                <div class="field"><label>Email</label><asp:TextBox ID="txtEmail" runat="server"></asp:TextBox></div>
                <asp:Button ID="btnSave" runat="server" Text="Save" OnClick="btnSave_Click" />
                <asp:Button ID="btnUpdate" runat="server" Text="Update" OnClick="btnUpdate_Click" Visible="false" />
            </div>
            <div class="panel">
                <div class="field">
                    <label>Search by</label>
                    <asp:DropDownList ID="cmbSearch" runat="server" AutoPostBack="true" OnSelectedIndexChanged="cmbSearch_SelectedIndexChanged">
                        <asp:ListItem>Select</asp:ListItem>
                        <asp:ListItem>All</asp:ListItem>
                        <asp:ListItem>Customer Number</asp:ListItem>
                        <asp:ListItem>Customer Name</asp:ListItem>
                        <asp:ListItem>ID</asp:ListItem>
                        <asp:ListItem>Mobile</asp:ListItem>
                    </asp:DropDownList>
                    <asp:TextBox ID="txtSearchVal" runat="server"></asp:TextBox>
                    <asp:Button ID="btnSearchbyVal" runat="server" Text="Search" OnClick="btnSearchbyVal_Click" />
                </div>
                <asp:Label ID="lblSearchResult" runat="server" CssClass="muted"></asp:Label>
                <asp:Panel ID="Panel8" runat="server">
                    <asp:GridView ID="grdCustomerMaster" runat="server" CssClass="grid" AutoGenerateColumns="false" OnRowCommand="grdCustomerMaster_RowCommand" OnSelectedIndexChanged="grdCustomerMaster_SelectedIndexChanged">
                        <Columns>
                            <asp:TemplateField HeaderText="Customer ID"><ItemTemplate><asp:Label ID="lblCustomerid" runat="server" Text='<%# Eval("CustomerID") %>'></asp:Label></ItemTemplate></asp:TemplateField>
                            <asp:BoundField DataField="CustomerNumber" HeaderText="Customer Number" />
                            <asp:BoundField DataField="ID" HeaderText="ID" />
                            <asp:BoundField DataField="CustomerName" HeaderText="Customer Name" />
                            <asp:BoundField DataField="Mobile" HeaderText="Mobile" />
                            <asp:BoundField DataField="EmailAddress" HeaderText="Email" />
                            <asp:CommandField ShowSelectButton="true" SelectText="Select" ButtonType="Button" />
                        </Columns>
                    </asp:GridView>
                </asp:Panel>
                <asp:Label ID="lblGreeting" runat="server"></asp:Label>
            </div>
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
