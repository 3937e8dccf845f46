<%@ Control Language="C#" Inherits="FenviTec.Publisher.WebUI.Windows.UcDvBase`2[[FenviTec.Publisher.Data.DataEntities.People, FenviTec.Publisher.WebUI],[FenviTec.Publisher.Data.DataEntities.PeoplePerson, FenviTec.Publisher.WebUI]]" %>
<%@ Import Namespace="FenviTec.Publisher.WebUI.Windows" %>
<script runat="server">
    protected override void OnInit(EventArgs e)
    {
        UcDetailsView = new UcDvPersonAddressDetailWindow();
        base.OnInit(e);
    }
</script>
<fieldset id="FieldSet" runat="server">
    <asp:Label ID="ErrorContentLabel" runat="server" CssClass="error" />
    <asp:ObjectDataSource ID="DcDataSource" runat="server" TypeName="FenviTec.Publisher.Data.DataManagers.EmPeople"
        DataObjectTypeName="FenviTec.Publisher.Data.DataEntities.PeoplePerson" SelectMethod="SelectById" UpdateMethod="Update">
        <SelectParameters>
            <asp:Parameter Name="ID" Type="Int32" />
        </SelectParameters>
    </asp:ObjectDataSource>
    <asp:DetailsView ID="DvControl" runat="server" DataSourceID="DcDataSource" DataKeyNames="ID" AutoGenerateRows="false">
        <Fields>
            <asp:BoundField DataField="ID" HeaderText="ID" ReadOnly="true" InsertVisible="false" />
            <asp:TemplateField HeaderText="Person">
                <ItemTemplate><%# Eval("Title") %> <%# Eval("Name") %> <%# Eval("Surname") %></ItemTemplate>
            </asp:TemplateField>
            <asp:BoundField DataField="Address1" HeaderText="Address" />
            <asp:BoundField DataField="Address2" HeaderText="" />
            <asp:BoundField DataField="Address3" HeaderText="" />
            <asp:BoundField DataField="City" HeaderText="Town or city" />
            <asp:BoundField DataField="Region" HeaderText="County or region" />
            <asp:BoundField DataField="PostalCode" HeaderText="Postcode" />
            <asp:BoundField DataField="TelNo" HeaderText="Telephone" />
            <asp:CommandField ShowEditButton="true" />
            <asp:TemplateField ShowHeader="false">
                <ItemTemplate>
                    <asp:Button ID="PrevButton" runat="server" CommandName="Previous" Text="&lt; Previous" CausesValidation="false" />
                    <asp:Button ID="NextButton" runat="server" CommandName="Next" Text="Next &gt;" CausesValidation="false" />
                    <asp:Button ID="ExitButton" runat="server" CommandName="Exit" Text="Back to the list" CausesValidation="false" />
                </ItemTemplate>
            </asp:TemplateField>
        </Fields>
    </asp:DetailsView>
</fieldset>
