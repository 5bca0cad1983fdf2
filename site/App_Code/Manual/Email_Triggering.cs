/*
 * Sends a comp-off request mail. It loads the "CompOffMail" template, picks the main recipient,
 * copies the sanctioning authority and the employee, fills the template's placeholders and passes
 * the message to the shared send routine. Any failure, including a missing template or recipient,
 * yields false rather than an exception.
 */
using System;
using System.Configuration;
using System.Data;
using System.Net.Mail;
using System.Web;

/// <summary>Mails of requests that the pages trigger.</summary>
public partial class Email_Triggering
{
    /// <summary>
    /// Mails a comp-off request (action "Add", "Modify", ...) with the template "CompOffMail": to the reporting-to person (or else
    /// the sanctioning authority), a copy to the sanctioning authority and the employee. True when the mail was sent.
    /// </summary>
    public bool SendMailCompOff(string strEmployeeEmail, string strReportingToEmail, string strSanctionEmail, string strEmployeeCode,
        string strEmployeeName, string strApplicationDate, string strDutyDate, string strInPunch, string strOutPunch, string strDayWorked,
        string strWorkedHours, string strReason, string strOverTimeStatus, string strLevelName, string strAction)
    {
        try
        {
            DataTable dt = new LeaveApplicationEventData().GetEmailScripts("CompOffMail");
            // The reporting-to address wins; the sanctioning authority is the recipient only when
            // the reporting-to address is null or empty.
            string to = !string.IsNullOrEmpty(strReportingToEmail) ? strReportingToEmail : strSanctionEmail;
            // With no template row or no recipient there is nothing to send, so the method answers
            // false before building the mail.
            if (dt.Rows.Count == 0 || string.IsNullOrEmpty(to))
                return false;
            MailMessage mail = new MailMessage();
            // The sender comes from the FromId app setting; if it is absent or not a valid
            // address, the MailAddress constructor throws and the catch answers false.
            mail.From = new MailAddress(ConfigurationManager.AppSettings.Get("FromId"));
            mail.To.Add(new MailAddress(to));
            // Skips the copy when the sanctioning authority is already the recipient, for example
            // when the reporting-to address was empty.
            if (!string.IsNullOrEmpty(strSanctionEmail) && strSanctionEmail != to)
                mail.CC.Add(new MailAddress(strSanctionEmail));
            if (!string.IsNullOrEmpty(strEmployeeEmail))
                mail.CC.Add(new MailAddress(strEmployeeEmail));
            mail.Subject = "Compensation Off Request - " + strAction + " - " + strDutyDate + " | " + strEmployeeCode + " - " + strEmployeeName;
            // Each placeholder is replaced exactly as written, case-sensitive, with an
            // HTML-encoded value; placeholders the template lacks simply change nothing.
            mail.Body = Convert.ToString(dt.Rows[0]["ScriptText"])
                .Replace("<<action>>", HttpUtility.HtmlEncode(strAction))
                .Replace("<<employeeid>>", HttpUtility.HtmlEncode(strEmployeeCode))
                .Replace("<<employeename>>", HttpUtility.HtmlEncode(strEmployeeName))
                .Replace("<<levelname>>", HttpUtility.HtmlEncode(strLevelName))
                .Replace("<<applicationdate>>", HttpUtility.HtmlEncode(strApplicationDate))
                .Replace("<<dutydate>>", HttpUtility.HtmlEncode(strDutyDate))
                .Replace("<<InTime>>", HttpUtility.HtmlEncode(strInPunch))
                .Replace("<<OutTime>>", HttpUtility.HtmlEncode(strOutPunch))
                .Replace("<<dayworked>>", HttpUtility.HtmlEncode(strDayWorked))
                .Replace("<<workedhours>>", HttpUtility.HtmlEncode(strWorkedHours))
                .Replace("<<overtimestatus>>", HttpUtility.HtmlEncode(strOverTimeStatus))
                .Replace("<<reason>>", HttpUtility.HtmlEncode(strReason));
            new cls_Common().SendMail(mail);
            return true;
        }
        catch (Exception)
        {
            // Any exception from addresses, configuration or sending ends here as false, so
            // callers only see the flag.
            return false;
        }
    }
}
