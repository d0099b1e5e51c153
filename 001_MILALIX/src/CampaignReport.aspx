<%@ Page Title="Campaign Report" Language="C#" MasterPageFile="~/SunMaster.Master" AutoEventWireup="true" Inherits="MILALIX.CampaignReport" %>

<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server">
    <script type="text/javascript">
        function ShowModalMemberInformationList() { var d = document.getElementById('divMemberList'); if (d) d.style.display = 'block'; }
    </script>
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <asp:UpdatePanel ID="updatepanel1" runat="server">
        <ContentTemplate>
            <div class="panel">
                <h2>Campaign Report</h2>
                <div class="field">
                    <label>Branch</label>
                    <asp:DropDownList ID="cmbBranches" runat="server" AutoPostBack="true" OnSelectedIndexChanged="cmbBranches_SelectedIndexChanged"></asp:DropDownList>
                    <asp:Label ID="lblBranchAliasName" runat="server"></asp:Label>
                </div>
                <div class="field">
                    <label>From</label>
                    <asp:TextBox ID="txtStartDt" runat="server" placeholder="yyyy-mm-dd"></asp:TextBox>
                    <ajaxToolkit:CalendarExtender ID="calFirstDueDate" runat="server" TargetControlID="txtStartDt" Format="yyyy-MM-dd" />
                    <label>To</label>
                    <asp:TextBox ID="txtEndDt" runat="server" placeholder="yyyy-mm-dd"></asp:TextBox>
                    <ajaxToolkit:CalendarExtender ID="CalendarExtender1" runat="server" TargetControlID="txtEndDt" Format="yyyy-MM-dd" />
                </div>
                <div class="field">
                    <asp:Label ID="Label1" runat="server" Text="Member (mobile)"></asp:Label>
                    <asp:TextBox ID="txtRMobileNo" runat="server"></asp:TextBox>
                    <asp:HiddenField ID="hidMobileNo" runat="server" />
                    <label>Campaign type</label>
                    <asp:DropDownList ID="cmbCampaignType" runat="server" AutoPostBack="true" OnSelectedIndexChanged="cmbCampaignType_SelectedIndexChanged"></asp:DropDownList>
                </div>
                <asp:Button ID="btnGetReports" runat="server" Text="Get Report" OnClick="btnGetReports_Click" />
                <asp:Button ID="btnClear" runat="server" Text="Clear" OnClick="btnClear_Click" />
                <asp:Label ID="lblMsgTotalSelection" runat="server" CssClass="muted"></asp:Label>
            </div>
            <div class="panel">
                <asp:Panel ID="Panel8" runat="server">
                    <div class="field">
                        <label>Search member (mobile)</label>
                        <asp:TextBox ID="txtMobSearch" runat="server"></asp:TextBox>
                        <asp:Button ID="btnMemSearch" runat="server" Text="Search" OnClick="btnMemSearch_Click" />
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
                </asp:Panel>
            </div>
            <div id="GridA" runat="server" class="panel">
                <asp:Panel ID="Panel2" runat="server">
                    <asp:GridView ID="grdWebTransHistory" runat="server" CssClass="grid" AutoGenerateColumns="false" ShowFooter="true" DataKeyNames="Orderid" OnRowDataBound="grdWebTransHistory_RowDataBound">
                        <Columns>
                            <asp:BoundField DataField="Transid" HeaderText="Trans ID" />
                            <asp:BoundField DataField="UserName" HeaderText="User Name" />
                            <asp:BoundField DataField="CustomerName" HeaderText="Customer Name" />
                            <asp:BoundField DataField="TransDate" HeaderText="Date" DataFormatString="{0:yyyy-MM-dd HH:mm}" />
                            <asp:BoundField DataField="Branch Name" HeaderText="Branch" />
                            <asp:TemplateField HeaderText="Cashback">
                                <ItemTemplate><%# Eval("R_CashBack_CashBackEarn") %></ItemTemplate>
                                <FooterTemplate>Earned <asp:Label ID="lblTotalCB_Earn" runat="server"></asp:Label> / Redeemed <asp:Label ID="lblTotalCB_Redeem" runat="server"></asp:Label></FooterTemplate>
                            </asp:TemplateField>
                            <asp:TemplateField HeaderText="Details">
                                <ItemTemplate>
                                    <asp:GridView ID="grdWebtrans" runat="server" CssClass="grid" AutoGenerateColumns="false" DataKeyNames="OrderID" OnRowDataBound="grdWebtrans_RowDataBound">
                                        <Columns>
                                            <asp:BoundField DataField="OrderID" HeaderText="Order" />
                                            <asp:BoundField DataField="Total" HeaderText="Total" />
                                            <asp:TemplateField HeaderText="Items">
                                                <ItemTemplate>
                                                    <asp:GridView ID="grdWebtransdetails" runat="server" CssClass="grid" AutoGenerateColumns="false" DataKeyNames="OrderID" OnRowDataBound="grdWebtransdetails_RowDataBound">
                                                        <Columns>
                                                            <asp:TemplateField HeaderText="Item"><ItemTemplate><asp:Label ID="lblItemid" runat="server" Text='<%# Eval("ItemID") %>' Visible="false"></asp:Label><%# Eval("InventoryName") %></ItemTemplate></asp:TemplateField>
                                                            <asp:BoundField DataField="Qty" HeaderText="Qty" />
                                                            <asp:BoundField DataField="Amount" HeaderText="Amount" />
                                                            <asp:TemplateField HeaderText="Condiments"><ItemTemplate>
                                                                <asp:GridView ID="grdWebtransdetailsCondiment" runat="server" CssClass="grid" AutoGenerateColumns="false" ShowHeader="false">
                                                                    <Columns><asp:BoundField DataField="CondimentName" /></Columns>
                                                                </asp:GridView>
                                                            </ItemTemplate></asp:TemplateField>
                                                        </Columns>
                                                    </asp:GridView>
                                                </ItemTemplate>
                                            </asp:TemplateField>
                                        </Columns>
                                    </asp:GridView>
                                    <asp:GridView ID="grdAdjustment" runat="server" CssClass="grid" AutoGenerateColumns="false">
                                        <Columns>
                                            <asp:BoundField DataField="ReferenceNo" HeaderText="Adjustment" />
                                            <asp:BoundField DataField="PreviousCashbackValue" HeaderText="Previous" />
                                            <asp:BoundField DataField="CashBackAdjAmount" HeaderText="Adjusted" />
                                            <asp:BoundField DataField="CashBackBal" HeaderText="Balance" />
                                            <asp:BoundField DataField="Notes" HeaderText="Notes" />
                                            <asp:BoundField DataField="CreatedBy" HeaderText="By" />
                                        </Columns>
                                    </asp:GridView>
                                </ItemTemplate>
                            </asp:TemplateField>
                        </Columns>
                    </asp:GridView>
                </asp:Panel>
            </div>
            <div id="GridB" runat="server" class="panel">
                <asp:Panel ID="Panel1" runat="server">
                    <asp:GridView ID="grdMain" runat="server" CssClass="grid" AutoGenerateColumns="false" ShowFooter="true" DataKeyNames="Orderid" OnRowDataBound="grdMain_RowDataBound">
                        <Columns>
                            <asp:BoundField DataField="Orderid" HeaderText="Trans ID" />
                            <asp:BoundField DataField="UserName" HeaderText="User Name" />
                            <asp:BoundField DataField="CustomerName" HeaderText="Customer Name" />
                            <asp:BoundField DataField="Transdate" HeaderText="Date" DataFormatString="{0:yyyy-MM-dd HH:mm}" />
                            <asp:BoundField DataField="BranchName" HeaderText="Branch" />
                            <asp:TemplateField HeaderText="Points earned">
                                <ItemTemplate><asp:Label ID="lblRPointsEarn" runat="server" Text='<%# Eval("Points") %>'></asp:Label></ItemTemplate>
                                <FooterTemplate><asp:Label ID="lblTotalPoint" runat="server"></asp:Label></FooterTemplate>
                            </asp:TemplateField>
                            <asp:TemplateField HeaderText="Points redeemed">
                                <ItemTemplate><asp:Label ID="lblRDPoints" runat="server" Text='<%# Eval("RDPoints") %>'></asp:Label></ItemTemplate>
                                <FooterTemplate><asp:Label ID="lblTotalRDPoint" runat="server"></asp:Label></FooterTemplate>
                            </asp:TemplateField>
                            <asp:TemplateField HeaderText="Details">
                                <ItemTemplate>
                                    <asp:GridView ID="grdWebtrans2" runat="server" CssClass="grid" AutoGenerateColumns="false" DataKeyNames="OrderID" OnRowDataBound="grdWebtrans2_RowDataBound">
                                        <Columns>
                                            <asp:BoundField DataField="OrderID" HeaderText="Order" />
                                            <asp:BoundField DataField="Total" HeaderText="Total" />
                                            <asp:TemplateField HeaderText="Items">
                                                <ItemTemplate>
                                                    <asp:GridView ID="grdWebtransdetails2" runat="server" CssClass="grid" AutoGenerateColumns="false" DataKeyNames="OrderID" OnRowDataBound="grdWebtransdetails2_RowDataBound">
                                                        <Columns>
                                                            <asp:TemplateField HeaderText="Item"><ItemTemplate><asp:Label ID="lblItemid" runat="server" Text='<%# Eval("ItemID") %>' Visible="false"></asp:Label><%# Eval("InventoryName") %></ItemTemplate></asp:TemplateField>
                                                            <asp:BoundField DataField="Qty" HeaderText="Qty" />
                                                            <asp:BoundField DataField="Amount" HeaderText="Amount" />
                                                            <asp:TemplateField HeaderText="Condiments"><ItemTemplate>
                                                                <asp:GridView ID="grdWebtransdetailsCondiment2" runat="server" CssClass="grid" AutoGenerateColumns="false" ShowHeader="false">
                                                                    <Columns><asp:BoundField DataField="CondimentName" /></Columns>
                                                                </asp:GridView>
                                                            </ItemTemplate></asp:TemplateField>
                                                        </Columns>
                                                    </asp:GridView>
                                                </ItemTemplate>
                                            </asp:TemplateField>
                                        </Columns>
                                    </asp:GridView>
                                    <asp:GridView ID="grdAdjustment2" runat="server" CssClass="grid" AutoGenerateColumns="false">
                                        <Columns>
                                            <asp:BoundField DataField="ReferenceNo" HeaderText="Adjustment" />
                                            <asp:BoundField DataField="PreviousPoint" HeaderText="Previous" />
                                            <asp:BoundField DataField="AdjustPoints" HeaderText="Adjusted" />
                                            <asp:BoundField DataField="TotalPoints" HeaderText="Total" />
                                            <asp:BoundField DataField="Notes" HeaderText="Notes" />
                                            <asp:BoundField DataField="CreatedBy" HeaderText="By" />
                                        </Columns>
                                    </asp:GridView>
                                </ItemTemplate>
                            </asp:TemplateField>
                        </Columns>
                    </asp:GridView>
                </asp:Panel>
            </div>
        </ContentTemplate>
    </asp:UpdatePanel>
    <asp:UpdateProgress ID="UpdateProgress" runat="server" AssociatedUpdatePanelID="updatepanel1">
        <ProgressTemplate><span class="muted">Loading...</span></ProgressTemplate>
    </asp:UpdateProgress>
</asp:Content>
