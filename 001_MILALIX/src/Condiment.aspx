<%@ Page Title="Condiment" Language="C#" MasterPageFile="~/SunMaster.Master" AutoEventWireup="true" Inherits="MILALIX.Condiment" %>

<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server">
    <link href="Styles/condiments.css" rel="stylesheet" type="text/css" />
    <script src="Scripts/condiments.js" type="text/javascript"></script>
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Condiment</h2>
    <asp:UpdatePanel ID="upPanel" runat="server">
        <ContentTemplate>
            <div class="panel row">
                <label>Branch</label>
                <asp:DropDownList ID="cmbBranches" runat="server" AutoPostBack="true" OnSelectedIndexChanged="cmbBranches_SelectedIndexChanged"></asp:DropDownList>
                <span style="display:none">
                    <asp:TextBox ID="txtStartDt" runat="server"></asp:TextBox>
                    <ajaxToolkit:CalendarExtender ID="calFirstDueDate" runat="server" TargetControlID="txtStartDt" Format="yyyy-MM-dd" />
                    <asp:TextBox ID="txtEndDt" runat="server"></asp:TextBox>
                    <ajaxToolkit:CalendarExtender ID="CalendarExtender1" runat="server" TargetControlID="txtEndDt" Format="yyyy-MM-dd" />
                    <asp:Button ID="btnGetReports" runat="server" Text="Get" OnClick="btnGetReports_Click" Visible="false" />
                </span>
            </div>
            <div class="tabs">
                <ul class="nav">
                    <li id="liCondiment" runat="server"><a id="aCondiment" runat="server" href="#" class="nav-link active" onclick="return showTab(this);">Condiment</a></li>
                    <li id="liCondimentGroupID" runat="server"><a id="aCondimentGroupID" runat="server" href="#" class="nav-link" onclick="return showTab(this);">Condiment Group</a></li>
                    <li id="liCondimentLinked" runat="server"><a id="aCondimentLinked" runat="server" href="#" class="nav-link" onclick="return showTab(this);">Linked Condiments</a></li>
                </ul>
                <div class="panel">
                    <asp:Panel ID="hCondiment" runat="server" class="tab-pane fade show active">
                        <div class="row"><label>Condiment ID</label><asp:TextBox ID="txtCondimentID" runat="server" ReadOnly="true"></asp:TextBox>
                            <input type="button" value="Condiment list" onclick="ShowModalCondimentList();" /></div>
                        <div class="row"><label>Condiment name</label><asp:TextBox ID="txtCondimentname" runat="server" MaxLength="100"></asp:TextBox></div>
                        <div class="row"><label>Description</label><asp:TextBox ID="txtDescription" runat="server" MaxLength="200"></asp:TextBox></div>
                        <div class="row"><label>Condiment group</label><asp:DropDownList ID="dpGroupCondiment" runat="server"></asp:DropDownList></div>
                        <asp:Button ID="btnSave" runat="server" Text="Save" OnClick="btnSave_Click" />
                    </asp:Panel>
                    <asp:Panel ID="hCondimentGroup" runat="server" class="tab-pane fade">
                        <div class="row"><label>Group ID</label><asp:TextBox ID="txtGCondimentID" runat="server" ReadOnly="true"></asp:TextBox>
                            <input type="button" value="Group list" onclick="ShowModalCondimentGroupList();" /></div>
                        <div class="row"><label>Group name</label><asp:TextBox ID="txtGCondimentName" runat="server" MaxLength="100"></asp:TextBox></div>
                        <asp:Button ID="btnSaveGCondiment" runat="server" Text="Save group" OnClick="btnSaveGCondiment_Click" />
                        <asp:Button ID="btnUpdateGCondiment" runat="server" Text="Update linked condiments" OnClick="btnUpdateGCondiment_Click" />
                    </asp:Panel>
                    <asp:Panel ID="hCondimentLinked" runat="server" class="tab-pane fade">
                        <div class="row"><label>Group ID</label><asp:TextBox ID="txtLGCondimentID" runat="server"></asp:TextBox>
                            <label>Group name</label><asp:TextBox ID="txtLGCondimentName" runat="server" ReadOnly="true"></asp:TextBox>
                            <asp:Button ID="btnViewLinked" runat="server" Text="View linked" OnClick="btnViewLinked_Click" /></div>
                        <asp:Panel ID="Panel3" runat="server">
                            <asp:GridView ID="grdGCLinked" runat="server" AutoGenerateColumns="false" CssClass="grid">
                                <Columns>
                                    <asp:TemplateField><ItemTemplate><asp:CheckBox ID="chkSelect" runat="server" AutoPostBack="true" OnCheckedChanged="CheckBox_Changed" /></ItemTemplate></asp:TemplateField>
                                    <asp:TemplateField HeaderText="Group ID"><ItemTemplate><asp:Label ID="lblGCondimentID" runat="server" Text='<%# Eval("CondimentGroupID") %>'></asp:Label></ItemTemplate></asp:TemplateField>
                                    <asp:TemplateField HeaderText="Group name"><ItemTemplate><asp:Label ID="lblGCondimentName" runat="server" Text='<%# Eval("CondimentGroupName") %>'></asp:Label></ItemTemplate></asp:TemplateField>
                                </Columns>
                            </asp:GridView>
                        </asp:Panel>
                    </asp:Panel>
                </div>
            </div>
            <h3><asp:Label ID="lblCondimentGroupHeader" runat="server"></asp:Label></h3>
            <asp:GridView ID="grdLinked" runat="server" AutoGenerateColumns="false" CssClass="grid" OnRowDataBound="grdLinked_RowDataBound">
                <Columns>
                    <asp:TemplateField HeaderText="Linked"><ItemTemplate><asp:CheckBox ID="chkSelectCondiment" runat="server" Checked='<%# Convert.ToBoolean(Eval("selected")) %>' OnCheckedChanged="chkSelectCondiment_Changed" /></ItemTemplate></asp:TemplateField>
                    <asp:TemplateField HeaderText="Condiment ID"><ItemTemplate><asp:Label ID="lblGCondimentID" runat="server" Text='<%# Eval("CondimentID") %>'></asp:Label></ItemTemplate></asp:TemplateField>
                    <asp:TemplateField HeaderText="Condiment"><ItemTemplate><asp:Label ID="lblGCondimentName" runat="server" Text='<%# Eval("CondimentName") %>'></asp:Label></ItemTemplate></asp:TemplateField>
                    <asp:TemplateField HeaderText="In group"><ItemTemplate><asp:Label ID="lblGCondimentGroupName" runat="server" Text='<%# Eval("CondimentGroupname") %>'></asp:Label></ItemTemplate></asp:TemplateField>
                </Columns>
            </asp:GridView>

            <div id="ModalCondimentList" class="modal">
                <input type="button" class="close" value="Close" onclick="return closeModal('ModalCondimentList');" />
                <h3>Condiments</h3>
                <div class="row">
                    <asp:DropDownList ID="cmbSearch" runat="server">
                        <asp:ListItem Value="Name">Name</asp:ListItem>
                        <asp:ListItem Value="Desc">Description</asp:ListItem>
                    </asp:DropDownList>
                    <asp:TextBox ID="txtInput" runat="server"></asp:TextBox>
                    <asp:Button ID="btnApplySearch" runat="server" Text="Search" OnClick="btnApplySearch_Click" />
                </div>
                <asp:Panel ID="Panel8" runat="server">
                    <asp:GridView ID="grdCondimentList" runat="server" AutoGenerateColumns="false" CssClass="grid" OnSelectedIndexChanged="OnSelectedIndexChanged">
                        <Columns>
                            <asp:ButtonField CommandName="Select" Text="Select" />
                            <asp:TemplateField HeaderText="ID"><ItemTemplate><asp:Label ID="lblCondimentID" runat="server" Text='<%# Eval("condimentid") %>'></asp:Label></ItemTemplate></asp:TemplateField>
                            <asp:TemplateField HeaderText="Condiment"><ItemTemplate><asp:Label ID="lblCondimentName" runat="server" Text='<%# Eval("condimentname") %>'></asp:Label></ItemTemplate></asp:TemplateField>
                            <asp:TemplateField HeaderText="Description"><ItemTemplate><asp:Label ID="lblDescription" runat="server" Text='<%# Eval("condimentdesc") %>'></asp:Label></ItemTemplate></asp:TemplateField>
                            <asp:TemplateField HeaderText="Group ID"><ItemTemplate><asp:Label ID="lblCondimentGroupID" runat="server" Text='<%# Eval("CondimentGroupID") %>'></asp:Label></ItemTemplate></asp:TemplateField>
                            <asp:TemplateField HeaderText="Group"><ItemTemplate><asp:Label ID="lblCondimentGroupname" runat="server" Text='<%# Eval("CondimentGroupName") %>'></asp:Label></ItemTemplate></asp:TemplateField>
                        </Columns>
                    </asp:GridView>
                </asp:Panel>
            </div>

            <div id="ModalCondimentGroupList" class="modal">
                <input type="button" class="close" value="Close" onclick="return closeModal('ModalCondimentGroupList');" />
                <h3>Condiment groups</h3>
                <div class="row">
                    <asp:TextBox ID="txtInputCondimentGroup" runat="server"></asp:TextBox>
                    <asp:Button ID="btnApplySearchCndimentGroup" runat="server" Text="Search" OnClick="btnApplySearchCndimentGroup_Click" />
                </div>
                <asp:Panel ID="Panel1" runat="server">
                    <asp:GridView ID="grdCondimentGroupList" runat="server" AutoGenerateColumns="false" CssClass="grid" OnSelectedIndexChanged="OnSelectedIndexChangedGroup">
                        <Columns>
                            <asp:ButtonField CommandName="Select" Text="Select" />
                            <asp:TemplateField HeaderText="ID"><ItemTemplate><asp:Label ID="lblGCondimentID" runat="server" Text='<%# Eval("CondimentGroupID") %>'></asp:Label></ItemTemplate></asp:TemplateField>
                            <asp:TemplateField HeaderText="Group"><ItemTemplate><asp:Label ID="lblGCondimentName" runat="server" Text='<%# Eval("condimentGroupName") %>'></asp:Label></ItemTemplate></asp:TemplateField>
                        </Columns>
                    </asp:GridView>
                </asp:Panel>
            </div>
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
