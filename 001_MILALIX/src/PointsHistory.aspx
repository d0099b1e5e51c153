<%@ Page Title="Points History" Language="C#" MasterPageFile="~/SunMaster.Master" AutoEventWireup="true" Inherits="MILALIX.PointsHistory" %>

<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server">
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <div class="panel">
        <h2>Points History</h2>
        <asp:Button ID="btnExcelHeader" runat="server" Text="Excel (summary)" OnClick="btnExcelHeader_Click" />
        <asp:Button ID="btnExcel" runat="server" Text="Excel (details)" OnClick="btnExcel_Click" />
    </div>
    <asp:UpdatePanel ID="updatepanel1" runat="server">
        <Triggers>
            <asp:PostBackTrigger ControlID="BtnGenerate" />
        </Triggers>
        <ContentTemplate>
            <div class="panel">
                <div class="field">
                    <label>Branch</label>
                    <asp:DropDownList ID="cmbBranches" runat="server" AutoPostBack="true" OnSelectedIndexChanged="cmbBranches_SelectedIndexChanged"></asp:DropDownList>
                    <asp:Label ID="lblBranchAliasName" runat="server"></asp:Label>
                </div>
                <div class="field">
                    <label>From</label><asp:TextBox ID="txtStartDt" runat="server" placeholder="yyyy-mm-dd"></asp:TextBox>
                    <ajaxToolkit:CalendarExtender ID="calFirstDueDate" runat="server" TargetControlID="txtStartDt" Format="yyyy-MM-dd" />
                    <label>To</label><asp:TextBox ID="txtEndDt" runat="server" placeholder="yyyy-mm-dd"></asp:TextBox>
                    <ajaxToolkit:CalendarExtender ID="CalendarExtender1" runat="server" TargetControlID="txtEndDt" Format="yyyy-MM-dd" />
                </div>
                <div class="field">
                    <asp:Label ID="Label2" runat="server" Text="Customer name"></asp:Label>
                    <asp:TextBox ID="txtCustomerName" runat="server"></asp:TextBox>
                    <label>Customer number</label>
                    <asp:TextBox ID="txtCutomerNumber" runat="server"></asp:TextBox>
                    <asp:Button ID="btnSearch" runat="server" Text="Search" OnClick="btnSearch_Click" />
                </div>
                <asp:Label ID="lblSearchResult" runat="server" CssClass="muted"></asp:Label>
                <asp:Panel ID="Panel8" runat="server">
                    <asp:GridView ID="grdCustomerMaster" runat="server" CssClass="grid" AutoGenerateColumns="false">
                        <Columns>
                            <asp:TemplateField><ItemTemplate><asp:CheckBox ID="chkSelect" runat="server" AutoPostBack="true" OnCheckedChanged="CheckBox_Changed" /></ItemTemplate></asp:TemplateField>
                            <asp:BoundField DataField="CustomerNumber" HeaderText="No." />
                            <asp:TemplateField HeaderText="Customer Number"><ItemTemplate><asp:Label ID="lblCustomerNumber" runat="server" Text='<%# Eval("CustomerNumber") %>'></asp:Label></ItemTemplate></asp:TemplateField>
                            <asp:BoundField DataField="CurrentPoints" HeaderText="Current Points" />
                            <asp:TemplateField HeaderText="Customer Name"><ItemTemplate><asp:Label ID="lblCustomerName" runat="server" Text='<%# Eval("CustomerName") %>'></asp:Label></ItemTemplate></asp:TemplateField>
                        </Columns>
                    </asp:GridView>
                </asp:Panel>
                <asp:Button ID="BtnGenerate" runat="server" Text="Generate" OnClick="BtnGenerate_Click" />
                <asp:Label ID="lblGreeting" runat="server"></asp:Label>
            </div>
            <div class="panel">
                <asp:Label ID="lblSearchResult2" runat="server" CssClass="muted"></asp:Label>
                <asp:GridView ID="grdPointsHead" runat="server" CssClass="grid" AutoGenerateColumns="false" OnRowCommand="grdPointsHead_RowCommand" OnRowDataBound="grdPointsHead_RowDataBound">
                    <Columns>
                        <asp:TemplateField>
                            <ItemTemplate><asp:Button ID="Button1" runat="server" Text="D" CommandName='<%# Eval("CustomerNumber") %>' CommandArgument='<%# Container.DataItemIndex %>' /></ItemTemplate>
                        </asp:TemplateField>
                        <asp:TemplateField HeaderText="Customer">
                            <ItemTemplate><asp:Label ID="lblCustomerNumber" runat="server" Text='<%# Eval("CustomerNumber") %>'></asp:Label> <%# Eval("CustomerName") %></ItemTemplate>
                        </asp:TemplateField>
                        <asp:BoundField DataField="OPBAL" HeaderText="Opening" />
                        <asp:TemplateField>
                            <HeaderTemplate>Earned <asp:Label ID="HEP" runat="server" Visible="false"></asp:Label></HeaderTemplate>
                            <ItemTemplate><%# Eval("EP") %></ItemTemplate>
                        </asp:TemplateField>
                        <asp:TemplateField>
                            <HeaderTemplate>Redeemed <asp:Label ID="HRDM" runat="server" Visible="false"></asp:Label></HeaderTemplate>
                            <ItemTemplate><%# Eval("RDM") %></ItemTemplate>
                        </asp:TemplateField>
                        <asp:TemplateField>
                            <HeaderTemplate>Adjusted <asp:Label ID="HADJ" runat="server" Visible="false"></asp:Label></HeaderTemplate>
                            <ItemTemplate><%# Eval("Adj") %></ItemTemplate>
                        </asp:TemplateField>
                        <asp:BoundField DataField="CLOBAL" HeaderText="Closing" />
                        <asp:TemplateField HeaderText="Movements">
                            <ItemTemplate>
                                <asp:GridView ID="gvchild" runat="server" CssClass="grid" AutoGenerateColumns="false">
                                    <Columns>
                                        <asp:BoundField DataField="Transdate" HeaderText="Date" DataFormatString="{0:yyyy-MM-dd HH:mm}" />
                                        <asp:BoundField DataField="TransNo" HeaderText="Trans No" />
                                        <asp:BoundField DataField="EP" HeaderText="Earned" />
                                        <asp:BoundField DataField="RDM" HeaderText="Redeemed" />
                                        <asp:BoundField DataField="Adj" HeaderText="Adjusted" />
                                        <asp:BoundField DataField="CurrentPoints" HeaderText="Current" />
                                    </Columns>
                                </asp:GridView>
                            </ItemTemplate>
                        </asp:TemplateField>
                    </Columns>
                </asp:GridView>
            </div>
        </ContentTemplate>
    </asp:UpdatePanel>
    <asp:UpdateProgress ID="UpdateProgress" runat="server" AssociatedUpdatePanelID="updatepanel1">
        <ProgressTemplate><span class="muted">Loading...</span></ProgressTemplate>
    </asp:UpdateProgress>
</asp:Content>
