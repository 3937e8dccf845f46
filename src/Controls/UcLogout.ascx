<%@ Control Language="C#" Inherits="FenviTec.Publisher.WebUI.Windows.UcBase" %>
<%@ Import Namespace="FenviTec.Publisher.WebUI.Windows" %>
<script runat="server">
    protected override void OnInit(EventArgs e)
    {
        UcFormView = new UcLogoutWindow();
        base.OnInit(e);
    }
</script>
<fieldset id="FieldSet" runat="server">
    <legend id="FormTitleLegend" runat="server"><%= FormTitle %></legend>
    <asp:Label ID="BlankContentLabel" runat="server" />
    <asp:Label ID="SavedContentLabel" runat="server" />
    <asp:Button ID="SubmitButton" runat="server" Text="Log out" />
</fieldset>
