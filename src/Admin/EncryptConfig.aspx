<%@ Page Language="C#" MasterPageFile="~/Site.master" Inherits="FenviTec.Publisher.WebUI.Windows.PageBase" %>
<script runat="server">
    protected void EncryptClick(object sender, EventArgs e)
    {
        ReportLabel.Text = Server.HtmlEncode(FenviTec.Publisher.WebUI.AppUtil.EncryptConfig()).Replace("\n", "<br />");
    }
</script>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <p>Encrypts the sections of Web.config that the ConfigSectionsToEncrypt setting names
        (<%= Server.HtmlEncode(System.Configuration.ConfigurationManager.AppSettings["ConfigSectionsToEncrypt"]) %>).</p>
    <asp:Button ID="EncryptButton" runat="server" Text="Encrypt" OnClick="EncryptClick" />
    <p><asp:Label ID="ReportLabel" runat="server" CssClass="report" /></p>
</asp:Content>
