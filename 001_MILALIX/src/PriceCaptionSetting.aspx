<%@ Page Title="Price Caption Setting" Language="C#" MasterPageFile="~/SunMaster.Master" AutoEventWireup="true" Inherits="MILALIX.PriceCaptionSetting" %>

<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server">
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Price Caption Setting</h2>
    <asp:UpdatePanel ID="updatepanel1" runat="server">
        <ContentTemplate>
            <div class="panel">
                <div><asp:Label ID="lblBranchAliasName" runat="server"></asp:Label></div>
                <asp:DropDownList ID="cmbBranches" runat="server" AutoPostBack="true" OnSelectedIndexChanged="cmbBranches_SelectedIndexChanged"></asp:DropDownList>
                <span style="display:none">
                    <asp:TextBox ID="txtStartDt" runat="server"></asp:TextBox>
                    <ajaxToolkit:CalendarExtender ID="calFirstDueDate" runat="server" TargetControlID="txtStartDt" Format="yyyy-MM-dd" />
                    <asp:TextBox ID="txtEndDt" runat="server"></asp:TextBox>
                    <ajaxToolkit:CalendarExtender ID="CalendarExtender1" runat="server" TargetControlID="txtEndDt" Format="yyyy-MM-dd" />
                    <asp:Button ID="btnGetReports" runat="server" Text="Get Report" OnClick="btnGetReports_Click" />
                </span>
            </div>
            <div class="panel narrow">
                <h3>Price caption</h3>
                <div class="field">
                    <label>Caption id (empty for a new caption)</label>
                    <asp:TextBox ID="txtPriceCaptionID" runat="server" Width="80"></asp:TextBox>
                </div>
                <div class="field">
                    <label>Caption name</label>
                    <asp:TextBox ID="txtPriceCaptionName" runat="server" MaxLength="100"></asp:TextBox>
                </div>
                <div class="field"><label>Price 1 caption</label><asp:TextBox ID="txtPrice1Caption1" runat="server" MaxLength="100"></asp:TextBox></div>
                <div class="field"><label>Price 2 caption</label><asp:TextBox ID="txtPrice1Caption2" runat="server" MaxLength="100"></asp:TextBox></div>
                <div class="field"><label>Price 3 caption</label><asp:TextBox ID="txtPrice1Caption3" runat="server" MaxLength="100"></asp:TextBox></div>
                <div class="field"><label>Price 4 caption</label><asp:TextBox ID="txtPrice1Caption4" runat="server" MaxLength="100"></asp:TextBox></div>
                <asp:Button ID="btnSavePriceCaption" runat="server" Text="Save" OnClick="btnSavePriceCaption_Click" />
            </div>
            <asp:Panel ID="Panel8" runat="server" CssClass="panel">
                <h3>Price captions</h3>
                <asp:GridView ID="grdPriceCaption" runat="server" AutoGenerateColumns="false" CssClass="grid" OnSelectedIndexChanged="OnSelectedIndexChanged">
                    <Columns>
                        <asp:TemplateField HeaderText="Id">
                            <ItemTemplate><asp:Label ID="lblPriceCaptionID" runat="server" Text='<%# Eval("ID") %>'></asp:Label></ItemTemplate>
                        </asp:TemplateField>
                        <asp:TemplateField HeaderText="Caption name">
                            <ItemTemplate><asp:Label ID="lblPriceCaptionname" runat="server" Text='<%# Eval("pricecaptionname") %>'></asp:Label></ItemTemplate>
                        </asp:TemplateField>
                        <asp:CommandField ShowSelectButton="true" SelectText="Edit" />
                    </Columns>
                </asp:GridView>
            </asp:Panel>
            <p><asp:Label ID="lblGreeting" runat="server"></asp:Label></p>
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
