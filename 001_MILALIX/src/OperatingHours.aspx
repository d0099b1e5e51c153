<%@ Page Title="Operating Hours" Language="C#" MasterPageFile="~/SunMaster.Master" AutoEventWireup="true" Inherits="MILALIX.OperatingHours" %>

<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server">
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Operating Hours</h2>
    <asp:UpdatePanel ID="updatepanel1" runat="server">
        <ContentTemplate>
            <div class="panel">
                <div><asp:Label ID="lblBranchAliasName" runat="server"></asp:Label></div>
                <asp:DropDownList ID="cmbBranches" runat="server" AutoPostBack="true" OnSelectedIndexChanged="cmbBranches_SelectedIndexChanged"></asp:DropDownList>
            </div>
            <div id="Type1" runat="server" class="panel" visible="false">
                <h3>Web ordering hours a day</h3>
                <p class="muted">Tick the days to change, set the times (HH:mm) and save.</p>
                <asp:GridView ID="grdOperatingHours" runat="server" AutoGenerateColumns="false" CssClass="grid" OnRowDataBound="grdOperatingHours_RowDataBound">
                    <Columns>
                        <asp:TemplateField HeaderText="Select">
                            <ItemTemplate><asp:CheckBox ID="chkSelect" runat="server" /></ItemTemplate>
                        </asp:TemplateField>
                        <asp:TemplateField HeaderText="Id">
                            <ItemTemplate><asp:Label ID="lblid" runat="server" Text='<%# Eval("id") %>'></asp:Label></ItemTemplate>
                        </asp:TemplateField>
                        <asp:TemplateField HeaderText="Day">
                            <ItemTemplate><asp:Label ID="lblDays" runat="server" Text='<%# Eval("Days") %>'></asp:Label></ItemTemplate>
                        </asp:TemplateField>
                        <asp:TemplateField HeaderText="Active">
                            <ItemTemplate><asp:CheckBox ID="ChoiceCheckBox" runat="server" Checked='<%# Convert.ToString(Eval("Active")) == "1" %>' /></ItemTemplate>
                        </asp:TemplateField>
                        <asp:BoundField DataField="StatusText" HeaderText="Status" />
                        <asp:TemplateField HeaderText="Start">
                            <ItemTemplate><asp:TextBox ID="txtT1_StTm" runat="server" Width="70" placeholder="HH:mm" Text='<%# Eval("StartTm", "{0:HH:mm}") %>'></asp:TextBox></ItemTemplate>
                        </asp:TemplateField>
                        <asp:TemplateField HeaderText="End">
                            <ItemTemplate><asp:TextBox ID="txtT1_EndTm" runat="server" Width="70" placeholder="HH:mm" Text='<%# Eval("EndTm", "{0:HH:mm}") %>'></asp:TextBox></ItemTemplate>
                        </asp:TemplateField>
                        <asp:TemplateField HeaderText="Special hours">
                            <ItemTemplate><asp:CheckBox ID="ChoiceCheckBox5" runat="server" Checked='<%# Convert.ToString(Eval("IsSpecialHours")) == "1" %>' /></ItemTemplate>
                        </asp:TemplateField>
                        <asp:TemplateField HeaderText="Special end">
                            <ItemTemplate><asp:TextBox ID="txtSpl_EndTm" runat="server" Width="70" placeholder="HH:mm" Text='<%# Eval("Special_EndTm", "{0:HH:mm}") %>'></asp:TextBox></ItemTemplate>
                        </asp:TemplateField>
                    </Columns>
                </asp:GridView>
                <p><asp:Button ID="btnSave" runat="server" Text="Save" OnClick="btnSave_Click" /></p>
            </div>
            <div id="Type2" runat="server" class="panel" visible="false">
                <h3>Web ordering shifts a day</h3>
                <p><asp:Label ID="lblShiftOperativeHrs" runat="server" CssClass="muted"></asp:Label></p>
                <asp:GridView ID="grdShiftOperativeHours" runat="server" AutoGenerateColumns="false" CssClass="grid" OnRowDataBound="grdShiftOperativeHours_RowDataBound">
                    <Columns>
                        <asp:TemplateField HeaderText="Select">
                            <ItemTemplate><asp:CheckBox ID="chkSelect" runat="server" /></ItemTemplate>
                        </asp:TemplateField>
                        <asp:TemplateField HeaderText="Id">
                            <ItemTemplate><asp:Label ID="lblid" runat="server" Text='<%# Eval("id") %>'></asp:Label></ItemTemplate>
                        </asp:TemplateField>
                        <asp:TemplateField HeaderText="Day">
                            <ItemTemplate><asp:Label ID="lblDays" runat="server" Text='<%# Eval("Days") %>'></asp:Label></ItemTemplate>
                        </asp:TemplateField>
                        <asp:TemplateField HeaderText="Shift 1">
                            <ItemTemplate><asp:CheckBox ID="Shift1CheckBox" runat="server" Checked='<%# Convert.ToString(Eval("Shift1")) == "1" %>' /></ItemTemplate>
                        </asp:TemplateField>
                        <asp:TemplateField HeaderText="Shift 1 start">
                            <ItemTemplate><asp:TextBox ID="txtTriggerTime_S1" runat="server" Width="70" placeholder="HH:mm" Text='<%# Eval("TriggerTime_S1", "{0:HH:mm}") %>'></asp:TextBox></ItemTemplate>
                        </asp:TemplateField>
                        <asp:TemplateField HeaderText="Shift 1 end">
                            <ItemTemplate><asp:TextBox ID="txtTriggerTime_E1" runat="server" Width="70" placeholder="HH:mm" Text='<%# Eval("TriggerTime_E1", "{0:HH:mm}") %>'></asp:TextBox></ItemTemplate>
                        </asp:TemplateField>
                        <asp:TemplateField HeaderText="Shift 2">
                            <ItemTemplate><asp:CheckBox ID="Shift2CheckBox" runat="server" Checked='<%# Convert.ToString(Eval("Shift2")) == "1" %>' /></ItemTemplate>
                        </asp:TemplateField>
                        <asp:TemplateField HeaderText="Shift 2 start">
                            <ItemTemplate><asp:TextBox ID="txtTriggerTime_S2" runat="server" Width="70" placeholder="HH:mm" Text='<%# Eval("TriggerTime_S2", "{0:HH:mm}") %>'></asp:TextBox></ItemTemplate>
                        </asp:TemplateField>
                        <asp:TemplateField HeaderText="Shift 2 end">
                            <ItemTemplate><asp:TextBox ID="txtTriggerTime_E2" runat="server" Width="70" placeholder="HH:mm" Text='<%# Eval("TriggerTime_E2", "{0:HH:mm}") %>'></asp:TextBox></ItemTemplate>
                        </asp:TemplateField>
                    </Columns>
                </asp:GridView>
                <p><asp:Button ID="btnSave2" runat="server" Text="Save" OnClick="btnSave2_Click" /></p>
            </div>
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
