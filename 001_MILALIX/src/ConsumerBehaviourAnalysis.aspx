<%@ Page Title="Consumer Behaviour Analysis" Language="C#" MasterPageFile="~/SunMaster.Master" AutoEventWireup="true" Inherits="MILALIX.ConsumerBehaviourAnalysis" %>

<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server">
    <script type="text/javascript">
        // Page method answer (JSON text or a list) drawn as a chart: label = first text field, value = first number field.
        function drawChart(method, target, title) {
            var x = new XMLHttpRequest();
            x.open('POST', 'ConsumerBehaviourAnalysis.aspx/' + method, true);
            x.setRequestHeader('Content-Type', 'application/json; charset=utf-8');
            x.onload = function () {
                if (x.status != 200) return;
                var d = JSON.parse(x.responseText).d, rows = typeof d === 'string' ? JSON.parse(d) : d;
                var t = new google.visualization.DataTable();
                t.addColumn('string', 'Name'); t.addColumn('number', title);
                for (var i = 0; i < rows.length; i++) {
                    var label = null, value = null;
                    for (var k in rows[i]) {
                        if (typeof rows[i][k] === 'number') { if (value === null) value = rows[i][k]; }
                        else if (label === null) label = rows[i][k];
                    }
                    t.addRow([label, value]);
                }
                new google.visualization.ColumnChart(document.getElementById(target)).draw(t, { title: title });
            };
            x.send('{}');
        }
        function MainCall() {
            var v = document.getElementById('<%= hidDropdownValue.ClientID %>').value;
            var m = v == 'Itemwise' ? 'ItemWise' : v == 'Categorywise' ? 'Categorywise' : 'Customerwise';
            drawChart('Web_' + m + '_Qty_Count', 'chartQty', v + ' quantity');
            drawChart('Web_' + m + '_Amount', 'chartAmount', v + ' amount');
            drawChart('GetData', 'chartPie', 'Share');
        }
    </script>
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <div class="panel">
        <h2>Consumer Behaviour Analysis</h2>
        <asp:Button ID="btnExcel" runat="server" Text="Excel" OnClick="btnExcel_Click" />
    </div>
    <asp:UpdatePanel ID="Upanel" runat="server">
        <ContentTemplate>
            <div class="panel">
                <div class="field">
                    <label>Branch</label>
                    <asp:DropDownList ID="cmbBranches" runat="server" AutoPostBack="true" OnSelectedIndexChanged="cmbBranches_SelectedIndexChanged"></asp:DropDownList>
                    <asp:Label ID="lblBranchAliasName" runat="server"></asp:Label>
                </div>
                <div class="field">
                    <label>From</label><asp:TextBox ID="txtFromDt" runat="server" placeholder="yyyy-mm-dd"></asp:TextBox>
                    <ajaxToolkit:CalendarExtender ID="calFirstDueDate" runat="server" TargetControlID="txtFromDt" Format="yyyy-MM-dd" />
                    <label>To</label><asp:TextBox ID="txtToDt" runat="server" placeholder="yyyy-mm-dd"></asp:TextBox>
                    <ajaxToolkit:CalendarExtender ID="CalendarExtender1" runat="server" TargetControlID="txtToDt" Format="yyyy-MM-dd" />
                </div>
                <div class="field">
                    <label>Report</label>
                    <asp:DropDownList ID="CmbSelect" runat="server" AutoPostBack="true" OnSelectedIndexChanged="cmbSelect_SelectedIndexChanged">
                        <asp:ListItem>Itemwise</asp:ListItem>
                        <asp:ListItem>Categorywise</asp:ListItem>
                        <asp:ListItem>Memberwise</asp:ListItem>
                    </asp:DropDownList>
                    <label>Select by</label>
                    <asp:DropDownList ID="cmbSelectby" runat="server">
                        <asp:ListItem Value="AInventory">All inventory</asp:ListItem>
                        <asp:ListItem Value="Category">Category</asp:ListItem>
                        <asp:ListItem Value="SInventory">Single inventory</asp:ListItem>
                        <asp:ListItem Value="Customer">Customer</asp:ListItem>
                    </asp:DropDownList>
                </div>
                <div class="field">
                    <label>Code</label><asp:TextBox ID="txtID" runat="server" AutoPostBack="true" OnTextChanged="txtID_OnTextChange"></asp:TextBox>
                    <label>Name</label><asp:TextBox ID="txtName" runat="server" AutoPostBack="true" OnTextChanged="txtName_OnTextChange"></asp:TextBox>
                    <asp:Button ID="btnApplySearch" runat="server" Text="Find" OnClick="btnApplySearch_Click" />
                </div>
                <div id="idSearch" runat="server">
                    <asp:Label ID="lblSearchResult" runat="server" CssClass="muted"></asp:Label>
                    <asp:Panel ID="Panel8" runat="server">
                        <asp:GridView ID="grv" runat="server" CssClass="grid" AutoGenerateColumns="false">
                            <Columns>
                                <asp:TemplateField><ItemTemplate><asp:CheckBox ID="chkSelect" runat="server" AutoPostBack="true" OnCheckedChanged="CheckBox_Changed" /></ItemTemplate></asp:TemplateField>
                                <asp:TemplateField HeaderText="Code"><ItemTemplate><asp:Label ID="lblrow1" runat="server" Text='<%# Eval("Row1") %>'></asp:Label></ItemTemplate></asp:TemplateField>
                                <asp:TemplateField HeaderText="Name"><ItemTemplate><asp:Label ID="lblrow2" runat="server" Text='<%# Eval("Row2") %>'></asp:Label>
                                    <asp:Label ID="lblrow3" runat="server" Text='<%# Eval("Row3") %>' CssClass="muted"></asp:Label></ItemTemplate></asp:TemplateField>
                            </Columns>
                        </asp:GridView>
                    </asp:Panel>
                </div>
                <asp:Button ID="btnGenerate" runat="server" Text="Generate" OnClick="btnGenerate_Click" />
                <asp:HiddenField ID="hidDropdownValue" runat="server" />
            </div>
            <div class="panel">
                <div id="idGenReport" runat="server"><asp:Label ID="lblMsgTotalSelection" runat="server"></asp:Label></div>
                <div id="chartQty"></div>
                <div id="chartAmount"></div>
                <div id="chartPie"></div>
                <asp:GridView ID="GridView1" runat="server" CssClass="grid" AutoGenerateColumns="true" AllowPaging="true" PageSize="50"
                    OnRowDataBound="GridView1_RowDataBound" OnPageIndexChanging="GridView1_PageIndexChanging">
                </asp:GridView>
                <asp:GridView ID="GridView2" runat="server" CssClass="grid" AutoGenerateColumns="false" ShowFooter="true" AllowPaging="true" PageSize="50"
                    OnRowDataBound="GridView2_RowDataBound" OnPageIndexChanging="GridView2_PageIndexChanging">
                    <Columns>
                        <asp:TemplateField HeaderText="#"><ItemTemplate><%# Container.DataItemIndex + 1 %></ItemTemplate></asp:TemplateField>
                        <asp:BoundField DataField="CustomerNumber" HeaderText="Customer" />
                        <asp:BoundField DataField="Qty" HeaderText="Qty" />
                        <asp:BoundField DataField="TaxAmount1" HeaderText="Tax 1" />
                        <asp:BoundField DataField="TaxAmount2" HeaderText="Tax 2" />
                        <asp:BoundField DataField="TaxAmount3" HeaderText="Tax 3" />
                        <asp:BoundField DataField="ItemDisc" HeaderText="Item Disc" />
                        <asp:BoundField DataField="MemberDisc" HeaderText="Member Disc" />
                        <asp:BoundField DataField="TotalDisc" HeaderText="Total Disc" />
                        <asp:BoundField DataField="Amount" HeaderText="Amount" />
                        <asp:TemplateField HeaderText="Transactions">
                            <ItemTemplate>
                                <asp:GridView ID="GridView3" runat="server" CssClass="grid" AutoGenerateColumns="false">
                                    <Columns>
                                        <asp:BoundField DataField="TransNo" HeaderText="Trans No" />
                                        <asp:BoundField DataField="TransDate" HeaderText="Date" DataFormatString="{0:yyyy-MM-dd}" />
                                        <asp:BoundField DataField="Name" HeaderText="Item" />
                                        <asp:BoundField DataField="CategoryName" HeaderText="Category" />
                                        <asp:BoundField DataField="Price" HeaderText="Price" />
                                        <asp:BoundField DataField="Qty" HeaderText="Qty" />
                                        <asp:BoundField DataField="Amount" HeaderText="Amount" />
                                    </Columns>
                                </asp:GridView>
                            </ItemTemplate>
                        </asp:TemplateField>
                    </Columns>
                </asp:GridView>
            </div>
        </ContentTemplate>
    </asp:UpdatePanel>
    <asp:UpdateProgress ID="UpdateProgress" runat="server" AssociatedUpdatePanelID="Upanel">
        <ProgressTemplate><span class="muted">Loading...</span></ProgressTemplate>
    </asp:UpdateProgress>
</asp:Content>
