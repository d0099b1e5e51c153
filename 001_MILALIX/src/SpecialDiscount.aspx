<%@ Page Title="Special Discount" Language="C#" MasterPageFile="~/SunMaster.Master" AutoEventWireup="true" Inherits="MILALIX.SpecialDiscount" %>

<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server">
    <link href="Styles/condiments.css" rel="stylesheet" type="text/css" />
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Special Discount</h2>
    <asp:UpdatePanel ID="updatepanel1" runat="server">
        <ContentTemplate>
            <div class="panel row">
                <asp:Label ID="lblBranchAliasName" runat="server"></asp:Label>
                <asp:DropDownList ID="cmbBranches" runat="server" AutoPostBack="true" OnSelectedIndexChanged="cmbBranches_SelectedIndexChanged"></asp:DropDownList>
                <label>From</label><asp:TextBox ID="txtFromDt" runat="server" placeholder="yyyy-mm-dd" MaxLength="10"></asp:TextBox>
                <ajaxToolkit:CalendarExtender ID="calFirstDueDate" runat="server" TargetControlID="txtFromDt" Format="yyyy-MM-dd" />
                <label>To</label><asp:TextBox ID="txtToDt" runat="server" placeholder="yyyy-mm-dd" MaxLength="10"></asp:TextBox>
                <ajaxToolkit:CalendarExtender ID="CalendarExtender1" runat="server" TargetControlID="txtToDt" Format="yyyy-MM-dd" />
                <asp:Label ID="lblCustNo" runat="server" Text="Customer no."></asp:Label><asp:TextBox ID="txtCustNo" runat="server" MaxLength="30"></asp:TextBox>
                <asp:Button ID="btnGenerate" runat="server" Text="Generate" OnClick="btnGenerate_Click" />
                <asp:Button ID="btnExcel" runat="server" Text="Excel" OnClick="btnExcel_Click" />
            </div>
            <div id="idGenReport" runat="server" class="panel">
                <p><asp:Label ID="lblMsgTotalSelection" runat="server"></asp:Label></p>
                <asp:GridView ID="GridView1" runat="server" AutoGenerateColumns="false" CssClass="grid" ShowFooter="true" AllowPaging="true" PageSize="50"
                    OnPageIndexChanging="GridView1_PageIndexChanging" EmptyDataText="No special discounts in these dates.">
                    <Columns>
                        <asp:BoundField DataField="TransDate" HeaderText="Date" />
                        <asp:BoundField DataField="CustomerNumber" HeaderText="Customer no." />
                        <asp:BoundField DataField="CustomerName" HeaderText="Customer" />
                        <asp:BoundField DataField="Slot1" HeaderText="Shift 1" DataFormatString="{0:#,##0.00}" />
                        <asp:BoundField DataField="Slot2" HeaderText="Shift 2" DataFormatString="{0:#,##0.00}" />
                        <asp:BoundField DataField="Slot3" HeaderText="Shift 3" DataFormatString="{0:#,##0.00}" />
                        <asp:BoundField DataField="Slot4" HeaderText="Shift 4" DataFormatString="{0:#,##0.00}" />
                        <asp:BoundField DataField="Total" HeaderText="Total" DataFormatString="{0:#,##0.00}" />
                    </Columns>
                </asp:GridView>
            </div>
        </ContentTemplate>
        <Triggers>
            <asp:PostBackTrigger ControlID="btnExcel" />
        </Triggers>
    </asp:UpdatePanel>
    <asp:UpdateProgress ID="UpdateProgress" runat="server" AssociatedUpdatePanelID="updatepanel1">
        <ProgressTemplate><span class="muted">Loading...</span></ProgressTemplate>
    </asp:UpdateProgress>
</asp:Content>
