<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Default.aspx.cs" Inherits="ContinentsEditor.Default" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Continents Editor</title></head>
<body>
<form id="form1" runat="server">
    <asp:ListBox ID="listBoxContinents" runat="server" AutoPostBack="true" DataSourceID="EntityDataSourceContinents"
        DataTextField="Name" DataValueField="ContinentId" OnSelectedIndexChanged="listBoxContinents_SelectedIndexChanged" />
    <asp:EntityDataSource ID="EntityDataSourceContinents" runat="server" ConnectionString="name=WorldDbEntities"
        DefaultContainerName="WorldDbEntities" EntitySetName="Continents" />
    <asp:GridView ID="gridViewCountries" runat="server" AutoGenerateColumns="false" DataKeyNames="CountryId"
        OnSelectedIndexChanged="gridViewCountries_SelectedIndexChanged" OnRowEditing="gridViewCountries_RowEditing"
        OnRowDeleting="gridViewCountries_RowDeleting" OnRowCommand="gridViewCountries_ItemCommand">
        <Columns>
            <asp:BoundField DataField="Name" HeaderText="Name" />
            <asp:BoundField DataField="Population" HeaderText="Population" />
            <asp:BoundField DataField="Language" HeaderText="Language" />
            <asp:CommandField ShowSelectButton="true" ShowEditButton="true" ShowDeleteButton="true" />
        </Columns>
    </asp:GridView>
    <asp:Button ID="ButtonAddCountry" runat="server" Text="Add country" Visible="false" OnClick="btnCountryContainer" />
    <div id="addCountryContainer" runat="server" visible="false">
        Name <asp:TextBox ID="TextBoxAddCountryName" runat="server" />
        Language <asp:TextBox ID="TextBoxAddCountryLanguage" runat="server" />
        Population <asp:TextBox ID="TextBoxAddCountryPopulation" runat="server" />
        <asp:Button ID="btnAddCountry" runat="server" Text="Save country" Visible="false" OnClick="btn_AddCountry" />
        <asp:Button ID="EditCountry" runat="server" Text="Update country" Visible="false" OnClick="btn_UpdateCountry" />
    </div>
    <asp:ListView ID="ListViewTowns" runat="server" OnSelectedIndexChanged="ListViewTowns_SelectedIndexChanged">
        <LayoutTemplate><ul><li id="itemPlaceholder" runat="server" /></ul></LayoutTemplate>
        <ItemTemplate>
            <li><%# Eval("Name") %> (<%# Eval("Population") %>)
                <asp:LinkButton ID="EditTown" runat="server" Text="Edit" CommandArgument='<%# Eval("TownId") %>' OnCommand="Edit_Command" />
                <asp:LinkButton ID="DeleteTown" runat="server" Text="Delete" CommandArgument='<%# Eval("TownId") %>' OnCommand="DeleteTown_Command" />
            </li>
        </ItemTemplate>
    </asp:ListView>
    <asp:Button ID="addTownButton" runat="server" Text="Add town" Visible="false" OnClick="btnAdd_click" />
    <div id="addTownContainer" runat="server" visible="false">
        Name <asp:TextBox ID="TextBoxTownName" runat="server" />
        Population <asp:TextBox ID="TextBoxPopulation" runat="server" />
        <asp:Button ID="ButtonAddTown" runat="server" Text="Save town" OnClick="btn_AddTown" />
        <asp:Button ID="ButtonEditTown" runat="server" Text="Update town" OnClick="btn_EditTown" />
    </div>
</form>
</body>
</html>
