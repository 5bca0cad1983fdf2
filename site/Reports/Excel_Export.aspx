<%@ Page Language="C#" AutoEventWireup="true" Src="Excel_Export.aspx.cs" Inherits="Reports_Excel_Export" %>
<!DOCTYPE html>
<html>
<head><title>Excel export</title></head>
<body>
  <form id="form1" runat="server">
    <p>There is no report data to export: open a report first.</p>
    <div style="display:none">
      <asp:Label ID="HRSOT" runat="server" Text="Modified Week day OT" />
      <asp:Label ID="OFFOT" runat="server" Text="Modified Week Off OT" />
      <asp:Label ID="HOLOT" runat="server" Text="Modified Holiday OT" />
      <asp:Label ID="ACTHRSOT" runat="server" Text="Week day OT" />
      <asp:Label ID="ACTOFFOT" runat="server" Text="Weekly Off OT" />
      <asp:Label ID="ACTHOLOT" runat="server" Text="Holiday OT" />
      <asp:Label ID="SPEC_NormOT1" runat="server" Text="Week day Special OT 1" />
      <asp:Label ID="Modified_Spec_NormOTHrs1" runat="server" Text="Modified Week day Special OT 1" />
      <asp:Label ID="SPEC_NormOT2" runat="server" Text="Week day Special OT 2" />
      <asp:Label ID="Modified_Spec_NormOTHrs2" runat="server" Text="Modified Week day Special OT 2" />
      <asp:Label ID="SPEC_OffOT1" runat="server" Text="Week Off Special OT 1" />
      <asp:Label ID="Modified_Spec_OffOTHrs1" runat="server" Text="Modified Week Off Special OT 1" />
      <asp:Label ID="SPEC_OffOT2" runat="server" Text="Week Off Special OT 2" />
      <asp:Label ID="Modified_Spec_OffOTHrs2" runat="server" Text="Modified Week Off Special OT 2" />
      <asp:Label ID="SPEC_HOLOT1" runat="server" Text="Holiday Special OT 1" />
      <asp:Label ID="Modified_Spec_HolOTHrs1" runat="server" Text="Modified Holiday Special OT 1" />
      <asp:Label ID="SPEC_HOLOT2" runat="server" Text="Holiday Special OT 2" />
      <asp:Label ID="Modified_Spec_HolOTHrs2" runat="server" Text="Modified Holiday Special OT 2" />
      <asp:Label ID="lblshift" runat="server" Text="Shift Allowance" />
      <asp:Label ID="lblshiftModified" runat="server" Text="Modified Shift Allowance" />
      <asp:Label ID="lblfood" runat="server" Text="Food Allowance" />
      <asp:Label ID="lblfoodModified" runat="server" Text="Modified Food Allowance" />
      <asp:Label ID="lblmeal" runat="server" Text="Meal Allowance" />
      <asp:Label ID="lblmealModified" runat="server" Text="Modified Meal Allowance" />
      <asp:Label ID="lblSH" runat="server" Text="SH Allowance" />
      <asp:Label ID="lblSHmodified" runat="server" Text="Modified SH Allowance" />
    </div>
  </form>
</body>
</html>
