<%@ Page Title="Category Customize" Language="C#" MasterPageFile="~/SunMaster.Master" AutoEventWireup="true" Inherits="MILALIX.CategoryCustomize" %>

<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server">
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Web Order Category Customize</h2>
    <asp:UpdatePanel ID="updatepanel1" runat="server">
        <ContentTemplate>
            <div class="panel">
                <asp:DropDownList ID="cmbBranches" runat="server" AutoPostBack="true" OnSelectedIndexChanged="cmbBranches_SelectedIndexChanged"></asp:DropDownList>
                <span style="display:none">
                    <asp:TextBox ID="txtStartDt" runat="server" placeholder="yyyy-mm-dd" MaxLength="10"></asp:TextBox>
                    <ajaxToolkit:CalendarExtender ID="calFirstDueDate" runat="server" TargetControlID="txtStartDt" Format="yyyy-MM-dd" />
                    <asp:TextBox ID="txtEndDt" runat="server" placeholder="yyyy-mm-dd" MaxLength="10"></asp:TextBox>
                    <ajaxToolkit:CalendarExtender ID="CalendarExtender1" runat="server" TargetControlID="txtEndDt" Format="yyyy-MM-dd" />
                    <asp:Button ID="btnGetReports" runat="server" Text="Get Report" OnClick="btnGetReports_Click" />
                </span>
            </div>
            <asp:Panel ID="Panel8" runat="server" CssClass="panel">
                <p class="muted">Enable or disable a category on the web order menu and set its order (sequence no.); with "Timing" on,
                    the category shows only between its from and to times (hh:mm:ss).</p>
                <asp:GridView ID="grdCategoryCustom" runat="server" AutoGenerateColumns="false" CssClass="grid" DataKeyNames="MenuId"
                    OnRowCommand="grdCategoryCustom_RowCommand" OnRowDataBound="grdCategoryCustom_RowDataBound">
                    <Columns>
                        <asp:TemplateField HeaderText="No">
                            <ItemTemplate><asp:Label ID="lblCategoryNo1" runat="server" Text='<%# Eval("CategoryId") %>'></asp:Label></ItemTemplate>
                        </asp:TemplateField>
                        <asp:TemplateField HeaderText="Category">
                            <ItemTemplate><asp:Label ID="lblCategoryName" runat="server" Text='<%# Eval("Title") %>'></asp:Label></ItemTemplate>
                        </asp:TemplateField>
                        <asp:BoundField DataField="Description" HeaderText="Description" />
                        <asp:TemplateField HeaderText="Seq. no.">
                            <ItemTemplate><asp:TextBox ID="txtSeqno" runat="server" Text='<%# Eval("SeqNo") %>' Width="60px"></asp:TextBox></ItemTemplate>
                        </asp:TemplateField>
                        <asp:TemplateField HeaderText="Status">
                            <ItemTemplate><asp:Label ID="lblVisiblityStatus" runat="server" Text='<%# Eval("Visibility") %>'></asp:Label></ItemTemplate>
                        </asp:TemplateField>
                        <asp:TemplateField>
                            <ItemTemplate>
                                <asp:Button ID="btnEnable" runat="server" Text="Enable" CommandName="Enable" CommandArgument='<%# Container.DataItemIndex %>' />
                                <asp:Button ID="btnDisable" runat="server" Text="Disable" CommandName="Disable" CommandArgument='<%# Container.DataItemIndex %>' />
                            </ItemTemplate>
                        </asp:TemplateField>
                        <asp:TemplateField HeaderText="From / To">
                            <ItemTemplate>
                                <asp:TextBox ID="txtFromtime" runat="server" Text='<%# Eval("FromTime") %>' Width="80px" placeholder="hh:mm:ss"></asp:TextBox>
                                <asp:TextBox ID="txtTotime" runat="server" Text='<%# Eval("ToTime") %>' Width="80px" placeholder="hh:mm:ss"></asp:TextBox>
                            </ItemTemplate>
                        </asp:TemplateField>
                        <asp:TemplateField>
                            <ItemTemplate>
                                <asp:Button ID="btnSave" runat="server" Text="Save Timing" OnClick="btnSave_Click" CommandName="Save" CommandArgument='<%# Container.DataItemIndex %>' />
                            </ItemTemplate>
                        </asp:TemplateField>
                        <asp:TemplateField HeaderText="Timing">
                            <ItemTemplate>
                                <asp:CheckBox ID="chkActive" runat="server" AutoPostBack="true" OnCheckedChanged="chkActive_Changed"
                                    Checked='<%# Convert.ToString(Eval("ActiveTiming")) == "true" %>' />
                            </ItemTemplate>
                        </asp:TemplateField>
                    </Columns>
                </asp:GridView>
                <asp:GridView ID="GridView1" runat="server" Visible="false"></asp:GridView>
            </asp:Panel>
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
