<%@ Page Title="Modifier" Language="C#" MasterPageFile="~/SunMaster.Master" AutoEventWireup="true" Inherits="MILALIX.Modifier" %>

<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server">
    <link href="Styles/condiments.css" rel="stylesheet" type="text/css" />
    <script src="Scripts/condiments.js" type="text/javascript"></script>
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Modifier</h2>
    <asp:UpdatePanel ID="updatepanel1" runat="server">
        <ContentTemplate>
            <div class="panel row">
                <asp:Label ID="Label5" runat="server" Text="Branch"></asp:Label>
                <asp:DropDownList ID="cmbBranches" runat="server" AutoPostBack="true" OnSelectedIndexChanged="cmbBranches_SelectedIndexChanged"></asp:DropDownList>
                <asp:Label ID="lblBranchAliasName" runat="server"></asp:Label>
                <input type="button" value="Modifier list" onclick="ShowModalModifier();" />
                <span style="display:none">
                    <asp:TextBox ID="txtStartDt" runat="server"></asp:TextBox>
                    <asp:TextBox ID="txtEndDt" runat="server"></asp:TextBox>
                    <asp:Button ID="btnGetReports" runat="server" Text="Get" OnClick="btnGetReports_Click" Visible="false" />
                </span>
            </div>
            <asp:Panel ID="hBasic" runat="server" CssClass="panel">
                <div class="row">
                    <label>Modifier ID</label><asp:Label ID="lblModifierControlID" runat="server"></asp:Label>
                    <asp:Button ID="btnClear" runat="server" Text="Clear" OnClick="btnClear_click" />
                </div>
                <table class="grid">
                    <tr><th>Step</th><th>Type</th><th><asp:Label ID="Label1" runat="server" Text="Code"></asp:Label></th><th><asp:Label ID="Label2" runat="server" Text="Description"></asp:Label></th>
                        <th><asp:Label ID="Label3" runat="server" Text="Min"></asp:Label></th><th><asp:Label ID="Label4" runat="server" Text="Max"></asp:Label></th><th><asp:Label ID="Label6" runat="server" Text="Upgrade"></asp:Label></th></tr>
                    <tr><td>Item</td>
                        <td><asp:DropDownList ID="cmbStep1" runat="server" AutoPostBack="true" OnSelectedIndexChanged="cmbStep1_SelectedIndexChanged">
                                <asp:ListItem Value="0">Select</asp:ListItem><asp:ListItem Value="1">Inventory</asp:ListItem><asp:ListItem Value="2">Category</asp:ListItem>
                                <asp:ListItem Value="3">Group1</asp:ListItem><asp:ListItem Value="4">Group2</asp:ListItem><asp:ListItem Value="5">Group3</asp:ListItem>
                                <asp:ListItem Value="6">Group4</asp:ListItem><asp:ListItem Value="7">Group5</asp:ListItem></asp:DropDownList>
                            <asp:Button ID="btnStep1" runat="server" Text="..." OnClick="btnStep_Click" /></td>
                        <td><asp:Label ID="lblStep1Barcode" runat="server"></asp:Label></td><td><asp:Label ID="lblStep1Desc" runat="server"></asp:Label></td>
                        <td><asp:TextBox ID="txtMinStep1" runat="server" Enabled="false"></asp:TextBox></td><td><asp:TextBox ID="txtMaxStep1" runat="server" Enabled="false"></asp:TextBox></td>
                        <td><asp:TextBox ID="TextBox1" runat="server" Enabled="false"></asp:TextBox></td></tr>
                        <tr><td>Level 1</td>
                            <td><asp:DropDownList ID="cmbLevel1" runat="server" AutoPostBack="true" OnSelectedIndexChanged="cmbLevel1_SelectedIndexChanged"><asp:ListItem Value="0">Select</asp:ListItem><asp:ListItem Value="8">Condiment Group</asp:ListItem></asp:DropDownList>
                                <asp:Button ID="btnLevel1" runat="server" Text="..." OnClick="btnLevel1_click" /></td>
                            <td><asp:Label ID="lblLevel1ID" runat="server"></asp:Label></td><td><asp:Label ID="lblLevel1Desc" runat="server"></asp:Label></td>
                            <td><asp:TextBox ID="txtMin1" runat="server" Text="0"></asp:TextBox></td><td><asp:TextBox ID="txtMax1" runat="server" Text="0"></asp:TextBox></td>
                            <td><asp:CheckBox ID="chkupgrade1" runat="server" /></td></tr>
                        <tr><td>Level 2</td>
                            <td><asp:DropDownList ID="cmbLevel2" runat="server" AutoPostBack="true" OnSelectedIndexChanged="cmbLevel2_SelectedIndexChanged"><asp:ListItem Value="0">Select</asp:ListItem><asp:ListItem Value="8">Condiment Group</asp:ListItem></asp:DropDownList>
                                <asp:Button ID="btnLevel2" runat="server" Text="..." OnClick="btnLevel2_click" /></td>
                            <td><asp:Label ID="lblLevel2ID" runat="server"></asp:Label></td><td><asp:Label ID="lblLevel2Desc" runat="server"></asp:Label></td>
                            <td><asp:TextBox ID="txtMin2" runat="server" Text="0"></asp:TextBox></td><td><asp:TextBox ID="txtMax2" runat="server" Text="0"></asp:TextBox></td>
                            <td><asp:CheckBox ID="chkupgrade2" runat="server" /></td></tr>
                        <tr><td>Level 3</td>
                            <td><asp:DropDownList ID="cmbLevel3" runat="server" AutoPostBack="true" OnSelectedIndexChanged="cmbLevel3_SelectedIndexChanged"><asp:ListItem Value="0">Select</asp:ListItem><asp:ListItem Value="8">Condiment Group</asp:ListItem></asp:DropDownList>
                                <asp:Button ID="btnLevel3" runat="server" Text="..." OnClick="btnLevel3_click" /></td>
                            <td><asp:Label ID="lblLevel3ID" runat="server"></asp:Label></td><td><asp:Label ID="lblLevel3Desc" runat="server"></asp:Label></td>
                            <td><asp:TextBox ID="txtMin3" runat="server" Text="0"></asp:TextBox></td><td><asp:TextBox ID="txtMax3" runat="server" Text="0"></asp:TextBox></td>
                            <td><asp:CheckBox ID="chkupgrade3" runat="server" /></td></tr>
                        <tr><td>Level 4</td>
                            <td><asp:DropDownList ID="cmbLevel4" runat="server" AutoPostBack="true" OnSelectedIndexChanged="cmbLevel4_SelectedIndexChanged"><asp:ListItem Value="0">Select</asp:ListItem><asp:ListItem Value="8">Condiment Group</asp:ListItem></asp:DropDownList>
                                <asp:Button ID="btnLevel4" runat="server" Text="..." OnClick="btnLevel4_click" /></td>
                            <td><asp:Label ID="lblLevel4ID" runat="server"></asp:Label></td><td><asp:Label ID="lblLevel4Desc" runat="server"></asp:Label></td>
                            <td><asp:TextBox ID="txtMin4" runat="server" Text="0"></asp:TextBox></td><td><asp:TextBox ID="txtMax4" runat="server" Text="0"></asp:TextBox></td>
                            <td><asp:CheckBox ID="chkupgrade4" runat="server" /></td></tr>
                        <tr><td>Level 5</td>
                            <td><asp:DropDownList ID="cmbLevel5" runat="server" AutoPostBack="true" OnSelectedIndexChanged="cmbLevel5_SelectedIndexChanged"><asp:ListItem Value="0">Select</asp:ListItem><asp:ListItem Value="8">Condiment Group</asp:ListItem></asp:DropDownList>
                                <asp:Button ID="btnLevel5" runat="server" Text="..." OnClick="btnLevel5_click" /></td>
                            <td><asp:Label ID="lblLevel5ID" runat="server"></asp:Label></td><td><asp:Label ID="lblLevel5Desc" runat="server"></asp:Label></td>
                            <td><asp:TextBox ID="txtMin5" runat="server" Text="0"></asp:TextBox></td><td><asp:TextBox ID="txtMax5" runat="server" Text="0"></asp:TextBox></td>
                            <td><asp:CheckBox ID="chkupgrade5" runat="server" /></td></tr>
                        <tr><td>Level 6</td>
                            <td><asp:DropDownList ID="cmbLevel6" runat="server" AutoPostBack="true" OnSelectedIndexChanged="cmbLevel6_SelectedIndexChanged"><asp:ListItem Value="0">Select</asp:ListItem><asp:ListItem Value="8">Condiment Group</asp:ListItem></asp:DropDownList>
                                <asp:Button ID="btnLevel6" runat="server" Text="..." OnClick="btnLevel6_click" /></td>
                            <td><asp:Label ID="lblLevel6ID" runat="server"></asp:Label></td><td><asp:Label ID="lblLevel6Desc" runat="server"></asp:Label></td>
                            <td><asp:TextBox ID="txtMin6" runat="server" Text="0"></asp:TextBox></td><td><asp:TextBox ID="txtMax6" runat="server" Text="0"></asp:TextBox></td>
                            <td><asp:CheckBox ID="chkupgrade6" runat="server" /></td></tr>
                        <tr><td>Level 7</td>
                            <td><asp:DropDownList ID="cmbLevel7" runat="server" AutoPostBack="true" OnSelectedIndexChanged="cmbLevel7_SelectedIndexChanged"><asp:ListItem Value="0">Select</asp:ListItem><asp:ListItem Value="8">Condiment Group</asp:ListItem></asp:DropDownList>
                                <asp:Button ID="btnLevel7" runat="server" Text="..." OnClick="btnLevel7_click" /></td>
                            <td><asp:Label ID="lblLevel7ID" runat="server"></asp:Label></td><td><asp:Label ID="lblLevel7Desc" runat="server"></asp:Label></td>
                            <td><asp:TextBox ID="txtMin7" runat="server" Text="0"></asp:TextBox></td><td><asp:TextBox ID="txtMax7" runat="server" Text="0"></asp:TextBox></td>
                            <td><asp:CheckBox ID="chkupgrade7" runat="server" /></td></tr>
                        <tr><td>Level 8</td>
                            <td><asp:DropDownList ID="cmbLevel8" runat="server" AutoPostBack="true" OnSelectedIndexChanged="cmbLevel8_SelectedIndexChanged"><asp:ListItem Value="0">Select</asp:ListItem><asp:ListItem Value="8">Condiment Group</asp:ListItem></asp:DropDownList>
                                <asp:Button ID="btnLevel8" runat="server" Text="..." OnClick="btnLevel8_click" /></td>
                            <td><asp:Label ID="lblLevel8ID" runat="server"></asp:Label></td><td><asp:Label ID="lblLevel8Desc" runat="server"></asp:Label></td>
                            <td><asp:TextBox ID="txtMin8" runat="server" Text="0"></asp:TextBox></td><td><asp:TextBox ID="txtMax8" runat="server" Text="0"></asp:TextBox></td>
                            <td><asp:CheckBox ID="chkupgrade8" runat="server" /></td></tr>
                        <tr><td>Level 9</td>
                            <td><asp:DropDownList ID="cmbLevel9" runat="server" AutoPostBack="true" OnSelectedIndexChanged="cmbLevel9_SelectedIndexChanged"><asp:ListItem Value="0">Select</asp:ListItem><asp:ListItem Value="8">Condiment Group</asp:ListItem></asp:DropDownList>
                                <asp:Button ID="btnLevel9" runat="server" Text="..." OnClick="btnLevel9_click" /></td>
                            <td><asp:Label ID="lblLevel9ID" runat="server"></asp:Label></td><td><asp:Label ID="lblLevel9Desc" runat="server"></asp:Label></td>
                            <td><asp:TextBox ID="txtMin9" runat="server" Text="0"></asp:TextBox></td><td><asp:TextBox ID="txtMax9" runat="server" Text="0"></asp:TextBox></td>
                            <td><asp:CheckBox ID="chkupgrade9" runat="server" /></td></tr>
                        <tr><td>Level 10</td>
                            <td><asp:DropDownList ID="cmbLevel10" runat="server" AutoPostBack="true" OnSelectedIndexChanged="cmbLevel10_SelectedIndexChanged"><asp:ListItem Value="0">Select</asp:ListItem><asp:ListItem Value="8">Condiment Group</asp:ListItem></asp:DropDownList>
                                <asp:Button ID="btnLevel10" runat="server" Text="..." OnClick="btnLevel10_click" /></td>
                            <td><asp:Label ID="lblLevel10ID" runat="server"></asp:Label></td><td><asp:Label ID="lblLevel10Desc" runat="server"></asp:Label></td>
                            <td><asp:TextBox ID="txtMin10" runat="server" Text="0"></asp:TextBox></td><td><asp:TextBox ID="txtMax10" runat="server" Text="0"></asp:TextBox></td>
                            <td><asp:CheckBox ID="chkupgrade10" runat="server" /></td></tr>
                </table>
                <p>
                    <asp:Button ID="btnSaveModifier" runat="server" Text="Save modifier" OnClick="btnSaveModifier_click" />
                    <asp:Button ID="btnDelete" runat="server" Text="Delete modifier" OnClick="btnDelete_Click" OnClientClick="return confirm('Delete this modifier?');" />
                </p>
            </asp:Panel>
            <asp:Panel ID="hList" runat="server">
                <div id="ModalItems" class="modal">
                    <input type="button" class="close" value="Close" onclick="return closeModal('ModalItems');" />
                    <h3><asp:Label ID="lblHeader" runat="server"></asp:Label></h3>
                    <asp:Label ID="lblGreeting" runat="server" CssClass="muted"></asp:Label>
                    <div class="row">
                        <asp:DropDownList ID="cmbSearch" runat="server">
                            <asp:ListItem Value="Name">Name</asp:ListItem><asp:ListItem Value="Desc">Description</asp:ListItem><asp:ListItem Value="ID">Barcode</asp:ListItem>
                        </asp:DropDownList>
                        <asp:TextBox ID="txtInput" runat="server"></asp:TextBox>
                        <asp:Button ID="btnApplySearch" runat="server" Text="Search" OnClick="btnApplySearch_Click" />
                    </div>
                    <asp:Panel ID="Panel1" runat="server">
                        <asp:GridView ID="GrdLinkView" runat="server" AutoGenerateColumns="false" CssClass="grid">
                            <Columns>
                                <asp:TemplateField><ItemTemplate><asp:CheckBox ID="chkSelect" runat="server" AutoPostBack="true" OnCheckedChanged="chkSelect_CheckedChanged" /></ItemTemplate></asp:TemplateField>
                                <asp:TemplateField HeaderText="Code"><ItemTemplate><asp:Label ID="lblID" runat="server" Text='<%# Eval("row1") %>'></asp:Label></ItemTemplate></asp:TemplateField>
                                <asp:TemplateField HeaderText="Name"><ItemTemplate><asp:Label ID="lblName" runat="server" Text='<%# Eval("row2") %>'></asp:Label></ItemTemplate></asp:TemplateField>
                                <asp:BoundField DataField="row3" HeaderText="Description" />
                            </Columns>
                        </asp:GridView>
                    </asp:Panel>
                    <asp:Button ID="Button1" runat="server" Text="Select" OnClick="btnSelect_Click" />
                </div>
                <div id="ModalCondimentGroup" class="modal">
                    <h3>Condiment groups</h3>
                    <div class="row">
                        <asp:TextBox ID="txtCondimentGroupName" runat="server"></asp:TextBox>
                        <asp:Button ID="btnApplySearchCondimentGroup" runat="server" Text="Search" OnClick="btnApplySearchCondimentGroup_Click" />
                    </div>
                    <asp:Panel ID="Panel3" runat="server">
                        <asp:GridView ID="GrdCondimentGroup" runat="server" AutoGenerateColumns="false" CssClass="grid">
                            <Columns>
                                <asp:TemplateField><ItemTemplate><asp:CheckBox ID="chkSelectCondimentGroup" runat="server" AutoPostBack="true" OnCheckedChanged="chkSelectCondimentGroup_CheckedChanged" /></ItemTemplate></asp:TemplateField>
                                <asp:TemplateField HeaderText="ID"><ItemTemplate><asp:Label ID="lblID" runat="server" Text='<%# Eval("row1") %>'></asp:Label></ItemTemplate></asp:TemplateField>
                                <asp:TemplateField HeaderText="Condiment group"><ItemTemplate><asp:Label ID="lblName" runat="server" Text='<%# Eval("row2") %>'></asp:Label></ItemTemplate></asp:TemplateField>
                            </Columns>
                        </asp:GridView>
                    </asp:Panel>
                    <asp:Button ID="Button3" runat="server" Text="Close" OnClientClick="return closeModal('ModalCondimentGroup');" />
                </div>
            </asp:Panel>
            <div id="ModalModifier" class="modal">
                <input type="button" class="close" value="Close" onclick="return closeModal('ModalModifier');" />
                <h3>Modifiers</h3>
                <div class="row">
                    <asp:DropDownList ID="cmbSearchOption" runat="server">
                        <asp:ListItem Value="0">All</asp:ListItem><asp:ListItem Value="1">Item name</asp:ListItem><asp:ListItem Value="2">Item code</asp:ListItem>
                    </asp:DropDownList>
                    <asp:TextBox ID="txtInputModifier" runat="server"></asp:TextBox>
                    <asp:Button ID="btnApplySearchModifier" runat="server" Text="Search" OnClick="btnApplySearchModifier_Click" />
                </div>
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
            </div>
        </ContentTemplate>
    </asp:UpdatePanel>
    <asp:UpdateProgress ID="UpdateProgress" runat="server" AssociatedUpdatePanelID="updatepanel1">
        <ProgressTemplate><span class="muted">Please wait...</span></ProgressTemplate>
    </asp:UpdateProgress>
</asp:Content>
