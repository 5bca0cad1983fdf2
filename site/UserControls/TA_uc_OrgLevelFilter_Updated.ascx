<%@ Control Language="C#" Inherits="UserControls_TA_uc_OrgLevelFilter_Updated" %>
<span class="orglevelfilter">Organisation level <asp:DropDownList ID="ddlOrgLevel" runat="server" /></span>
