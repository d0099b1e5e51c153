<%@ Page Title="Tax Analysis" Language="C#" MasterPageFile="~/SunMaster.Master" AutoEventWireup="true" Inherits="MILALIX.TaxAnalysis" %>

<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server">
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Tax Analysis</h2>
    <div class="panel">
        <asp:Button ID="btnExcel" runat="server" Text="Export to Excel" OnClick="btnExcel_Click" />
    </div>
    <asp:UpdatePanel ID="Upanel" runat="server">
        <ContentTemplate>
            <div class="panel">
                <div><asp:Label ID="lblBranchAliasName" runat="server"></asp:Label></div>
                <asp:DropDownList ID="cmbBranches" runat="server" AutoPostBack="true" OnSelectedIndexChanged="cmbBranches_SelectedIndexChanged1"></asp:DropDownList>
                From <asp:TextBox ID="txtFromDt" runat="server" placeholder="yyyy-mm-dd" MaxLength="10"></asp:TextBox>
                <ajaxToolkit:CalendarExtender ID="calexdFrom" runat="server" TargetControlID="txtFromDt" Format="yyyy-MM-dd" />
                To <asp:TextBox ID="txtToDt" runat="server" placeholder="yyyy-mm-dd" MaxLength="10"></asp:TextBox>
                <ajaxToolkit:CalendarExtender ID="calexdTo" runat="server" TargetControlID="txtToDt" Format="yyyy-MM-dd" />
                <asp:Button ID="btnGetReports" runat="server" Text="Get Report" OnClick="btnGetReports_Click" />
            </div>
            <div id="idTax" runat="server"><asp:Label ID="lblMsgTotalSelection" runat="server"></asp:Label></div>
            <asp:Label ID="DTTT" runat="server" CssClass="muted" Text="Taxes a day, with the bills of the day below it."></asp:Label>
            <asp:GridView ID="grdTaxAnalysis" runat="server" CssClass="grid" AutoGenerateColumns="false" OnRowCommand="grdTaxAnalysis_RowCommand"
                OnRowDataBound="grdTaxAnalysis_RowDataBound" OnSelectedIndexChanged="grdTaxAnalysis_SelectedIndexChanged" EmptyDataText="No sales in these dates.">
                <Columns>
                    <asp:BoundField DataField="businessdate" HeaderText="Date" DataFormatString="{0:yyyy-MM-dd}" />
                    <asp:BoundField DataField="Paymenttype" HeaderText="Payment" />
                    <asp:BoundField DataField="Total" HeaderText="Total" />
                    <asp:BoundField DataField="taxableamount" HeaderText="Taxable" />
                    <asp:BoundField DataField="Tax1" HeaderText="SVC" />
                    <asp:BoundField DataField="Tax2" HeaderText="GST" />
                    <asp:BoundField DataField="Tax3" HeaderText="Tax 3" DataFormatString="{0:N2}" />
                    <asp:BoundField DataField="TaxAmount" HeaderText="Tax amount" />
                    <asp:TemplateField>
                        <ItemTemplate>
                            </td></tr><tr><td></td><td colspan="7">
                            <asp:GridView ID="grdDetails" runat="server" CssClass="grid" AutoGenerateColumns="false" OnRowDataBound="OnRowDataBoundChild">
                                <Columns>
                                    <asp:BoundField DataField="TransID" HeaderText="Bill" />
                                    <asp:BoundField DataField="PaymentType" HeaderText="Payment" />
                                    <asp:BoundField DataField="Sales" HeaderText="Sales" />
                                    <asp:BoundField DataField="Taxablemaount" HeaderText="Taxable" />
                                    <asp:BoundField DataField="SVC" HeaderText="SVC" />
                                    <asp:BoundField DataField="GST" HeaderText="GST" />
                                    <asp:BoundField DataField="TAX3" HeaderText="Tax 3" />
                                    <asp:BoundField DataField="Other_Tax" HeaderText="Other tax" />
                                    <asp:BoundField DataField="Total" HeaderText="Total" />
                                </Columns>
                            </asp:GridView>
                        </ItemTemplate>
                    </asp:TemplateField>
                </Columns>
            </asp:GridView>
        </ContentTemplate>
    </asp:UpdatePanel>
    <asp:UpdateProgress ID="UpdateProgress" runat="server" AssociatedUpdatePanelID="Upanel">
        <ProgressTemplate><span class="muted">Loading...</span></ProgressTemplate>
    </asp:UpdateProgress>
</asp:Content>
