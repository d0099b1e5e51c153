<%@ Page Title="Campaign Adjustment" Language="C#" MasterPageFile="~/SunMaster.Master" AutoEventWireup="true" Inherits="MILALIX.CampaignAdjustment" %>

<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server">
    <script type="text/javascript">
        function show(id) { var d = document.getElementById(id); if (d) d.style.display = 'block'; }
        function ShowModalMemberInformationList() { show('divMemberList'); }
        function ShowModalIcustomers() { show('divMemberList'); }
        function ShowModalMemberInformationList1() { show('divMemberList1'); }
        function ShowModalIcustomers1() { show('divMemberList1'); }
        // Asks the page whether the branch runs cashback (LoadcompaignTypeText) or points (LoadcompaignTypeText2) and shows it.
        function pageMethod(method, db, done) {
            var x = new XMLHttpRequest();
            x.open('POST', 'CampaignAdjustment.aspx/' + method, true);
            x.setRequestHeader('Content-Type', 'application/json; charset=utf-8');
            x.onload = function () { if (x.status == 200) done(JSON.parse(x.responseText).d); };
            x.send(JSON.stringify({ DB: db }));
        }
        function showCampaignType(text, d) {
            var v = d; try { v = JSON.parse(d).ini_value; } catch (e) { }
            document.getElementById('campaignTypeText').innerHTML = text + (v == '1' ? ' enabled' : ' not enabled');
        }
        function LoadcompaignTypeText(db) { pageMethod('IsCashbackEnable', db, function (d) { showCampaignType('Cashback', d); }); }
        function LoadcompaignTypeText2(db) { pageMethod('IsPointredemptionEnable', db, function (d) { showCampaignType('Points', d); }); }
    </script>
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <div class="panel">
        <h2>Campaign Adjustment</h2>
        <div class="field">
            <label>Branch</label>
            <asp:DropDownList ID="cmbBranches" runat="server" AutoPostBack="true" OnSelectedIndexChanged="cmbBranches_SelectedIndexChanged"></asp:DropDownList>
            <asp:Label ID="lblBranchAliasName" runat="server"></asp:Label>
        </div>
        <div class="field">
            <label>Search member (mobile)</label>
            <asp:TextBox ID="txtMobSearch" runat="server"></asp:TextBox>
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
        <div class="field"><label>CID</label><asp:TextBox ID="txtCID" runat="server" ReadOnly="true"></asp:TextBox></div>
        <div class="field"><label>User name (mobile)</label><asp:TextBox ID="txtUserName" runat="server" ReadOnly="true"></asp:TextBox></div>
        <div class="field"><label>Customer name</label><asp:TextBox ID="txtCustomerName" runat="server" ReadOnly="true"></asp:TextBox></div>
        <asp:HiddenField ID="hidMembershipType" runat="server" />
        <div class="field"><label>Campaign type</label><asp:TextBox ID="txtActiveCompaignType" runat="server" ReadOnly="true"></asp:TextBox>
            <span id="campaignTypeText" class="muted"></span></div>
        <div class="field"><label>Rate</label><asp:TextBox ID="txtRate" runat="server" ReadOnly="true"></asp:TextBox></div>
        <div class="field"><label>Current value</label><asp:TextBox ID="txtCurrentValue" runat="server" ReadOnly="true"></asp:TextBox></div>
        <div class="field"><label>Adjust value</label><asp:TextBox ID="txtAdjustValue" runat="server"></asp:TextBox></div>
        <div class="field"><label>Notes</label><asp:TextBox ID="txtNotes" runat="server"></asp:TextBox></div>
        <div class="field"><label>Created by</label><asp:TextBox ID="txtCreatedBy" runat="server"></asp:TextBox></div>
        <asp:Button ID="btnSave" runat="server" Text="Save" OnClick="btnSave_Click" />
        <asp:Button ID="btnClear" runat="server" Text="Clear" OnClick="btnClear_Click" />
        <asp:Button ID="btnAddNew" runat="server" Text="Add New" OnClick="btnAddNew_Click" />
    </div>
    <div class="panel">
        <h2>Adjustments</h2>
        <div class="field">
            <label>Search member (mobile)</label>
            <asp:TextBox ID="txtUserName1" runat="server"></asp:TextBox>
            <asp:Button ID="btnSearch1" runat="server" Text="Search" OnClick="btnSearch1_Click" />
            <span id="customeridmsg1" runat="server" class="err">No member found</span>
        </div>
        <div id="divMemberList1">
            <asp:GridView ID="grdMember1" runat="server" CssClass="grid" AutoGenerateColumns="false" OnSelectedIndexChanged="grdMember1_SelectedIndexChanged">
                <Columns>
                    <asp:TemplateField HeaderText="Customer ID">
                        <ItemTemplate><asp:Label ID="lblCustomerID1" runat="server" Text='<%# Eval("CustomerID") %>'></asp:Label></ItemTemplate>
                    </asp:TemplateField>
                    <asp:BoundField DataField="UserName" HeaderText="User Name" />
                    <asp:BoundField DataField="CustomerName" HeaderText="Customer Name" />
                    <asp:CommandField ShowSelectButton="true" SelectText="Select" ButtonType="Button" />
                </Columns>
            </asp:GridView>
        </div>
        <div class="field"><label>User name</label><asp:TextBox ID="RtxtUserName" runat="server"></asp:TextBox>
            <label>CID</label><asp:TextBox ID="txtRcid" runat="server" ReadOnly="true"></asp:TextBox></div>
        <div class="field"><label>Mobile</label><asp:TextBox ID="txtRMobileNo" runat="server" ReadOnly="true"></asp:TextBox>
            <label>Customer name</label><asp:TextBox ID="txtRCustomerName" runat="server" ReadOnly="true"></asp:TextBox></div>
        <div class="field"><label>Campaign type</label><asp:DropDownList ID="cmbCampaignType" runat="server"></asp:DropDownList></div>
        <div class="field"><label>From</label><asp:TextBox ID="txtStartDt" runat="server" placeholder="yyyy-mm-dd"></asp:TextBox>
            <label>To</label><asp:TextBox ID="txtEndDt" runat="server" placeholder="yyyy-mm-dd"></asp:TextBox></div>
        <asp:Button ID="btnSearchCampaignAdjust" runat="server" Text="Search" OnClick="btnSearchCampaignAdjust_Click" />
        <asp:Button ID="btnClear1" runat="server" Text="Clear" OnClick="btnClear1_Click" />
        <asp:Button ID="btnAddnew1" runat="server" Text="Add New" OnClick="btnAddnew1_Click" />
        <asp:GridView ID="grdCompaignAdjustList" runat="server" CssClass="grid" AutoGenerateColumns="false" OnRowDataBound="grdCompaignAdjustList_RowDataBound">
            <Columns>
                <asp:BoundField DataField="ReferenceNo" HeaderText="Reference No" />
                <asp:BoundField DataField="UserName" HeaderText="User Name" />
                <asp:BoundField DataField="CustomerName" HeaderText="Customer Name" />
                <asp:BoundField DataField="CompaignType" HeaderText="Campaign Type" />
                <asp:BoundField DataField="Rate" HeaderText="Rate" />
                <asp:BoundField DataField="PreviousCashbackValue" HeaderText="Previous Cashback" />
                <asp:BoundField DataField="CashBackAdjAmount" HeaderText="Cashback Adjusted" />
                <asp:BoundField DataField="CashBackBal" HeaderText="Cashback Balance" />
                <asp:BoundField DataField="PreviousPoint" HeaderText="Previous Points" />
                <asp:BoundField DataField="AdjustPoints" HeaderText="Points Adjusted" />
                <asp:BoundField DataField="TotalPoints" HeaderText="Total Points" />
                <asp:BoundField DataField="Branch" HeaderText="Branch" />
                <asp:BoundField DataField="Notes" HeaderText="Notes" />
                <asp:BoundField DataField="CreatedBy" HeaderText="Created By" />
                <asp:BoundField DataField="CreatedDate" HeaderText="Created" DataFormatString="{0:yyyy-MM-dd HH:mm}" />
            </Columns>
        </asp:GridView>
    </div>
</asp:Content>
