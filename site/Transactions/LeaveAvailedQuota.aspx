<%@ Page Language="C#" AutoEventWireup="true" CodeFile="LeaveAvailedQuota.aspx.cs" Inherits="Transactions_PopUp_LeaveAvailedQuota" %>
<!DOCTYPE html>
<html id="htmlLeaveQuota" runat="server">
<head runat="server">
    <title>Leave Availed</title>
    <link id="stylebootstrap" runat="server" rel="stylesheet" />
    <link id="stylefontawesome" runat="server" rel="stylesheet" />
    <link id="styleAdminLTE" runat="server" rel="stylesheet" />
    <link id="stylecustom" runat="server" rel="stylesheet" />
    <link id="stylefonts" runat="server" rel="stylesheet" />
    <link id="styleselect2" runat="server" rel="stylesheet" />
    <link id="styleAutocomp" runat="server" rel="stylesheet" />
</head>
<body>
    <form id="form1" runat="server">
        <h3>Leave Availed</h3>
        <asp:GridView ID="grv_LeaveAvailed" runat="server" AutoGenerateColumns="false" ShowFooter="true" AllowPaging="true" PageSize="10" AllowSorting="true"
            OnRowDataBound="grv_LeaveAvailed_RowDataBound" OnPageIndexChanging="grv_LeaveAvailed_PageIndexChanging" OnSorting="grv_LeaveAvailed_Sorting">
            <Columns>
                <asp:BoundField DataField="LeaveTypeName" HeaderText="Leave Type" SortExpression="LeaveTypeName" />
                <asp:BoundField DataField="FromDate" HeaderText="From Date" SortExpression="FromDate" DataFormatString="{0:dd/MM/yyyy}" />
                <asp:BoundField DataField="ToDate" HeaderText="To Date" SortExpression="ToDate" DataFormatString="{0:dd/MM/yyyy}" />
                <asp:TemplateField HeaderText="Number of Days" SortExpression="NumberOfDays">
                    <ItemTemplate><asp:Label ID="lbl_NumberofDays" runat="server" Text='<%# Eval("NumberOfDays") %>' /></ItemTemplate>
                    <FooterTemplate><asp:Label ID="lblNumeberofDaysinYear" runat="server" /></FooterTemplate>
                </asp:TemplateField>
                <asp:BoundField DataField="Status" HeaderText="Status" SortExpression="Status" />
                <asp:BoundField DataField="Reason" HeaderText="Reason" />
            </Columns>
            <EmptyDataTemplate>No leave availed.</EmptyDataTemplate>
        </asp:GridView>
    </form>
</body>
</html>
