<%@ Page Language="C#" AutoEventWireup="true" Src="TA_UI_EmployeeLeaveQuota.aspx.cs" Inherits="Transactions_PopUp_EmployeeLeaveQuota" %>
<!DOCTYPE html>
<html id="htmlEmpLeavePop" runat="server">
<head runat="server">
    <title>Leave Quota</title>
    <link id="stylebootstrap" runat="server" rel="stylesheet" />
    <link id="stylefontawesome" runat="server" rel="stylesheet" />
    <link id="styleAdminLTE" runat="server" rel="stylesheet" />
    <link id="stylecustom" runat="server" rel="stylesheet" />
    <link id="stylefonts" runat="server" rel="stylesheet" />
</head>
<body>
    <form id="form1" runat="server">
        <h3><asp:Label ID="lblbalance" runat="server" /></h3>
        <h4><asp:Label ID="lblLeave" runat="server" /></h4>
        <asp:GridView ID="grvLeaveQuota" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="10" AllowSorting="true"
            OnPageIndexChanging="grvLeaveQuota_PageIndexChanging" OnSorting="grvLeaveQuota_Sorting">
            <Columns>
                <asp:BoundField DataField="LeaveTypeName" SortExpression="LeaveTypeName" />
                <asp:BoundField DataField="RemainingNoOfLeaves" SortExpression="RemainingNoOfLeaves" />
            </Columns>
        </asp:GridView>
        <h4><asp:Label ID="lblLOPLeave" runat="server" /></h4>
        <asp:GridView ID="grvLOPLeave" runat="server" AutoGenerateColumns="false" AllowPaging="true" PageSize="10" AllowSorting="true"
            OnPageIndexChanging="grvLOPLeave_PageIndexChanging" OnSorting="grvLOPLeave_Sorting">
            <Columns>
                <asp:BoundField DataField="LeaveTypeName" SortExpression="LeaveTypeName" />
                <asp:BoundField DataField="RemainingNoOfLOPDays" SortExpression="RemainingNoOfLOPDays" />
            </Columns>
        </asp:GridView>
        <h3><asp:Label ID="lblOtherDetails" runat="server" /></h3>
        <table>
            <tr><td><asp:Label ID="lblRestrictedHoliday" runat="server" /></td><td><asp:Label ID="lblRestrictedHolidayData" runat="server" Text="0" /></td></tr>
            <tr><td><asp:Label ID="lblCompOff" runat="server" /></td><td><asp:Label ID="lblCompensationOffData" runat="server" Text="0" /></td></tr>
        </table>
    </form>
</body>
</html>
