<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="AddTown.aspx.cs" Inherits="ContinentsEditor.AddTown" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Add town</title></head>
<body>
<form id="formAddTown" runat="server">
    Town <asp:TextBox ID="txtTownName" runat="server" />
    Population <asp:TextBox ID="txtPopulation" runat="server" />
    Country <asp:TextBox ID="txtCountryName" runat="server" />
    <asp:Button ID="btnAdd" runat="server" Text="Add" OnClick="btnAdd_Click" />
    <asp:Literal ID="ltErrorMessage" runat="server" EnableViewState="false" />
</form>
</body>
</html>
