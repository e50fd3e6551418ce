<%@ Page Language="C#" MasterPageFile="~/visitor.Master" AutoEventWireup="true" CodeFile="auditionbuilder.aspx.cs" Inherits="Visitor_auditionbuilder" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<asp:ScriptManager ID="ScriptManager1" runat="server" />
<asp:TextBox ID="TextBox1" runat="server" />
<asp:TextBox ID="TextBox2" runat="server" TextMode="Password" />
<asp:Button ID="Button1" runat="server" Text="Log in" OnClick="Button1_Click" />
<asp:TextBox ID="TextBox3" runat="server" />
<asp:Button ID="Button3" runat="server" Text="Send" OnClick="Button3_Click" />
<asp:Label ID="Label6" runat="server" Visible="false" />
<asp:Panel ID="Panel1" runat="server" />
<asp:LinkButton ID="LinkButton1" runat="server" Text="Talents" OnClick="LinkButton1_Click" />
<asp:LinkButton ID="LinkButton2" runat="server" Text="Agents" OnClick="LinkButton2_Click" />
<asp:LinkButton ID="LinkButton3" runat="server" Text="Sign up" OnClick="LinkButton3_Click" />
<asp:LinkButton ID="LinkButton4" runat="server" Text="Directors" OnClick="LinkButton4_Click" />
</asp:Content>
