<%@ Page Title="Condiment Group" Language="C#" MasterPageFile="~/SunMaster.Master" AutoEventWireup="true" Inherits="MILALIX.Condimentgroup" %>

<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server">
    <link href="Styles/condiments.css" rel="stylesheet" type="text/css" />
    <script src="Scripts/condiments.js" type="text/javascript"></script>
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Condiment Group</h2>
    <asp:UpdatePanel ID="updatepanel1" runat="server">
        <ContentTemplate>
            <div class="panel row">
                <label>Branch</label>
                <asp:DropDownList ID="cmbBranches" runat="server" AutoPostBack="true" OnSelectedIndexChanged="cmbBranches_SelectedIndexChanged"></asp:DropDownList>
                <asp:Label ID="lblBranchAliasName" runat="server"></asp:Label>
                <asp:Label ID="lblGreeting" runat="server" CssClass="muted"></asp:Label>
                <span style="display:none">
                    <asp:TextBox ID="txtStartDt" runat="server"></asp:TextBox>
                    <asp:TextBox ID="txtEndDt" runat="server"></asp:TextBox>
                    <asp:Button ID="btnGetReports" runat="server" Text="Get" OnClick="btnGetReports_Click" Visible="false" />
                </span>
            </div>
            <div class="tabs">
                <ul class="nav">
                    <li id="liBasic" runat="server"><a id="aBasic" runat="server" href="#" class="nav-link active" onclick="return showTab(this);">Modifier</a></li>
                    <li id="liList" runat="server"><a id="aList" runat="server" href="#" class="nav-link" onclick="return showTab(this);">List</a></li>
                </ul>
                <div class="panel">
                    <asp:Panel ID="hBasic" runat="server" class="tab-pane fade show active">
                        <div class="row"><label>Modifier ID</label><asp:Label ID="lblModifierControlID" runat="server"></asp:Label></div>
                        <table class="grid">
                            <tr><th>Step</th><th>Type</th><th><asp:Label ID="Label1" runat="server" Text="Code"></asp:Label></th><th><asp:Label ID="Label2" runat="server" Text="Description"></asp:Label></th>
                                <th><asp:Label ID="Label3" runat="server" Text="Min"></asp:Label></th><th><asp:Label ID="Label4" runat="server" Text="Max"></asp:Label></th></tr>
                            <tr><td>Item</td>
                                <td><asp:DropDownList ID="cmbStep1" runat="server" AutoPostBack="true" OnSelectedIndexChanged="cmbStep1_SelectedIndexChanged">
                                        <asp:ListItem Value="0">Select</asp:ListItem><asp:ListItem Value="1">Inventory</asp:ListItem></asp:DropDownList>
                                    <asp:Button ID="btnStep1" runat="server" Text="..." OnClick="btnStep_Click" /></td>
                                <td><asp:Label ID="lblStep1Barcode" runat="server"></asp:Label></td><td><asp:Label ID="lblStep1Desc" runat="server"></asp:Label></td>
                                <td><asp:TextBox ID="txtMinStep1" runat="server" Enabled="false"></asp:TextBox></td><td><asp:TextBox ID="txtMaxStep1" runat="server" Enabled="false"></asp:TextBox></td></tr>
                            <tr><td>Level 1</td>
                                <td><asp:DropDownList ID="cmbLevel1" runat="server" AutoPostBack="true" OnSelectedIndexChanged="cmbLevel1_SelectedIndexChanged"><asp:ListItem Value="0">Select</asp:ListItem><asp:ListItem Value="8">Condiment Group</asp:ListItem></asp:DropDownList>
                                    <asp:Button ID="btnLevel1" runat="server" Text="..." OnClick="btnLevel1_click" /></td>
                                <td><asp:Label ID="lblLevel1ID" runat="server"></asp:Label></td><td><asp:Label ID="lblLevel1Desc" runat="server"></asp:Label></td>
                                <td><asp:TextBox ID="txtMin1" runat="server" Text="0"></asp:TextBox></td><td><asp:TextBox ID="txtMax1" runat="server" Text="0"></asp:TextBox></td></tr>
                            <tr><td>Level 2</td>
                                <td><asp:DropDownList ID="cmbLevel2" runat="server" AutoPostBack="true" OnSelectedIndexChanged="cmbLevel2_SelectedIndexChanged"><asp:ListItem Value="0">Select</asp:ListItem><asp:ListItem Value="8">Condiment Group</asp:ListItem></asp:DropDownList>
                                    <asp:Button ID="btnLevel2" runat="server" Text="..." OnClick="btnLevel2_click" /></td>
                                <td><asp:Label ID="lblLevel2ID" runat="server"></asp:Label></td><td><asp:Label ID="lblLevel2Desc" runat="server"></asp:Label></td>
                                <td><asp:TextBox ID="txtMin2" runat="server" Text="0"></asp:TextBox></td><td><asp:TextBox ID="txtMax2" runat="server" Text="0"></asp:TextBox></td></tr>
                            <tr><td>Level 3</td>
                                <td><asp:DropDownList ID="cmbLevel3" runat="server" AutoPostBack="true" OnSelectedIndexChanged="cmbLevel3_SelectedIndexChanged"><asp:ListItem Value="0">Select</asp:ListItem><asp:ListItem Value="8">Condiment Group</asp:ListItem></asp:DropDownList>
                                    <asp:Button ID="btnLevel3" runat="server" Text="..." OnClick="btnLevel3_click" /></td>
                                <td><asp:Label ID="lblLevel3ID" runat="server"></asp:Label></td><td><asp:Label ID="lblLevel3Desc" runat="server"></asp:Label></td>
                                <td><asp:TextBox ID="txtMin3" runat="server" Text="0"></asp:TextBox></td><td><asp:TextBox ID="txtMax3" runat="server" Text="0"></asp:TextBox></td></tr>
                            <tr><td>Level 4</td>
                                <td><asp:DropDownList ID="cmbLevel4" runat="server" AutoPostBack="true" OnSelectedIndexChanged="cmbLevel4_SelectedIndexChanged"><asp:ListItem Value="0">Select</asp:ListItem><asp:ListItem Value="8">Condiment Group</asp:ListItem></asp:DropDownList>
                                    <asp:Button ID="btnLevel4" runat="server" Text="..." OnClick="btnLevel4_click" /></td>
                                <td><asp:Label ID="lblLevel4ID" runat="server"></asp:Label></td><td><asp:Label ID="lblLevel4Desc" runat="server"></asp:Label></td>
                                <td><asp:TextBox ID="txtMin4" runat="server" Text="0"></asp:TextBox></td><td><asp:TextBox ID="txtMax4" runat="server" Text="0"></asp:TextBox></td></tr>
                            <tr><td>Level 5</td>
                                <td><asp:DropDownList ID="cmbLevel5" runat="server" AutoPostBack="true" OnSelectedIndexChanged="cmbLevel5_SelectedIndexChanged"><asp:ListItem Value="0">Select</asp:ListItem><asp:ListItem Value="8">Condiment Group</asp:ListItem></asp:DropDownList>
                                    <asp:Button ID="btnLevel5" runat="server" Text="..." OnClick="btnLevel5_click" /></td>
                                <td><asp:Label ID="lblLevel5ID" runat="server"></asp:Label></td><td><asp:Label ID="lblLevel5Desc" runat="server"></asp:Label></td>
                                <td><asp:TextBox ID="txtMin5" runat="server" Text="0"></asp:TextBox></td><td><asp:TextBox ID="txtMax5" runat="server" Text="0"></asp:TextBox></td></tr>
                        </table>
                        <p><asp:Button ID="btnSaveModifier" runat="server" Text="Save" OnClick="btnSaveModifier_click" /></p>
                        <h3><asp:Label ID="lblHeader" runat="server"></asp:Label></h3>
                        <asp:Panel ID="Panel1" runat="server">
                            <asp:GridView ID="GrdLinkView" runat="server" AutoGenerateColumns="false" CssClass="grid">
                                <Columns>
                                    <asp:TemplateField><ItemTemplate><asp:CheckBox ID="chkSelect" runat="server" AutoPostBack="true" OnCheckedChanged="chkSelect_CheckedChanged" /></ItemTemplate></asp:TemplateField>
                                    <asp:TemplateField HeaderText="Code"><ItemTemplate><asp:Label ID="lblID" runat="server" Text='<%# Eval("row1") %>'></asp:Label></ItemTemplate></asp:TemplateField>
                                    <asp:TemplateField HeaderText="Name"><ItemTemplate><asp:Label ID="lblName" runat="server" Text='<%# Eval("row2") %>'></asp:Label></ItemTemplate></asp:TemplateField>
                                </Columns>
                            </asp:GridView>
                        </asp:Panel>
                    </asp:Panel>
                    <asp:Panel ID="hList" runat="server" class="tab-pane fade">
                        <asp:Panel ID="Panel2" runat="server">
                            <asp:GridView ID="grdModList" runat="server" AutoGenerateColumns="false" CssClass="grid">
                                <Columns>
                                    <asp:TemplateField><ItemTemplate><asp:CheckBox ID="chkSelectMod" runat="server" OnCheckedChanged="chkSelectMod_CheckedChanged" /></ItemTemplate></asp:TemplateField>
                                    <asp:TemplateField HeaderText="ID"><ItemTemplate><asp:Label ID="lblControlID" runat="server" Text='<%# Eval("ControlID") %>'></asp:Label></ItemTemplate></asp:TemplateField>
                                    <asp:BoundField DataField="ControlCode" HeaderText="Code" />
                                    <asp:BoundField DataField="ControlName" HeaderText="Item" />
                                    <asp:BoundField DataField="ProcessName1" HeaderText="Level 1" />
                                    <asp:BoundField DataField="ProcessName2" HeaderText="Level 2" />
                                    <asp:BoundField DataField="ProcessName3" HeaderText="Level 3" />
                                </Columns>
                            </asp:GridView>
                        </asp:Panel>
                        <asp:Button ID="btnUpdate" runat="server" Text="Edit selected" OnClick="btnUpdate_Click" />
                    </asp:Panel>
                </div>
            </div>
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
