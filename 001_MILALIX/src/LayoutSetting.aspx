<%@ Page Title="Layout Setting" Language="C#" MasterPageFile="~/SunMaster.Master" AutoEventWireup="true" Inherits="MILALIX.Layoutsetting" %>

<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server">
    <script src="Scripts/settings.js" type="text/javascript"></script>
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Web Ordering Layout Setting</h2>
    <div class="panel">
        <div><asp:Label ID="lblBranchAliasName" runat="server"></asp:Label></div>
        <asp:DropDownList ID="cmbBranches" runat="server" AutoPostBack="true" OnSelectedIndexChanged="cmbBranches_SelectedIndexChanged"></asp:DropDownList>
        <span class="muted">Client</span> <asp:Label ID="lblclientname" runat="server"></asp:Label>
        <span class="muted">Store</span> <asp:Label ID="lblstorename" runat="server"></asp:Label>
        <span style="display:none">
            <asp:TextBox ID="txtStartDt" runat="server"></asp:TextBox>
            <asp:TextBox ID="txtEndDt" runat="server"></asp:TextBox>
            <asp:Button ID="btnGetReports" runat="server" Text="Get Report" OnClick="btnGetReports_Click" />
        </span>
    </div>
    <div class="panel">
        <h3>Web ordering menu</h3>
        <asp:Label ID="lblIsWeborderingMenuCreated" runat="server"></asp:Label>
        <asp:Button ID="btnMenucreation" runat="server" Text="Create the menu from the categories" OnClick="btnMenucreation_Click" />
    </div>
            <div class="panel">
                <h3>Index page</h3>
                <asp:GridView ID="grdIniIndex" runat="server" AutoGenerateColumns="false" CssClass="grid" OnRowCommand="grdIniIndex_RowCommand" OnRowDataBound="grdIniIndex_RowDataBound">
                    <Columns>
                        <asp:TemplateField HeaderText="Id">
                            <ItemTemplate><asp:Label ID="IDIndex" runat="server" Text='<%# Eval("ID") %>'></asp:Label></ItemTemplate>
                        </asp:TemplateField>
                        <asp:TemplateField HeaderText="Setting">
                            <ItemTemplate><asp:Label ID="lblIniName" runat="server" Text='<%# Eval("IniName") %>'></asp:Label></ItemTemplate>
                        </asp:TemplateField>
                        <asp:TemplateField HeaderText="Value">
                            <ItemTemplate>
                                <asp:TextBox ID="txtIniValue" runat="server" Width="220" Text='<%# Eval("IniValue") %>'></asp:TextBox>
                            </ItemTemplate>
                        </asp:TemplateField>
                        <asp:TemplateField HeaderText="Choice">
                            <ItemTemplate><asp:DropDownList ID="cmbindexini" runat="server"></asp:DropDownList></ItemTemplate>
                        </asp:TemplateField>
                        <asp:TemplateField>
                            <ItemTemplate><asp:Button ID="btnUpdate" runat="server" Text="Update" CommandName="UpdateIndex" CommandArgument='<%# Container.DisplayIndex %>' /></ItemTemplate>
                        </asp:TemplateField>
                    </Columns>
                </asp:GridView>
            </div>
            <div class="panel">
                <h3>Product page</h3>
                <asp:GridView ID="grdIniSettings" runat="server" AutoGenerateColumns="false" CssClass="grid" OnRowCommand="grdIniSettings_RowCommand" OnRowDataBound="grdIniSettings_RowDataBound">
                    <Columns>
                        <asp:TemplateField HeaderText="Id">
                            <ItemTemplate><asp:Label ID="ID" runat="server" Text='<%# Eval("ID") %>'></asp:Label></ItemTemplate>
                        </asp:TemplateField>
                        <asp:TemplateField HeaderText="Setting">
                            <ItemTemplate><asp:Label ID="lblFunctionName" runat="server" Text='<%# Eval("IniName") %>'></asp:Label></ItemTemplate>
                        </asp:TemplateField>
                        <asp:TemplateField HeaderText="Value">
                            <ItemTemplate>
                                <asp:TextBox ID="txtProductIniValue" runat="server" Width="220" Text='<%# Eval("IniValue") %>'></asp:TextBox>
                            </ItemTemplate>
                        </asp:TemplateField>
                        <asp:TemplateField HeaderText="Choice">
                            <ItemTemplate><asp:DropDownList ID="cmbShow" runat="server"></asp:DropDownList></ItemTemplate>
                        </asp:TemplateField>
                        <asp:TemplateField>
                            <ItemTemplate><asp:Button ID="btnUpdate" runat="server" Text="Update" CommandName="UpdateProduct" CommandArgument='<%# Container.DisplayIndex %>' /></ItemTemplate>
                        </asp:TemplateField>
                    </Columns>
                </asp:GridView>
            </div>
            <div class="panel">
                <h3>View cart page</h3>
                <asp:GridView ID="grdViewCart" runat="server" AutoGenerateColumns="false" CssClass="grid" OnRowCommand="grdViewCart_RowCommand" OnRowDataBound="grdViewCart_RowDataBound">
                    <Columns>
                        <asp:TemplateField HeaderText="Id">
                            <ItemTemplate><asp:Label ID="lblViewCartPromoID" runat="server" Text='<%# Eval("ID") %>'></asp:Label></ItemTemplate>
                        </asp:TemplateField>
                        <asp:TemplateField HeaderText="Setting">
                            <ItemTemplate><asp:Label ID="lblViewCartName" runat="server" Text='<%# Eval("IniName") %>'></asp:Label></ItemTemplate>
                        </asp:TemplateField>
                        <asp:TemplateField HeaderText="Value">
                            <ItemTemplate>
                                <asp:TextBox ID="txtViewCartShowCount" runat="server" Width="220" Text='<%# Eval("IniValue") %>'></asp:TextBox>
                                <asp:CheckBox ID="chkAll" runat="server" Text="All" AutoPostBack="true" OnCheckedChanged="chkAll_Changed" />
                            </ItemTemplate>
                        </asp:TemplateField>
                        <asp:TemplateField HeaderText="Choice">
                            <ItemTemplate><asp:DropDownList ID="cmbViewCart" runat="server"></asp:DropDownList></ItemTemplate>
                        </asp:TemplateField>
                        <asp:TemplateField>
                            <ItemTemplate><asp:Button ID="btnUpdate" runat="server" Text="Update" CommandName="UpdateViewCartPromoCount" CommandArgument='<%# Container.DisplayIndex %>' /></ItemTemplate>
                        </asp:TemplateField>
                    </Columns>
                </asp:GridView>
            </div>
            <div class="panel">
                <h3>Posting of orders</h3>
                <asp:GridView ID="grdPost" runat="server" AutoGenerateColumns="false" CssClass="grid" OnRowCommand="grdPost_RowCommand" OnRowDataBound="grdPost_RowDataBound">
                    <Columns>
                        <asp:TemplateField HeaderText="Id">
                            <ItemTemplate><asp:Label ID="lblPostId" runat="server" Text='<%# Eval("ID") %>'></asp:Label></ItemTemplate>
                        </asp:TemplateField>
                        <asp:TemplateField HeaderText="Setting">
                            <ItemTemplate><asp:Label ID="lblPostName" runat="server" Text='<%# Eval("IniName") %>'></asp:Label></ItemTemplate>
                        </asp:TemplateField>
                        <asp:TemplateField HeaderText="Value">
                            <ItemTemplate>
                                <asp:TextBox ID="txtPostValue" runat="server" Width="220" Text='<%# Eval("IniValue") %>'></asp:TextBox>
                            </ItemTemplate>
                        </asp:TemplateField>
                        <asp:TemplateField HeaderText="Choice">
                            <ItemTemplate><asp:DropDownList ID="cmbPost" runat="server"></asp:DropDownList></ItemTemplate>
                        </asp:TemplateField>
                        <asp:TemplateField>
                            <ItemTemplate><asp:Button ID="btnUpdate" runat="server" Text="Update" CommandName="UpdatePost" CommandArgument='<%# Container.DisplayIndex %>' /></ItemTemplate>
                        </asp:TemplateField>
                    </Columns>
                </asp:GridView>
            </div>
            <div class="panel">
                <h3>iCRM</h3>
                <asp:GridView ID="grdICRM" runat="server" AutoGenerateColumns="false" CssClass="grid" OnRowCommand="grdICRM_RowCommand" OnRowDataBound="grdICRM_RowDataBound">
                    <Columns>
                        <asp:TemplateField HeaderText="Id">
                            <ItemTemplate><asp:Label ID="lblICRMId" runat="server" Text='<%# Eval("ID") %>'></asp:Label></ItemTemplate>
                        </asp:TemplateField>
                        <asp:TemplateField HeaderText="Setting">
                            <ItemTemplate><asp:Label ID="lblICRMIniName" runat="server" Text='<%# Eval("IniName") %>'></asp:Label></ItemTemplate>
                        </asp:TemplateField>
                        <asp:TemplateField HeaderText="Value">
                            <ItemTemplate>
                                <asp:TextBox ID="txtICRMValue" runat="server" Width="220" Text='<%# Eval("IniValue") %>'></asp:TextBox>
                            </ItemTemplate>
                        </asp:TemplateField>
                        <asp:TemplateField HeaderText="Choice">
                            <ItemTemplate><asp:DropDownList ID="cmbICRM" runat="server"></asp:DropDownList></ItemTemplate>
                        </asp:TemplateField>
                        <asp:TemplateField>
                            <ItemTemplate><asp:Button ID="btnUpdate" runat="server" Text="Update" CommandName="UpdateICRM" CommandArgument='<%# Container.DisplayIndex %>' /></ItemTemplate>
                        </asp:TemplateField>
                    </Columns>
                </asp:GridView>
            </div>
            <div class="panel">
                <h3>CRM</h3>
                <asp:GridView ID="grdCRM" runat="server" AutoGenerateColumns="false" CssClass="grid" OnRowCommand="grdCRM_RowCommand" OnRowDataBound="grdCRM_RowDataBound">
                    <Columns>
                        <asp:TemplateField HeaderText="Id">
                            <ItemTemplate><asp:Label ID="lblCRMId" runat="server" Text='<%# Eval("ID") %>'></asp:Label></ItemTemplate>
                        </asp:TemplateField>
                        <asp:TemplateField HeaderText="Setting">
                            <ItemTemplate><asp:Label ID="lblCRMIniName" runat="server" Text='<%# Eval("IniName") %>'></asp:Label></ItemTemplate>
                        </asp:TemplateField>
                        <asp:TemplateField HeaderText="Value">
                            <ItemTemplate>
                                <asp:TextBox ID="txtCRMValue" runat="server" Width="220" Text='<%# Eval("IniValue") %>'></asp:TextBox>
                            </ItemTemplate>
                        </asp:TemplateField>
                        <asp:TemplateField HeaderText="Choice">
                            <ItemTemplate><asp:DropDownList ID="cmbCRM" runat="server"></asp:DropDownList></ItemTemplate>
                        </asp:TemplateField>
                        <asp:TemplateField>
                            <ItemTemplate><asp:Button ID="btnUpdate" runat="server" Text="Update" CommandName="UpdateCRM" CommandArgument='<%# Container.DisplayIndex %>' /></ItemTemplate>
                        </asp:TemplateField>
                    </Columns>
                </asp:GridView>
            </div>
            <div class="panel">
                <h3>Charges</h3>
                <asp:GridView ID="grdCharge" runat="server" AutoGenerateColumns="false" CssClass="grid" OnRowCommand="grdCharge_RowCommand" OnRowDataBound="grdCharge_RowDataBound">
                    <Columns>
                        <asp:TemplateField HeaderText="Id">
                            <ItemTemplate><asp:Label ID="lblChargeID" runat="server" Text='<%# Eval("ID") %>'></asp:Label></ItemTemplate>
                        </asp:TemplateField>
                        <asp:TemplateField HeaderText="Setting">
                            <ItemTemplate><asp:Label ID="lblChargeName" runat="server" Text='<%# Eval("IniName") %>'></asp:Label></ItemTemplate>
                        </asp:TemplateField>
                        <asp:TemplateField HeaderText="Value">
                            <ItemTemplate>
                                <asp:TextBox ID="txtChargeIniValue" runat="server" Width="220" Text='<%# Eval("IniValue") %>'></asp:TextBox>
                            </ItemTemplate>
                        </asp:TemplateField>
                        <asp:TemplateField HeaderText="Choice">
                            <ItemTemplate><asp:DropDownList ID="cmbCharge" runat="server"></asp:DropDownList></ItemTemplate>
                        </asp:TemplateField>
                        <asp:TemplateField>
                            <ItemTemplate><asp:Button ID="btnUpdate" runat="server" Text="Update" CommandName="UpdateChargeIniValue" CommandArgument='<%# Container.DisplayIndex %>' /></ItemTemplate>
                        </asp:TemplateField>
                    </Columns>
                </asp:GridView>
            </div>
            <div class="panel">
                <h3>Takeaway charge</h3>
                <p class="muted">The charge added to takeaway orders.</p>
                <asp:GridView ID="grdTakeAwaysetting" runat="server" AutoGenerateColumns="false" CssClass="grid" OnRowCommand="grdTakeAwaysetting_RowCommand" OnRowDataBound="grdTakeAwaysetting_RowDataBound">
                    <Columns>
                        <asp:TemplateField HeaderText="Id">
                            <ItemTemplate><asp:Label ID="lblTakwayID" runat="server" Text='<%# Eval("ID") %>'></asp:Label></ItemTemplate>
                        </asp:TemplateField>
                        <asp:TemplateField HeaderText="Caption">
                            <ItemTemplate><asp:TextBox ID="TxtTakeAwayCaption" runat="server" Text='<%# Eval("TakeAwayCaption") %>'></asp:TextBox></ItemTemplate>
                        </asp:TemplateField>
                        <asp:TemplateField HeaderText="Value">
                            <ItemTemplate><asp:TextBox ID="txtValue" runat="server" Width="80" Visible="false" Text='<%# Eval("Value") %>'></asp:TextBox></ItemTemplate>
                        </asp:TemplateField>
                        <asp:TemplateField HeaderText="Tax flag">
                            <ItemTemplate><asp:TextBox ID="TxtTaxFlag" runat="server" Width="50" Text='<%# Eval("TaxFlag") %>'></asp:TextBox></ItemTemplate>
                        </asp:TemplateField>
                        <asp:TemplateField HeaderText="Enabled">
                            <ItemTemplate>
                                <asp:TextBox ID="txtIsEnable" runat="server" Text='<%# Eval("IsEnable") %>' Style="display:none"></asp:TextBox>
                                <asp:DropDownList ID="cmbTakeAway" runat="server"></asp:DropDownList>
                            </ItemTemplate>
                        </asp:TemplateField>
                        <asp:TemplateField>
                            <ItemTemplate><asp:Button ID="btnUpdate" runat="server" Text="Update" CommandName="UpdateTakaAway" CommandArgument='<%# Container.DisplayIndex %>' /></ItemTemplate>
                        </asp:TemplateField>
                    </Columns>
                </asp:GridView>
            </div>
            <div class="panel">
                <h3>Takeaway charges of items</h3>
                <p class="muted">Charges an item can carry (inventory takeaway charge).</p>
                <asp:GridView ID="grdTakeAwaysettingonly" runat="server" AutoGenerateColumns="false" CssClass="grid" OnRowCommand="grdTakeAwaysettingonly_RowCommand" OnRowDataBound="grdTakeAwaysettingonly_RowDataBound">
                    <Columns>
                        <asp:TemplateField HeaderText="Id">
                            <ItemTemplate><asp:Label ID="lblTakwayID" runat="server" Text='<%# Eval("ID") %>'></asp:Label></ItemTemplate>
                        </asp:TemplateField>
                        <asp:TemplateField HeaderText="Caption">
                            <ItemTemplate><asp:TextBox ID="TxtTakeAwayCaption" runat="server" Text='<%# Eval("TakeAwayCaption") %>'></asp:TextBox></ItemTemplate>
                        </asp:TemplateField>
                        <asp:TemplateField HeaderText="Value">
                            <ItemTemplate><asp:TextBox ID="txtValue" runat="server" Width="80" Visible="false" Text='<%# Eval("Value") %>'></asp:TextBox></ItemTemplate>
                        </asp:TemplateField>
                        <asp:TemplateField HeaderText="Tax flag">
                            <ItemTemplate><asp:TextBox ID="TxtTaxFlag" runat="server" Width="50" Text='<%# Eval("TaxFlag") %>'></asp:TextBox></ItemTemplate>
                        </asp:TemplateField>
                        <asp:TemplateField HeaderText="Enabled">
                            <ItemTemplate>
                                <asp:TextBox ID="txtIsEnable" runat="server" Text='<%# Eval("IsEnable") %>' Style="display:none"></asp:TextBox>
                                <asp:DropDownList ID="cmbTakeAway" runat="server"></asp:DropDownList>
                            </ItemTemplate>
                        </asp:TemplateField>
                        <asp:TemplateField>
                            <ItemTemplate><asp:Button ID="btnUpdate" runat="server" Text="Update" CommandName="UpdateTakaAway" CommandArgument='<%# Container.DisplayIndex %>' /></ItemTemplate>
                        </asp:TemplateField>
                    </Columns>
                </asp:GridView>
                <p>Add a charge: caption <asp:TextBox ID="txtnTakeawaycaption" runat="server"></asp:TextBox>
                    value <asp:TextBox ID="txtnvalue" runat="server" Width="80"></asp:TextBox>
                    tax flag <asp:TextBox ID="txtntaxflag" runat="server" Width="50"></asp:TextBox>
                    <asp:Button ID="btnInsertTakeaway" runat="server" Text="Add" OnClick="Insert" /></p>
            </div>
            <div class="panel">
                <h3>E-mail</h3>
                <asp:GridView ID="grdEmailSetting" runat="server" AutoGenerateColumns="false" CssClass="grid" OnRowCommand="grdEmailSetting_RowCommand" OnRowDataBound="grdEmailSetting_RowDataBound">
                    <Columns>
                        <asp:TemplateField HeaderText="Id">
                            <ItemTemplate><asp:Label ID="lblEmailSettingID" runat="server" Text='<%# Eval("ID") %>'></asp:Label></ItemTemplate>
                        </asp:TemplateField>
                        <asp:TemplateField HeaderText="Setting">
                            <ItemTemplate><asp:Label ID="lblEmailSettingName" runat="server" Text='<%# Eval("IniName") %>'></asp:Label></ItemTemplate>
                        </asp:TemplateField>
                        <asp:TemplateField HeaderText="Value">
                            <ItemTemplate>
                                <asp:TextBox ID="lblEmailSettingValue" runat="server" Width="220" Text='<%# Eval("IniValue") %>'></asp:TextBox>
                            </ItemTemplate>
                        </asp:TemplateField>
                        <asp:TemplateField HeaderText="Choice">
                            <ItemTemplate></ItemTemplate>
                        </asp:TemplateField>
                        <asp:TemplateField>
                            <ItemTemplate><asp:Button ID="btnUpdate" runat="server" Text="Update" CommandName="UpdateEmailSettingIniValue" CommandArgument='<%# Container.DisplayIndex %>' /></ItemTemplate>
                        </asp:TemplateField>
                    </Columns>
                </asp:GridView>
            </div>
            <div class="panel">
                <h3>SMS</h3>
                <asp:GridView ID="grdSMSSetting" runat="server" AutoGenerateColumns="false" CssClass="grid" OnRowCommand="grdSMSSetting_RowCommand" OnRowDataBound="grdSMSSetting_RowDataBound">
                    <Columns>
                        <asp:TemplateField HeaderText="Id">
                            <ItemTemplate><asp:Label ID="lblSMSSettingID" runat="server" Text='<%# Eval("ID") %>'></asp:Label></ItemTemplate>
                        </asp:TemplateField>
                        <asp:TemplateField HeaderText="Setting">
                            <ItemTemplate><asp:Label ID="lblSMSSettingName" runat="server" Text='<%# Eval("IniName") %>'></asp:Label></ItemTemplate>
                        </asp:TemplateField>
                        <asp:TemplateField HeaderText="Value">
                            <ItemTemplate>
                                <asp:TextBox ID="lblSMSSettingValue" runat="server" Width="220" Text='<%# Eval("IniValue") %>'></asp:TextBox>
                            </ItemTemplate>
                        </asp:TemplateField>
                        <asp:TemplateField HeaderText="Choice">
                            <ItemTemplate></ItemTemplate>
                        </asp:TemplateField>
                        <asp:TemplateField>
                            <ItemTemplate><asp:Button ID="btnUpdate" runat="server" Text="Update" CommandName="UpdateSMSSettingIniValue" CommandArgument='<%# Container.DisplayIndex %>' /></ItemTemplate>
                        </asp:TemplateField>
                    </Columns>
                </asp:GridView>
            </div>
            <div class="panel">
                <h3>FOMO payment</h3>
                <asp:GridView ID="grdFomoSetting" runat="server" AutoGenerateColumns="false" CssClass="grid" OnRowCommand="grdFomoSetting_RowCommand" OnRowDataBound="grdFomoSetting_RowDataBound">
                    <Columns>
                        <asp:TemplateField HeaderText="Id">
                            <ItemTemplate><asp:Label ID="lblFomoSettingID" runat="server" Text='<%# Eval("ID") %>'></asp:Label></ItemTemplate>
                        </asp:TemplateField>
                        <asp:TemplateField HeaderText="Setting">
                            <ItemTemplate><asp:Label ID="lblFomoSettingName" runat="server" Text='<%# Eval("IniName") %>'></asp:Label></ItemTemplate>
                        </asp:TemplateField>
                        <asp:TemplateField HeaderText="Value">
                            <ItemTemplate>
                                <asp:TextBox ID="lblFomoSettingValue" runat="server" Width="220" Text='<%# Eval("IniValue") %>'></asp:TextBox>
                            </ItemTemplate>
                        </asp:TemplateField>
                        <asp:TemplateField HeaderText="Choice">
                            <ItemTemplate></ItemTemplate>
                        </asp:TemplateField>
                        <asp:TemplateField>
                            <ItemTemplate><asp:Button ID="btnUpdate" runat="server" Text="Update" CommandName="UpdateFomoSettingIniValue" CommandArgument='<%# Container.DisplayIndex %>' /></ItemTemplate>
                        </asp:TemplateField>
                    </Columns>
                </asp:GridView>
            </div>
            <div class="panel">
                <h3>Web portal</h3>
                <asp:GridView ID="grdweb" runat="server" AutoGenerateColumns="false" CssClass="grid" OnRowCommand="grdweb_RowCommand" OnRowDataBound="grdweb_RowDataBound">
                    <Columns>
                        <asp:TemplateField HeaderText="Id">
                            <ItemTemplate><asp:Label ID="lblWebId" runat="server" Text='<%# Eval("ID") %>'></asp:Label></ItemTemplate>
                        </asp:TemplateField>
                        <asp:TemplateField HeaderText="Setting">
                            <ItemTemplate><asp:Label ID="lblWebIniName" runat="server" Text='<%# Eval("IniName") %>'></asp:Label></ItemTemplate>
                        </asp:TemplateField>
                        <asp:TemplateField HeaderText="Value">
                            <ItemTemplate>
                                <asp:TextBox ID="txtWebValue" runat="server" Width="220" Text='<%# Eval("IniValue") %>'></asp:TextBox>
                            </ItemTemplate>
                        </asp:TemplateField>
                        <asp:TemplateField HeaderText="Choice">
                            <ItemTemplate><asp:DropDownList ID="cmbWeb" runat="server"></asp:DropDownList></ItemTemplate>
                        </asp:TemplateField>
                        <asp:TemplateField>
                            <ItemTemplate><asp:Button ID="btnUpdate" runat="server" Text="Update" CommandName="UpdateWeb" CommandArgument='<%# Container.DisplayIndex %>' /></ItemTemplate>
                        </asp:TemplateField>
                    </Columns>
                </asp:GridView>
            </div>
    <div class="panel">
        <h3>Images</h3>
        <asp:HiddenField ID="hdnPath" runat="server" />
        <asp:HiddenField ID="hdnurl" runat="server" />
        <asp:HiddenField ID="hdnfileid" runat="server" />
                <div class="card" style="display:inline-block;vertical-align:top;margin:0 10px 10px 0">
                    <div class="card-title">Landing page image</div>
                    <asp:DataList ID="dtimg" runat="server" RepeatLayout="Flow">
                        <ItemTemplate><img src='<%# HttpUtility.HtmlAttributeEncode(System.Configuration.ConfigurationManager.AppSettings["FileServiceURL"] + Convert.ToString(Eval("IniValue"))) %>' alt="" style="max-height:80px;max-width:200px" /></ItemTemplate>
                    </asp:DataList>
                    <div><input type="file" id="fileLanding" accept="image/*" /></div>
                    <asp:Button ID="BtnSaveImage" runat="server" Text="Upload" OnClick="BtnSaveImage_Click" OnClientClick="return uploadLayoutImage('fileLanding', 'LANDINGPAGE');" />
                </div>
                <div class="card" style="display:inline-block;vertical-align:top;margin:0 10px 10px 0">
                    <div class="card-title">Company logo</div>
                    <asp:DataList ID="dtimglogo" runat="server" RepeatLayout="Flow">
                        <ItemTemplate><img src='<%# HttpUtility.HtmlAttributeEncode(System.Configuration.ConfigurationManager.AppSettings["FileServiceURL"] + Convert.ToString(Eval("IniValue"))) %>' alt="" style="max-height:80px;max-width:200px" /></ItemTemplate>
                    </asp:DataList>
                    <div><input type="file" id="fileLogo" accept="image/*" /></div>
                    <asp:Button ID="btnSaveImageLogo" runat="server" Text="Upload" OnClick="btnSaveImageLogo_Click" OnClientClick="return uploadLayoutImage('fileLogo', 'COMPANYLOGO');" />
                </div>
                <div class="card" style="display:inline-block;vertical-align:top;margin:0 10px 10px 0">
                    <div class="card-title">Advertisement image</div>
                    <asp:DataList ID="dtimgAdv" runat="server" RepeatLayout="Flow">
                        <ItemTemplate><img src='<%# HttpUtility.HtmlAttributeEncode(System.Configuration.ConfigurationManager.AppSettings["FileServiceURL"] + Convert.ToString(Eval("IniValue"))) %>' alt="" style="max-height:80px;max-width:200px" /></ItemTemplate>
                    </asp:DataList>
                    <div><input type="file" id="fileAds" accept="image/*" /></div>
                    <asp:Button ID="btnSaveImageAds" runat="server" Text="Upload" OnClick="btnSaveImageAds_Click" OnClientClick="return uploadLayoutImage('fileAds', 'ADVERTISEMENTIMAGE');" />
                </div>
                <div class="card" style="display:inline-block;vertical-align:top;margin:0 10px 10px 0">
                    <div class="card-title">iCRM company logo</div>
                    <asp:DataList ID="dtICRmimglogo" runat="server" RepeatLayout="Flow">
                        <ItemTemplate><img src='<%# HttpUtility.HtmlAttributeEncode(System.Configuration.ConfigurationManager.AppSettings["FileServiceURL"] + Convert.ToString(Eval("IniValue"))) %>' alt="" style="max-height:80px;max-width:200px" /></ItemTemplate>
                    </asp:DataList>
                    <div><input type="file" id="fileIcrmLogo" accept="image/*" /></div>
                    <asp:Button ID="BtnICMSaveImageLogo" runat="server" Text="Upload" OnClick="BtnICMSaveImageLogo_Click" OnClientClick="return uploadLayoutImage('fileIcrmLogo', 'ICRMCOMPANYLOGO');" />
                </div>
                <div class="card" style="display:inline-block;vertical-align:top;margin:0 10px 10px 0">
                    <div class="card-title">iCRM background image</div>
                    <asp:DataList ID="dtICRmimgBg" runat="server" RepeatLayout="Flow">
                        <ItemTemplate><img src='<%# HttpUtility.HtmlAttributeEncode(System.Configuration.ConfigurationManager.AppSettings["FileServiceURL"] + Convert.ToString(Eval("IniValue"))) %>' alt="" style="max-height:80px;max-width:200px" /></ItemTemplate>
                    </asp:DataList>
                    <div><input type="file" id="fileIcrmBg" accept="image/*" /></div>
                    <asp:Button ID="BtnICMSaveImageBackground" runat="server" Text="Upload" OnClick="BtnICMSaveImageBackground_Click" OnClientClick="return uploadLayoutImage('fileIcrmBg', 'ICRMCOMPANYBG');" />
                </div>
    </div>
    <div class="panel">
        <h3>Web prices of the items (price flags)</h3>
        Items <asp:Label ID="lblInventoryrows" runat="server"></asp:Label>,
        price flags <asp:Label ID="lblPriceflagrows" runat="server"></asp:Label>
        <asp:Button ID="btnPriceflagcreate" runat="server" Text="Create price flags again" OnClick="btnPriceflagcreate_Click" OnClientClick="return confirm('All price flags are cleared and made again. Go on?');" />
        <asp:Button ID="btnPriceflagFix" runat="server" Text="Fix price flags" OnClick="btnPriceflagFix_Click" />
    </div>
    <script type="text/javascript">
        // Uploads the chosen image to the file service and keeps its answer in hdnPath for the button's postback.
        function uploadLayoutImage(inputId, folder) {
            var input = document.getElementById(inputId);
            if (!input.files || input.files.length == 0) { alert('Please choose an image.'); return false; }
            var answer = uploadImage('<%= System.Configuration.ConfigurationManager.AppSettings["FileServiceURL"] %>', input, document.getElementById('<%= lblclientname.ClientID %>').textContent,
                document.getElementById('<%= lblstorename.ClientID %>').textContent, folder);
            if (answer == null) return false;
            document.getElementById('<%= hdnPath.ClientID %>').value = answer;
            return true;
        }
    </script>
</asp:Content>
