<%@ Page Title="Member History" Language="C#" MasterPageFile="~/SunMaster.Master" AutoEventWireup="true" Inherits="MILALIX.MemberHistory" %>

<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server">
    <script type="text/javascript">
        function show(id) { var d = document.getElementById(id); if (d) d.style.display = 'block'; }
        function ShowModalMemberInformationList1() { show('divMemberList1'); }
        function ShowModalIcustomers() { show('divMemberList1'); }
        // Asks the page whether the branch runs cashback (LoadcompaignTypeText) or points (LoadcompaignTypeText2) and shows it.
        function pageMethod(method, db, done) {
            var x = new XMLHttpRequest();
            x.open('POST', 'MemberHistory.aspx/' + method, true);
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
        <h2>Member History</h2>
        <div class="field">
            <label>Branch</label>
            <asp:DropDownList ID="cmbBranches" runat="server" AutoPostBack="true" OnSelectedIndexChanged="cmbBranches_SelectedIndexChanged"></asp:DropDownList>
            <asp:Label ID="lblBranchAliasName" runat="server"></asp:Label>
            <span id="campaignTypeText" class="muted"></span>
        </div>
        <div class="field">
            <label>Search member (mobile)</label>
            <asp:TextBox ID="txtMobileNo1" runat="server"></asp:TextBox>
            <asp:Button ID="btnSearch1" runat="server" Text="Search" OnClick="btnSearch1_Click" />
            <span id="customeridmsg" runat="server" class="err">No member found</span>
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
        <div class="field"><label>User name</label><asp:TextBox ID="RtxtUserName" runat="server" ReadOnly="true"></asp:TextBox>
            <label>CID</label><asp:TextBox ID="txtRcid" runat="server" ReadOnly="true"></asp:TextBox></div>
        <div class="field"><label>Mobile</label><asp:TextBox ID="txtRMobileNo" runat="server" ReadOnly="true"></asp:TextBox>
            <label>Customer name</label><asp:TextBox ID="txtRCustomerName" runat="server" ReadOnly="true"></asp:TextBox></div>
        <div class="field"><label>Current balance</label><asp:TextBox ID="txtCommonValue" runat="server" ReadOnly="true"></asp:TextBox></div>
        <div class="field"><label>Campaign type</label><asp:DropDownList ID="cmbCampaignType" runat="server"></asp:DropDownList></div>
        <div class="field"><label>From</label><asp:TextBox ID="txtStartDt" runat="server" placeholder="yyyy-mm-dd"></asp:TextBox>
            <label>To</label><asp:TextBox ID="txtEndDt" runat="server" placeholder="yyyy-mm-dd"></asp:TextBox></div>
        <asp:Button ID="btnSearchMemberHistory" runat="server" Text="Show History" OnClick="btnSearchMemberHistory_Click" />
        <asp:Button ID="btnClear1" runat="server" Text="Clear" OnClick="btnClear1_Click" />
        <asp:Button ID="btnExcel" runat="server" Text="Excel" OnClick="btnExcel_Click" />
    </div>
    <div class="panel">
        <asp:Label ID="lblSelectionResult" runat="server" CssClass="muted"></asp:Label>
        <div id="divA" runat="server">
            <asp:GridView ID="grdCompaigncashback" runat="server" CssClass="grid" AutoGenerateColumns="false">
                <Columns>
                    <asp:BoundField DataField="Transid" HeaderText="Trans ID" />
                    <asp:BoundField DataField="UserName" HeaderText="User Name" />
                    <asp:BoundField DataField="Amount" HeaderText="Amount" />
                    <asp:BoundField DataField="CashbackRate" HeaderText="Cashback Rate" />
                    <asp:BoundField DataField="TransDate" HeaderText="Date" DataFormatString="{0:yyyy-MM-dd HH:mm}" />
                    <asp:BoundField DataField="BranchName" HeaderText="Branch" />
                </Columns>
            </asp:GridView>
        </div>
        <div id="DivB" runat="server">
            <asp:GridView ID="grdPointredemption" runat="server" CssClass="grid" AutoGenerateColumns="false">
                <Columns>
                    <asp:BoundField DataField="Transid" HeaderText="Trans ID" />
                    <asp:BoundField DataField="UserName" HeaderText="User Name" />
                    <asp:BoundField DataField="BranchName" HeaderText="Branch" />
                    <asp:BoundField DataField="Amount" HeaderText="Amount" />
                    <asp:BoundField DataField="Points" HeaderText="Points" />
                    <asp:BoundField DataField="RDPoints" HeaderText="Redeemed" />
                    <asp:BoundField DataField="LPRate" HeaderText="Rate" />
                    <asp:BoundField DataField="Transdate" HeaderText="Date" DataFormatString="{0:yyyy-MM-dd HH:mm}" />
                </Columns>
            </asp:GridView>
        </div>
    </div>
</asp:Content>
