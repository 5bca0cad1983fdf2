using System;
using System.Data;
using System.IO;
using System.Net;

/// <summary>
/// SMS through the HTTP gateway of the database (SMSGatewayDetails): the templates of each application type, their
/// receivers, the sending and the log of every SMS.
/// </summary>
public class SMSNotification
{
    /// <summary>Whether the SMS of the application type is on (Status) and goes to the employee too (ToEmployee).</summary>
    public DataSet GetTemplateStauts(string applicationType)
    {
        return DataAccess.Select("SELECT Status, ToEmployee FROM SMSTemplate WHERE ApplicationType = @p0", applicationType);
    }

    /// <summary>The gateway: ServiceUrl, DestinationKey (the parameter of the number), MessageKey (the parameter of the text).</summary>
    public DataSet SelectGatewayDetails()
    {
        return DataAccess.Select("SELECT ServiceUrl, DestinationKey, MessageKey FROM SMSGatewayDetails ORDER BY Gateway_Id LIMIT 1");
    }

    /// <summary>
    /// Table 0: the text (Message) of the application type for the employee, {User Name} left for each receiver.
    /// Table 1: the receivers the template names (the employee's reporting-to and/or sanctioning authority) with
    /// Mobile_Number, Receivers (name) and SwipeCardNo (the receiver's employee code, as the pages compare it).
    /// </summary>
    public DataSet GetReceiversDetails(string applicationType, string employeeCodeId, string employeeName, string dates, string fromTime, string toTime)
    {
        return DataAccess.Select(
            "SELECT REPLACE(REPLACE(REPLACE(t.Message, '{Employee Name}', @p2), '{Employee Id}', @p1), '{Dates}', @p3) AS Message " +
            "FROM SMSTemplate t WHERE t.ApplicationType = @p0; " +
            "SELECT r.MobileNo AS Mobile_Number, r.EmployeeName AS Receivers, r.Employee_Code_Id AS SwipeCardNo " +
            "FROM SMSTemplate t JOIN Employee e ON e.Employee_Code_Id = @p1 JOIN Employee r " +
            "ON (t.ToReportingTo = 1 AND r.Employee_Id = e.ReportingTo) OR (t.ToSanctioningAuthority = 1 AND r.Employee_Id = e.SanctioningAuthority) " +
            "WHERE t.ApplicationType = @p0",
            applicationType, employeeCodeId, employeeName, dates);
    }

    /// <summary>
    /// Sends the text (with {User Name} the receiver's name) to the mobile number by a GET of the gateway address with the
    /// number and the text as the named parameters; true when the gateway answers with success. Each SMS is logged.
    /// </summary>
    public bool SendSMSNotifications(string serviceUrl, string destinationKey, string messageKey, string receiverName, string message,
        string mobileNumber, string employeeCodeId, string applicationType, string receiverSwipeCard)
    {
        string text = Convert.ToString(message).Replace("{User Name}", Convert.ToString(receiverName));
        string url = serviceUrl + (serviceUrl.Contains("?") ? "&" : "?") + Uri.EscapeDataString(destinationKey) + "=" + Uri.EscapeDataString(mobileNumber)
            + "&" + Uri.EscapeDataString(messageKey) + "=" + Uri.EscapeDataString(text);
        try
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            request.Timeout = 15000;
            using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
            using (StreamReader reader = new StreamReader(response.GetResponseStream()))
                reader.ReadToEnd();
            InsertLogDetails(applicationType, receiverSwipeCard, employeeCodeId, true, text, string.Empty);
            return true;
        }
        catch (Exception ex)
        {
            InsertLogDetails(applicationType, receiverSwipeCard, employeeCodeId, false, text, ex.Message);
            return false;
        }
    }

    /// <summary>Logs an SMS: sent, or not sent and why.</summary>
    public int InsertLogDetails(string applicationType, string receiverSwipeCard, string employeeCodeId, bool isSent, string message, string failReason)
    {
        return DataAccess.Execute(
            "INSERT INTO SMSLog (ApplicationType, ReceiverSwipeCard, Employee_Code_Id, IsSent, Message, FailReason) VALUES (@p0, @p1, @p2, @p3, @p4, @p5)",
            applicationType, receiverSwipeCard, employeeCodeId, isSent, message, failReason);
    }
}
