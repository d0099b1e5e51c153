<%@ Page Title="Online KDS" Language="C#" MasterPageFile="~/SunMaster.Master" AutoEventWireup="true" Inherits="MILALIX.OnlineKDS" %>

<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server">
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Online KDS</h2>
    <asp:UpdatePanel ID="updatepanel1" runat="server">
        <ContentTemplate>
            <div class="panel">
                <asp:Label ID="lblBranchAliasName" runat="server"></asp:Label>
                Branch <asp:DropDownList ID="cmbBranches" runat="server" AutoPostBack="true" OnSelectedIndexChanged="cmbBranches_SelectedIndexChanged"></asp:DropDownList>
                From <asp:TextBox ID="txtStartDt" runat="server" placeholder="yyyy-mm-dd" MaxLength="10"></asp:TextBox>
                <ajaxToolkit:CalendarExtender ID="calFirstDueDate" runat="server" TargetControlID="txtStartDt" Format="yyyy-MM-dd" />
                To <asp:TextBox ID="txtEndDt" runat="server" placeholder="yyyy-mm-dd" MaxLength="10"></asp:TextBox>
                <ajaxToolkit:CalendarExtender ID="CalendarExtender1" runat="server" TargetControlID="txtEndDt" Format="yyyy-MM-dd" />
                <asp:Button ID="btnGetReports" runat="server" Text="Show Orders" OnClick="btnGetReports_Click" />
            </div>
            <asp:Label ID="lblGreeting" runat="server"></asp:Label>
            <h3>New orders</h3>
            <asp:GridView ID="GridView1" runat="server" CssClass="grid" AutoGenerateColumns="false" AllowPaging="true" PageSize="20"
                OnRowCommand="GridView1_RowCommand" OnPageIndexChanging="GridView1_PageIndexChanging" OnRowDataBound="GridView1_RowDataBound" EmptyDataText="No new orders.">
                <Columns>
                    <asp:TemplateField HeaderText="Trans ID">
                        <ItemTemplate><asp:Label ID="lblTransid" runat="server" Text='<%# Eval("TransID") %>'></asp:Label></ItemTemplate>
                    </asp:TemplateField>
                    <asp:BoundField DataField="TransNo" HeaderText="Order No" />
                    <asp:BoundField DataField="PayDate" HeaderText="Paid" DataFormatString="{0:yyyy-MM-dd HH:mm}" />
                    <asp:BoundField DataField="DeliveryDate" HeaderText="Delivery" DataFormatString="{0:yyyy-MM-dd HH:mm}" />
                    <asp:BoundField DataField="PayAmt" HeaderText="Amount" />
                    <asp:BoundField DataField="PaymentType" HeaderText="Payment" />
                    <asp:BoundField DataField="Olstatus" HeaderText="Status" />
                    <asp:TemplateField>
                        <ItemTemplate><asp:Button ID="btnDetails" runat="server" Text="Details" CommandName="EditDetails" /></ItemTemplate>
                    </asp:TemplateField>
                </Columns>
            </asp:GridView>
            <h3>Completed orders</h3>
            <asp:GridView ID="GridView2" runat="server" CssClass="grid" AutoGenerateColumns="false" AllowPaging="true" PageSize="20"
                OnRowCommand="GridView2_RowCommand" OnPageIndexChanging="GridView2_PageIndexChanging" EmptyDataText="No completed orders.">
                <Columns>
                    <asp:TemplateField HeaderText="Trans ID">
                        <ItemTemplate><asp:Label ID="lblTransid" runat="server" Text='<%# Eval("TransID") %>'></asp:Label></ItemTemplate>
                    </asp:TemplateField>
                    <asp:BoundField DataField="TransNo" HeaderText="Order No" />
                    <asp:BoundField DataField="PayDate" HeaderText="Paid" DataFormatString="{0:yyyy-MM-dd HH:mm}" />
                    <asp:BoundField DataField="DeliveryDate" HeaderText="Delivery" DataFormatString="{0:yyyy-MM-dd HH:mm}" />
                    <asp:BoundField DataField="PayAmt" HeaderText="Amount" />
                    <asp:BoundField DataField="PaymentType" HeaderText="Payment" />
                    <asp:BoundField DataField="Olstatus" HeaderText="Status" />
                    <asp:TemplateField>
                        <ItemTemplate><asp:Button ID="btnDetails" runat="server" Text="Details" CommandName="EditDetails" /></ItemTemplate>
                    </asp:TemplateField>
                </Columns>
            </asp:GridView>
            <h3>Cancelled orders</h3>
            <asp:GridView ID="GridView3" runat="server" CssClass="grid" AutoGenerateColumns="false" AllowPaging="true" PageSize="20"
                OnRowCommand="GridView3_RowCommand" OnPageIndexChanging="GridView3_PageIndexChanging" EmptyDataText="No cancelled orders.">
                <Columns>
                    <asp:TemplateField HeaderText="Trans ID">
                        <ItemTemplate><asp:Label ID="lblTransid" runat="server" Text='<%# Eval("TransID") %>'></asp:Label></ItemTemplate>
                    </asp:TemplateField>
                    <asp:BoundField DataField="TransNo" HeaderText="Order No" />
                    <asp:BoundField DataField="PayDate" HeaderText="Paid" DataFormatString="{0:yyyy-MM-dd HH:mm}" />
                    <asp:BoundField DataField="DeliveryDate" HeaderText="Delivery" DataFormatString="{0:yyyy-MM-dd HH:mm}" />
                    <asp:BoundField DataField="PayAmt" HeaderText="Amount" />
                    <asp:BoundField DataField="PaymentType" HeaderText="Payment" />
                    <asp:BoundField DataField="Olstatus" HeaderText="Status" />
                    <asp:TemplateField>
                        <ItemTemplate><asp:Button ID="btnDetails" runat="server" Text="Details" CommandName="EditDetails" /></ItemTemplate>
                    </asp:TemplateField>
                </Columns>
            </asp:GridView>
            <h3>Advance bookings</h3>
            <asp:GridView ID="GridView4" runat="server" CssClass="grid" AutoGenerateColumns="false" AllowPaging="true" PageSize="20"
                OnRowCommand="GridView4_RowCommand" OnPageIndexChanging="GridView4_PageIndexChanging" EmptyDataText="No advance bookings.">
                <Columns>
                    <asp:TemplateField HeaderText="Trans ID">
                        <ItemTemplate><asp:Label ID="lblTransid" runat="server" Text='<%# Eval("TransID") %>'></asp:Label></ItemTemplate>
                    </asp:TemplateField>
                    <asp:BoundField DataField="TransNo" HeaderText="Order No" />
                    <asp:BoundField DataField="PayDate" HeaderText="Paid" DataFormatString="{0:yyyy-MM-dd HH:mm}" />
                    <asp:BoundField DataField="DeliveryDate" HeaderText="Delivery" DataFormatString="{0:yyyy-MM-dd HH:mm}" />
                    <asp:BoundField DataField="PayAmt" HeaderText="Amount" />
                    <asp:BoundField DataField="PaymentType" HeaderText="Payment" />
                    <asp:BoundField DataField="Olstatus" HeaderText="Status" />
                    <asp:TemplateField>
                        <ItemTemplate><asp:Button ID="btnDetails" runat="server" Text="Details" CommandName="EditDetails" /></ItemTemplate>
                    </asp:TemplateField>
                </Columns>
            </asp:GridView>
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
