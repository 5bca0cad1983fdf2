using System;
using System.Configuration;
using System.Data;
using System.Globalization;
using System.IO;
using System.Net.Configuration;
using System.Net.Mail;
using System.Web;

/// <summary>
/// Helpers the pages share: date conversion, the active year, the licence and menu look-ups, mail.
/// </summary>
public class cls_Common
{
    /// <summary>
    /// Converts a date typed in the user's format (any time after it is dropped) to the form the data layer takes:
    /// "dd/MMM/yyyy" for a format with a month name, "yyyy/MM/dd" otherwise. Empty in, empty out.
    /// </summary>
    public string DateConvertion(string strDateFormat, string strDate)
    {
        if (string.IsNullOrEmpty(strDate) || strDate.Trim().Length == 0)
            return string.Empty;
        string datePart = strDate.Trim().Split(' ')[0];
        DateTime date = DateTime.ParseExact(datePart, strDateFormat, CultureInfo.InvariantCulture);
        return date.ToString(strDateFormat.Contains("MMM") ? "dd/MMM/yyyy" : "yyyy/MM/dd", CultureInfo.InvariantCulture);
    }

    /// <summary>The date part ("D") of a date and time typed in the user's format, as DateConvertion gives it.</summary>
    public string DateTimeConvertion(string strDateFormat, string strDateTime, string strMode)
    {
        return DateConvertion(strDateFormat, strDateTime);
    }

    public DateTime CurrentMonthStartDate()
    {
        return new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
    }

    /// <summary>1 when the module's page is in the licence, else 0.</summary>
    public int CheckPageExistsInLicense(int pageId)
    {
        return Convert.ToInt32(DataAccess.Scalar("SELECT COUNT(*) FROM LicensedPage WHERE Page_Id = @p0", pageId)) > 0 ? 1 : 0;
    }

    /// <summary>The active year setting.</summary>
    public DataSet GetYearsetting()
    {
        return DataAccess.Select(
            "SELECT YearSettings_Id, FromDate, ToDate, DATE_FORMAT(FromDate, '%Y/%m/%d') AS YearSettingFromDate, " +
            "DATE_FORMAT(ToDate, '%Y/%m/%d') AS YearSettingToDate, YEAR(FromDate) AS StartYear, MONTHNAME(FromDate) AS StartMonth, " +
            "YEAR(ToDate) AS EndYear, MONTHNAME(ToDate) AS EndMonth FROM YearSettings WHERE IsActive = 1");
    }

    public DataSet getEmployeeAutoId(string strEmployeeCode)
    {
        return DataAccess.Select("SELECT Employee_Id FROM Employee WHERE Employee_Code_Id = @p0", strEmployeeCode);
    }

    /// <summary>The menu pages under a parent page that the user group may view, for the edition in the session.</summary>
    public DataSet getUserMenu(int parentPageId, short userGroupId, string demo)
    {
        return DataAccess.Select(
            "SELECT p.Page_Id AS pageid, p.displayName, p.path FROM Pages p JOIN UserRights r ON r.Page_Id = p.Page_Id " +
            "WHERE p.ParentPage_Id = @p0 AND r.UserGroup_Id = @p1 AND r.viewPrv = 1 AND (p.Edition IS NULL OR p.Edition = '' OR p.Edition = @p2) " +
            "ORDER BY p.SortOrder, p.Page_Id", parentPageId, userGroupId, demo ?? "");
    }

    /// <summary>The report menu entries of a menu group that the user group may view.</summary>
    public DataSet getReportMenu(string parent, short userGroupId)
    {
        return DataAccess.Select(
            "SELECT p.ParentIdForSubMenu, p.displayName, p.path FROM Pages p JOIN UserRights r ON r.Page_Id = p.Page_Id " +
            "WHERE p.MenuGroup = @p0 AND r.UserGroup_Id = @p1 AND r.viewPrv = 1 ORDER BY p.SortOrder, p.Page_Id", parent, userGroupId);
    }

    /// <summary>Marks the menu group and page the user is on.</summary>
    public void menu(string menuGroup, string pageId)
    {
        HttpContext.Current.Session["ActiveMenuGroup"] = menuGroup;
        HttpContext.Current.Session["ActivePageId"] = pageId;
    }

    /// <summary>Sends an HTML mail through the SMTP settings of web.config (a pickup folder relative to the site is mapped).</summary>
    public void SendMail(MailMessage message)
    {
        message.IsBodyHtml = true;
        // As SmtpClient does on .NET; Mono's pickup-folder delivery would write a mail to nobody.
        if (message.To.Count == 0 && message.CC.Count == 0 && message.Bcc.Count == 0)
            throw new InvalidOperationException("A recipient must be specified.");
        using (SmtpClient client = new SmtpClient())
        {
            // Mono's SmtpClient reads the host of <smtp> but not its delivery method: take the pickup folder from the section.
            SmtpSection smtp = (SmtpSection)ConfigurationManager.GetSection("system.net/mailSettings/smtp");
            if (smtp != null && smtp.DeliveryMethod == SmtpDeliveryMethod.SpecifiedPickupDirectory)
            {
                string folder = smtp.SpecifiedPickupDirectory.PickupDirectoryLocation;
                client.DeliveryMethod = SmtpDeliveryMethod.SpecifiedPickupDirectory;
                client.PickupDirectoryLocation = Path.IsPathRooted(folder) ? folder : HttpContext.Current.Server.MapPath("~/" + folder);
                Directory.CreateDirectory(client.PickupDirectoryLocation);
            }
            client.Send(message);
        }
    }
}
