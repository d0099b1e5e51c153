<%@ Page Title="CRM Customer Master" Language="C#" MasterPageFile="~/SunMaster.Master" AutoEventWireup="true" Inherits="MILALIX.CRMCustomerMaster" %>

<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server">
    <script type="text/javascript">
        function ShowModalMemberInformationList() { document.getElementById('divMemberList').style.display = 'block'; }
        function ToshowDelButton() { var b = document.getElementById('<%= btnDelete.ClientID %>'); if (b) b.style.display = 'inline'; }
    </script>
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <div class="panel">
        <h2>CRM Customer Master</h2>
        <div class="field">
            <label>Branch</label>
            <asp:DropDownList ID="cmbBranches" runat="server" AutoPostBack="true" OnSelectedIndexChanged="cmbBranches_SelectedIndexChanged"></asp:DropDownList>
            <asp:Label ID="lblBranchAliasName" runat="server"></asp:Label>
        </div>
        <div class="field">
            <label>Search user name (mobile)</label>
            <asp:TextBox ID="txtUserNameSearch" runat="server"></asp:TextBox>
            <asp:Button ID="btnMemSearch" runat="server" Text="Search" OnClick="btnMemSearch_Click" />
            <span id="customeridmsg" runat="server" class="err">No member found</span>
        </div>
        <div id="divMemberList">
            <asp:GridView ID="grdMember" runat="server" CssClass="grid" AutoGenerateColumns="false" OnSelectedIndexChanged="grdMember_SelectedIndexChanged">
                <Columns>
                    <asp:TemplateField HeaderText="Customer ID">
                        <ItemTemplate><asp:Label ID="lblCustomerID" runat="server" Text='<%# Eval("CustomerID") %>'></asp:Label></ItemTemplate>
                    </asp:TemplateField>
                    <asp:BoundField DataField="UserName" HeaderText="User Name" />
                    <asp:BoundField DataField="CustomerName" HeaderText="Customer Name" />
                    <asp:CommandField ShowSelectButton="true" SelectText="Select" ButtonType="Button" />
                </Columns>
            </asp:GridView>
        </div>
    </div>
    <div class="panel">
        <div class="field"><label>CID</label><asp:TextBox ID="txtCID" runat="server" ReadOnly="true"></asp:TextBox></div>
        <div class="field"><label>User name (mobile)</label><asp:TextBox ID="txtUserName" runat="server"></asp:TextBox></div>
        <div class="field"><label>Password</label><asp:TextBox ID="txtPassword" runat="server" TextMode="Password"></asp:TextBox></div>
        <div class="field"><label>PIN</label><asp:TextBox ID="txtPIN" runat="server" TextMode="Password"></asp:TextBox></div>
        <div class="field"><label>Customer name</label><asp:TextBox ID="txtCustomerName" runat="server"></asp:TextBox></div>
        <div class="field"><label>Mobile no</label><asp:TextBox ID="txtMobileNo" runat="server"></asp:TextBox></div>
        <div class="field"><label>Email</label><asp:TextBox ID="txtEmail" runat="server"></asp:TextBox></div>
        <div class="field"><label>Address</label><asp:TextBox ID="txtAddress" runat="server"></asp:TextBox></div>
        <div class="field"><label>Postal code</label><asp:TextBox ID="txtPostalCode" runat="server"></asp:TextBox></div>
        <div class="field"><label>Date of birth</label><asp:TextBox ID="txtDOB" runat="server" placeholder="yyyy-mm-dd"></asp:TextBox></div>
        <div class="field"><label>Date registered</label><asp:TextBox ID="txtDateRegistered" runat="server" placeholder="yyyy-mm-dd" ReadOnly="true"></asp:TextBox></div>
        <div class="field"><label>Point expiry date</label><asp:TextBox ID="txtPointExpiryDate" runat="server" placeholder="yyyy-mm-dd"></asp:TextBox></div>
        <div class="field"><label>Membership type</label>
            <asp:DropDownList ID="cmbMembershipType" runat="server" OnSelectedIndexChanged="cmbMembershipType_SelectedIndexChanged"></asp:DropDownList></div>
        <div class="field"><label>Notes</label><asp:TextBox ID="txtNotes" runat="server"></asp:TextBox></div>
        <div class="field">
            <asp:CheckBox ID="chkPDPAStatus" runat="server" Text="PDPA" />
            <asp:CheckBox ID="chkActive" runat="server" Text="Active" />
            <asp:CheckBox ID="chkAllowAds" runat="server" Text="Allow advertisement" />
        </div>
        <asp:Button ID="btnSave" runat="server" Text="Save" OnClick="btnSave_Click" />
        <asp:Button ID="btnUpdate" runat="server" Text="Update" OnClick="btnUpdate_Click" />
        <asp:Button ID="btnDelete" runat="server" Text="Delete" OnClick="btnDelete_Click" OnClientClick="return confirm('Delete this member?');" />
        <asp:Button ID="btnClear" runat="server" Text="Clear" OnClick="btnClear_Click" />
        <asp:Button ID="btnAddNew" runat="server" Text="Add New" OnClick="btnAddNew_Click" />
        <asp:Button ID="btnExcel" runat="server" Text="Export members (Excel)" OnClick="btnExcel_Click" />
    </div>
    <div class="panel">
        <div class="field"><label>Customer data retention period (years)</label>
            <asp:DropDownList ID="cmbYearSelected" runat="server">
                <asp:ListItem Value="1">1</asp:ListItem><asp:ListItem Value="2">2</asp:ListItem><asp:ListItem Value="3">3</asp:ListItem>
                <asp:ListItem Value="4">4</asp:ListItem><asp:ListItem Value="5">5</asp:ListItem><asp:ListItem Value="7">7</asp:ListItem><asp:ListItem Value="10">10</asp:ListItem>
            </asp:DropDownList>
            <asp:Button ID="btnUpdateCDR" runat="server" Text="Update" OnClick="btnUpdateCDR_Click" />
        </div>
    </div>
</asp:Content>
