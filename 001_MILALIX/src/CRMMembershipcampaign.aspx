<%@ Page Title="Membership Campaign" Language="C#" MasterPageFile="~/SunMaster.Master" AutoEventWireup="true" Inherits="MILALIX.CRMMembershipcampaign" %>

<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server">
    <script type="text/javascript">
        function show(id) { var d = document.getElementById(id); if (d) d.style.display = 'block'; }
        function ShowModalLoyaltyPointsList() { show('divLPList'); }
        function ShowModalPointExpiry() { show('divPEList'); }
        function clearFields(ids) { for (var i = 0; i < ids.length; i++) { var e = document.getElementById(ids[i]); if (e) e.value = ''; } return false; }
    </script>
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <asp:UpdatePanel ID="updatepanel1" runat="server">
        <ContentTemplate>
            <div class="panel">
                <h2>Membership Campaign</h2>
                <div class="field">
                    <label>Branch</label>
                    <asp:DropDownList ID="cmbBranches" runat="server" AutoPostBack="true" OnSelectedIndexChanged="cmbBranches_SelectedIndexChanged"></asp:DropDownList>
                    <asp:Label ID="lblBranchAliasName" runat="server"></asp:Label>
                    <label>From</label><asp:TextBox ID="txtStartDt" runat="server" placeholder="yyyy-mm-dd"></asp:TextBox>
                    <ajaxToolkit:CalendarExtender ID="calFirstDueDate" runat="server" TargetControlID="txtStartDt" Format="yyyy-MM-dd" />
                    <label>To</label><asp:TextBox ID="txtEndDt" runat="server" placeholder="yyyy-mm-dd"></asp:TextBox>
                    <ajaxToolkit:CalendarExtender ID="CalendarExtender1" runat="server" TargetControlID="txtEndDt" Format="yyyy-MM-dd" />
                    <asp:Button ID="btnGetReports" runat="server" Text="Refresh" OnClick="btnGetReports_Click" />
                </div>
            </div>
            <div class="panel">
                <h2>Membership (cashback)</h2>
                <asp:HiddenField ID="hidmid" runat="server" />
                <div class="field"><label>Membership name</label><asp:TextBox ID="txtMembershipName" runat="server"></asp:TextBox></div>
                <div class="field"><label>Cashback rate (%)</label><asp:TextBox ID="txtCashbackRate" runat="server"></asp:TextBox></div>
                <div class="field"><label>Loyalty points</label><asp:DropDownList ID="cmbLPLink" runat="server"></asp:DropDownList></div>
                <div class="field"><asp:Label ID="lblPointExpiryInMonths" runat="server" Text="Point expiry (months)"></asp:Label>
                    <asp:DropDownList ID="cmbPointInMonths" runat="server"></asp:DropDownList></div>
                <div class="field"><label>Notes</label><asp:TextBox ID="txtNotes" runat="server"></asp:TextBox></div>
                <asp:Button ID="btnCBSave" runat="server" Text="Save" OnClick="btnCBSave_Click" />
                <asp:Button ID="btnCBUpdate" runat="server" Text="Update" OnClick="btnCBUpdate_Click" />
                <asp:Button ID="btnAddNew" runat="server" Text="Add New" OnClick="btnAddNew_Click" />
                <div class="field"><label>Search membership</label><asp:TextBox ID="txtsMembershipName" runat="server"></asp:TextBox>
                    <asp:Button ID="btnCashBackSearch" runat="server" Text="Search" OnClick="btnCashBackSearch_Click" />
                    <asp:Button ID="btnclearPop" runat="server" Text="Clear" OnClientClick="return clearFields(['ctl00_ContentPlaceHolder1_txtsMembershipName']);" /></div>
                <asp:Panel ID="Panel8" runat="server">
                    <asp:GridView ID="grdCashBack" runat="server" CssClass="grid" AutoGenerateColumns="false" OnSelectedIndexChanged="grdCashBack_SelectedIndexChanged">
                        <Columns>
                            <asp:TemplateField HeaderText="MID" Visible="true"><ItemTemplate><asp:Label ID="lblMID" runat="server" Text='<%# Eval("MID") %>'></asp:Label></ItemTemplate></asp:TemplateField>
                            <asp:BoundField DataField="MembershipName" HeaderText="Membership" />
                            <asp:BoundField DataField="CashBackRate" HeaderText="Cashback Rate" />
                            <asp:BoundField DataField="LpID" HeaderText="Loyalty Points" />
                            <asp:BoundField DataField="PeID" HeaderText="Expiry" />
                            <asp:BoundField DataField="Notes" HeaderText="Notes" />
                            <asp:CommandField ShowSelectButton="true" SelectText="Select" ButtonType="Button" />
                        </Columns>
                    </asp:GridView>
                </asp:Panel>
            </div>
            <div class="panel">
                <h2>Loyalty points</h2>
                <asp:HiddenField ID="hidLPid" runat="server" />
                <div class="field"><label>Name</label><asp:TextBox ID="txtLPName" runat="server"></asp:TextBox></div>
                <div class="field"><label>Points per dollar</label><asp:TextBox ID="txtLpRate" runat="server"></asp:TextBox></div>
                <div class="field"><label>Redemption rate</label><asp:TextBox ID="txtRDRate" runat="server"></asp:TextBox></div>
                <div class="field"><label>Points to redeem</label><asp:TextBox ID="txtCheckPoints" runat="server"></asp:TextBox></div>
                <div class="field"><label>Notes</label><asp:TextBox ID="txtLPNotes" runat="server"></asp:TextBox></div>
                <asp:Button ID="btnLPSave" runat="server" Text="Save" OnClick="btnLPSave_Click" />
                <asp:Button ID="btnLPUpdate" runat="server" Text="Update" OnClick="btnLPUpdate_Click" />
                <asp:Button ID="btnaddNew2" runat="server" Text="Add New" OnClick="btnaddNew2_Click" />
                <div class="field"><label>Search</label><asp:TextBox ID="txtRLPName" runat="server"></asp:TextBox>
                    <asp:Button ID="btnLPSearch" runat="server" Text="Search" OnClick="btnLPSearch_Click" />
                    <asp:Button ID="btnClearForLaoyaltyPoint" runat="server" Text="Clear" OnClientClick="return clearFields(['ctl00_ContentPlaceHolder1_txtRLPName']);" /></div>
                <div id="divLPList">
                <asp:Panel ID="Panel1" runat="server">
                    <asp:GridView ID="grdLP" runat="server" CssClass="grid" AutoGenerateColumns="false" OnSelectedIndexChanged="grdLP_SelectedIndexChanged">
                        <Columns>
                            <asp:TemplateField HeaderText="ID"><ItemTemplate><asp:Label ID="lblSLpID" runat="server" Text='<%# Eval("LpID") %>'></asp:Label></ItemTemplate></asp:TemplateField>
                            <asp:BoundField DataField="LPName" HeaderText="Name" />
                            <asp:BoundField DataField="LPRate" HeaderText="Points per dollar" />
                            <asp:BoundField DataField="RDRate" HeaderText="Redemption rate" />
                            <asp:BoundField DataField="CheckPoints" HeaderText="Points to redeem" />
                            <asp:CommandField ShowSelectButton="true" SelectText="Select" ButtonType="Button" />
                        </Columns>
                    </asp:GridView>
                </asp:Panel>
                </div>
            </div>
            <div class="panel">
                <h2>Point expiry</h2>
                <asp:HiddenField ID="hidpeid" runat="server" />
                <div class="field"><label>Months</label><asp:TextBox ID="txtRPointExpiryMonth" runat="server"></asp:TextBox></div>
                <asp:Button ID="btnSavePointExpiry" runat="server" Text="Save" OnClick="btnSavePointExpiry_Click" />
                <asp:Button ID="btnUpdatePointExpiry" runat="server" Text="Update" OnClick="btnUpdatePointExpiry_Click" />
                <asp:Button ID="Button2" runat="server" Text="Clear" OnClientClick="return clearFields(['ctl00_ContentPlaceHolder1_txtRPointExpiryMonth']);" />
                <div id="divPEList">
                <asp:Panel ID="Panel2" runat="server">
                    <asp:GridView ID="grdPointExpiryMonths" runat="server" CssClass="grid" AutoGenerateColumns="false" OnSelectedIndexChanged="grdPointExpiryMonths_SelectedIndexChanged">
                        <Columns>
                            <asp:TemplateField HeaderText="ID"><ItemTemplate><asp:Label ID="lblPEID" runat="server" Text='<%# Eval("PeID") %>'></asp:Label></ItemTemplate></asp:TemplateField>
                            <asp:BoundField DataField="PeMonths" HeaderText="Months" />
                            <asp:CommandField ShowSelectButton="true" SelectText="Select" ButtonType="Button" />
                        </Columns>
                    </asp:GridView>
                </asp:Panel>
                </div>
            </div>
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
