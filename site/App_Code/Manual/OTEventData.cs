using System;
using System.Data;
using System.Globalization;
using System.Web;

/// <summary>Compensation-off (comp-off) requests for extra hours worked, and the comp-off settings of a company (its top org level).</summary>
public partial class OTEventData
{
    /// <summary>1 when the company (top org level) allows comp-off requests, else 0.</summary>
    public int GetShiftSettingsByComIdForCompOff(int intTopLevelId)
    {
        return Convert.ToInt32(DataAccess.Scalar("SELECT COUNT(*) FROM CompOffSettings WHERE Level_Id = @p0 AND AllowCompOff = 1", intTopLevelId)) > 0 ? 1 : 0;
    }

    /// <summary>
    /// Saves a comp-off request: the request of the id when one is given, else a new Pending one. One row, one value: "1" saved,
    /// "0" when the employee already has another request (not rejected) for that duty date. Dates "yyyy/MM/dd", punches "HH:mm".
    /// </summary>
    public DataSet InsertCompoff(int intProcessRecId, int intEmployeeId, string strApplyDate, string strDutyDate, string strTotalWorkedHrs,
        int intExtraMins, string strOverTimeStatus, int intTopLevelId, string strDayWorked, string strInPunch, string strOutPunch, string strReason,
        int intCompOffId, string strMode)
    {
        object dutyDate = ManualEntryData.ToDate(strDutyDate);
        int others = Convert.ToInt32(DataAccess.Scalar(
            "SELECT COUNT(*) FROM CompensationOff WHERE Employee_Id = @p0 AND FromDate = @p1 AND Compensation_Id <> @p2 AND Comp_Status <> 'Rejected'",
            intEmployeeId, dutyDate, intCompOffId));
        string result = "0";
        if (others == 0)
        {
            object[] values = { intProcessRecId, intEmployeeId, ManualEntryData.ToDate(strApplyDate), dutyDate, strTotalWorkedHrs, intExtraMins,
                strOverTimeStatus, intTopLevelId, strDayWorked, ManualEntryData.ToTime(strInPunch), ManualEntryData.ToTime(strOutPunch), strReason, intCompOffId };
            if (intCompOffId > 0)
                DataAccess.Execute(
                    "UPDATE CompensationOff SET Process_RecID = @p0, Employee_Id = @p1, ApplicationDate = @p2, FromDate = @p3, WorkedHours = @p4, ExtraMins = @p5, " +
                    "OverTimeStatus = @p6, Level_Id = @p7, DayWorked = @p8, InTime = COALESCE(@p9, InTime), OutTime = COALESCE(@p10, OutTime), Reason = @p11 " +
                    "WHERE Compensation_Id = @p12", values);
            else
                DataAccess.Execute(
                    "INSERT INTO CompensationOff (Process_RecID, Employee_Id, ApplicationDate, FromDate, WorkedHours, ExtraMins, OverTimeStatus, Level_Id, " +
                    "DayWorked, InTime, OutTime, Reason, Comp_Status) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, @p10, @p11, 'Pending')", values);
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
    /// the top org level, extra minutes, overtime status, day worked, in and out punches, and whether the extra minutes reach
    /// the company's half-day comp-off minutes ("Reached" / "Not Reached").
    /// </summary>
    public static string CompOffWorkScript(string strCompOffId)
    {
        int id;
        if (!int.TryParse(strCompOffId, out id))
            return "{}";
        DataSet ds = DataAccess.Select(
            "SELECT c.Level_Id, c.ExtraMins, c.OverTimeStatus, c.DayWorked, TIME_FORMAT(c.InTime, '%H:%i') AS InTime, TIME_FORMAT(c.OutTime, '%H:%i') AS OutTime, " +
            "CASE WHEN c.ExtraMins < IFNULL(s.HalfDayMins, 0) THEN 'Not Reached' ELSE 'Reached' END AS DayCompStatus " +
            "FROM CompensationOff c LEFT JOIN CompOffSettings s ON s.Level_Id = c.Level_Id WHERE c.Compensation_Id = @p0", id);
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
