<%@ Page Title="Group Sale" Language="C#" MasterPageFile="~/SunMaster.Master" AutoEventWireup="true" Inherits="MILALIX.GroupSale" %>

<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server">
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Group Sale</h2>
    <div class="panel">
        <asp:Button ID="btnExcel" runat="server" Text="Export to Excel" OnClick="btnExcel_Click" />
    </div>
    <asp:UpdatePanel ID="updatepaneGroupSale" runat="server">
        <ContentTemplate>
            <div class="panel">
                <div><asp:Label ID="lblBranchAliasName" runat="server"></asp:Label></div>
                <asp:DropDownList ID="cmbBranches" runat="server" AutoPostBack="true" OnSelectedIndexChanged="cmbBranches_SelectedIndexChanged"></asp:DropDownList>
                From <asp:TextBox ID="txtFromDt" runat="server" placeholder="yyyy-mm-dd" MaxLength="10"></asp:TextBox>
                <ajaxToolkit:CalendarExtender ID="calFirstDueDate" runat="server" TargetControlID="txtFromDt" Format="yyyy-MM-dd" />
                To <asp:TextBox ID="txtToDt" runat="server" placeholder="yyyy-mm-dd" MaxLength="10"></asp:TextBox>
                <ajaxToolkit:CalendarExtender ID="CalendarExtender1" runat="server" TargetControlID="txtToDt" Format="yyyy-MM-dd" />
                <asp:Button ID="btnGenerate" runat="server" Text="Generate" OnClick="btnGenerate_Click" />
            </div>
            <p><asp:Label ID="lblMsgTotalSelection" runat="server"></asp:Label></p>
            <asp:GridView ID="GridView1" runat="server" CssClass="grid" AutoGenerateColumns="false" ShowFooter="true"
                OnRowDataBound="gv_RowDataBound" EmptyDataText="No sales in these dates.">
                <Columns>
                    <asp:TemplateField>
                        <ItemTemplate><%# Container.DataItemIndex + 1 %></ItemTemplate>
                        <FooterTemplate>Total</FooterTemplate>
                    </asp:TemplateField>
                    <asp:BoundField DataField="GroupName" HeaderText="Group" />
                    <asp:BoundField DataField="Qty" HeaderText="Qty" />
                    <asp:BoundField DataField="TotalAmount" HeaderText="Amount" />
                    <asp:TemplateField>
                        <ItemTemplate>
                            </td></tr><tr><td></td><td colspan="4">
                            <asp:GridView ID="GridView2" runat="server" CssClass="grid" AutoGenerateColumns="false">
                                <Columns>
                                    <asp:BoundField DataField="GroupNam" HeaderText="Group name" />
                                    <asp:BoundField DataField="Qty" HeaderText="Qty" />
                                    <asp:BoundField DataField="TotalAmount" HeaderText="Amount" />
                                </Columns>
                            </asp:GridView>
                        </ItemTemplate>
                    </asp:TemplateField>
                </Columns>
            </asp:GridView>
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
