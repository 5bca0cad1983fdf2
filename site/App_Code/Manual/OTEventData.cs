using System;
using System.Data;
using System.Globalization;
using System.Web;

/// <summary>Comp-off requests for days worked (table CompOff), and the comp-off settings of a company (its top org level).</summary>
public partial class OTEventData
{
    /// <summary>1 when the company (top org level) allows comp-off requests, else 0.</summary>
    public int GetShiftSettingsByComIdForCompOff(int intTopLevelId)
    {
        return Convert.ToInt32(DataAccess.Scalar("SELECT COUNT(*) FROM CompOffSettings WHERE Level_Id = @p0 AND AllowCompOff = 1", intTopLevelId)) > 0 ? 1 : 0;
    }

    /// <summary>
    /// Saves a comp-off request: the request of the id when one is given, else a new Pending one. One row, one value: "1" saved,
    /// "0" when the employee already has another request (not rejected) for that duty date. Dates "yyyy/MM/dd", punches "HH:mm"
    /// (on the duty date); a "Half Day" worked gives half a comp-off day, any other one day. The top level is the employee's.
    /// </summary>
    public DataSet InsertCompoff(int intProcessRecId, int intEmployeeId, string strApplyDate, string strDutyDate, string strTotalWorkedHrs,
        int intExtraMins, string strOverTimeStatus, int intTopLevelId, string strDayWorked, string strInPunch, string strOutPunch, string strReason,
        int intCompOffId, string strMode)
    {
        object dutyDate = ManualEntryData.ToDate(strDutyDate);
        int others = Convert.ToInt32(DataAccess.Scalar(
            "SELECT COUNT(*) FROM CompOff WHERE Employee_Id = @p0 AND DutyDate = @p1 AND Compensation_Id <> @p2 AND Comp_Status <> 'Rejected'",
            intEmployeeId, dutyDate, intCompOffId));
        string result = "0";
        if (others == 0)
        {
            object[] values = { intProcessRecId, intEmployeeId, ManualEntryData.ToDate(strApplyDate), dutyDate, strTotalWorkedHrs, intExtraMins,
                strOverTimeStatus, strDayWorked, ManualEntryData.ToTime(strInPunch), ManualEntryData.ToTime(strOutPunch), strReason, intCompOffId };
            if (intCompOffId > 0)
                DataAccess.Execute(
                    "UPDATE CompOff SET Process_RecID = @p0, Employee_Id = @p1, ApplicationDate = @p2, DutyDate = @p3, WorkedHours = @p4, ExtraMins = @p5, " +
                    "OverTimeStatus = @p6, DayWorked = @p7, CompOffDays = IF(@p7 = 'Half Day', 0.5, 1), InTime = TIMESTAMP(@p3, COALESCE(@p8, TIME(InTime))), " +
                    "OutTime = TIMESTAMP(@p3, COALESCE(@p9, TIME(OutTime))), Reason = @p10 WHERE Compensation_Id = @p11", values);
            else
                DataAccess.Execute(
                    "INSERT INTO CompOff (Process_RecID, Employee_Id, ApplicationDate, DutyDate, WorkedHours, ExtraMins, OverTimeStatus, DayWorked, CompOffDays, " +
                    "InTime, OutTime, Reason, Comp_Status) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, IF(@p7 = 'Half Day', 0.5, 1), TIMESTAMP(@p3, @p8), " +
                    "TIMESTAMP(@p3, @p9), @p10, 'Pending')", values);
            result = "1";
        }
        DataTable dt = new DataTable("Table");
        dt.Columns.Add("Result", typeof(string));
        dt.Rows.Add(result);
        DataSet ds = new DataSet();
        ds.Tables.Add(dt);
        return ds;
    }

    /// <summary>
    /// The work data of a comp-off request that the edit page's script puts into its hidden fields, as a script object:
    /// the employee's top org level, extra minutes, overtime status, day worked, in and out punches, and whether the worked
    /// hours reach the company's half-day comp-off minutes ("Reached" / "Not Reached").
    /// </summary>
    public static string CompOffWorkScript(string strCompOffId)
    {
        int id;
        if (!int.TryParse(strCompOffId, out id))
            return "{}";
        DataSet ds = DataAccess.Select(
            "SELECT t.Level_Id, c.ExtraMins, IFNULL(c.OverTimeStatus, '') AS OverTimeStatus, c.DayWorked, IFNULL(DATE_FORMAT(c.InTime, '%H:%i'), '') AS InTime, " +
            "IFNULL(DATE_FORMAT(c.OutTime, '%H:%i'), '') AS OutTime, CASE WHEN IFNULL(TIME_TO_SEC(c.WorkedHours), 0) / 60 < IFNULL(s.HalfDayMins, 0) " +
            "THEN 'Not Reached' ELSE 'Reached' END AS DayCompStatus FROM CompOff c JOIN Employee e ON e.Employee_Id = c.Employee_Id " +
            "JOIN OrgLevel t ON t.CompanyId = e.CompanyId AND t.ParentLevel_Id = 0 LEFT JOIN CompOffSettings s ON s.Level_Id = t.Level_Id " +
            "WHERE c.Compensation_Id = @p0", id);
        if (ds.Tables[0].Rows.Count == 0)
            return "{}";
        DataRow dr = ds.Tables[0].Rows[0];
        return "{topLevelId:'" + Js(dr["Level_Id"]) + "',extraMins:'" + Js(dr["ExtraMins"]) + "',overTimeStatus:'" + Js(dr["OverTimeStatus"]) +
            "',dayWorked:'" + Js(dr["DayWorked"]) + "',inPunch:'" + Js(dr["InTime"]) + "',outPunch:'" + Js(dr["OutTime"]) +
            "',dayCompStatus:'" + Js(dr["DayCompStatus"]) + "'}";
    }

    static string Js(object value)
    {
        return HttpUtility.JavaScriptStringEncode(Convert.ToString(value, CultureInfo.InvariantCulture));
    }
}
