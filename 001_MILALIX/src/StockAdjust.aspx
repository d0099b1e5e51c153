<%@ Page Title="Stock Adjust" Language="C#" MasterPageFile="~/SunMaster.Master" AutoEventWireup="true" Inherits="MILALIX.StockAdjust" %>

<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server">
    <script type="text/javascript">
        // the adjust list pop-up the code closes on a branch change
        function CloseModalInventoryAdjustList() { var m = document.getElementById('ModalInventoryAdjustList'); if (m) m.style.display = 'none'; }
    </script>
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h2>Stock Adjust</h2>
    <asp:UpdatePanel ID="updatepanel1" runat="server">
        <ContentTemplate>
            <div class="panel">
                <asp:Label ID="lblGreeting" runat="server"></asp:Label>
                <asp:Label ID="lblBranchAliasName" runat="server"></asp:Label>
                <asp:DropDownList ID="cmbBranches" runat="server" AutoPostBack="true" OnSelectedIndexChanged="cmbBranches_SelectedIndexChanged"></asp:DropDownList>
            </div>
            <div class="panel narrow">
                <div class="field">
                    <label>Barcode</label>
                    <asp:TextBox ID="txtBarcode" runat="server" AutoPostBack="true" OnTextChanged="txtBarcode_TextChanged" placeholder="scan or type a barcode"></asp:TextBox>
                </div>
                <div class="field"><label>Description</label><asp:Label ID="lblDescription" runat="server"></asp:Label></div>
                <div class="field"><label>On hand</label><asp:Label ID="lblOnHand" runat="server"></asp:Label></div>
                <div class="field">
                    <label>Adjust quantity (+ in / - out)</label>
                    <asp:TextBox ID="txtAdjustqty" runat="server"></asp:TextBox>
                </div>
                <asp:HiddenField ID="hdInventoryid" runat="server" />
                <asp:Button ID="btnStockAdjust" runat="server" Text="Adjust Stock" OnClick="btnStockAdjust_Click" />
                <asp:Button ID="btnClear" runat="server" Text="Clear" OnClick="btnClear_Click" />
            </div>
            <div id="ModalInventoryAdjustList" style="display:none"></div>
        </ContentTemplate>
    </asp:UpdatePanel>
</asp:Content>
