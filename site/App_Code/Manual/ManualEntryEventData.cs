using System;
using System.Data;
using System.Globalization;

/// <summary>
/// Manual time entries (missed punches): the duplicate checks, the single and group insert, the approver's list and the
/// status change. An entry whose status is Approved has its punches in Punches; any other status has none.
/// </summary>
public partial class ManualEntryEventData
{
    const string DuplicateCondition =
        "m.Status <> 'Rejected' AND ((@p0 IS NOT NULL AND m.InDate = @p0 AND m.InTime = @p1) OR (@p2 IS NOT NULL AND m.OutDate = @p2 AND m.OutTime = @p3))";

    /// <summary>The number of entries (not rejected) of the employee with the same in date and time or the same out date and time.</summary>
    public int CheckManualEntry(string strEmployeeCode, string strInDate, string strInTime, string strOutDate, string strOutTime)
    {
        return Convert.ToInt32(DataAccess.Scalar(
            "SELECT COUNT(*) FROM ManualTimeEntry m JOIN Employee e ON e.Employee_Id = m.Employee_Id WHERE e.Employee_Code_Id = @p4 AND " + DuplicateCondition,
            ManualEntryData.ToDate(strInDate), ManualEntryData.ToTime(strInTime), ManualEntryData.ToDate(strOutDate), ManualEntryData.ToTime(strOutTime), strEmployeeCode));
    }

    /// <summary>The last payroll closure date ("yyyy/MM/dd"), or "" when payroll was never closed.</summary>
    public string SelectMaxPayrollClosureDate()
    {
        object date = DataAccess.Scalar("SELECT MAX(ClosureDate) FROM PayrollClosure");
        return date == null ? string.Empty : Convert.ToDateTime(date).ToString("yyyy/MM/dd", CultureInfo.InvariantCulture);
    }

    /// <summary>Stores the entry of one employee (by code) and, when it is Approved, its punches. The last two values are 0 from the page and not stored.</summary>
    public int InsertManualEntry(string strEmployeeCode, DateTime dtmEntryDate, string strInDate, string strInTime, string strInPunchType,
        string strOutDate, string strOutTime, string strOutPunchType, int intInReaderId, int intOutReaderId, string strReason, int intRouteId,
        string strStatus, string strCreatedOn, int intUserId, string strYearSettingsId, int intValue1, int intValue2)
    {
        object employeeId = DataAccess.Scalar("SELECT Employee_Id FROM Employee WHERE Employee_Code_Id = @p0", strEmployeeCode);
        if (employeeId == null)
            return 0;
        return Insert(Convert.ToInt32(employeeId), dtmEntryDate, strInDate, strInTime, strInPunchType, strOutDate, strOutTime, strOutPunchType,
            intInReaderId, intOutReaderId, strReason, intRouteId, strStatus, strCreatedOn, intUserId, strYearSettingsId);
    }

    /// <summary>Stores the same entry for every employee of the XML (columns EmpID and Status, as the page writes it).</summary>
    public int InsertManualEntry_Group(DateTime dtmEntryDate, string strInDate, string strInTime, string strInPunchType, string strOutDate,
        string strOutTime, string strOutPunchType, int intInReaderId, int intOutReaderId, string strReason, int intRouteId, string strCreatedOn,
        int intUserId, string strYearSettingsId, string strXml)
    {
        int count = 0;
        DataTable dt = ManualEntryData.ReadTable(strXml);
        if (!dt.Columns.Contains("EmpID"))
            return 0;
        foreach (DataRow dr in dt.Rows)
        {
            Insert(Convert.ToInt32(dr["EmpID"]), dtmEntryDate, strInDate, strInTime, strInPunchType, strOutDate, strOutTime, strOutPunchType,
                intInReaderId, intOutReaderId, strReason, intRouteId, dt.Columns.Contains("Status") ? Convert.ToString(dr["Status"]) : "Pending",
                strCreatedOn, intUserId, strYearSettingsId);
            count++;
        }
        return count;
    }

    int Insert(int employeeId, DateTime entryDate, string inDate, string inTime, string inPunchType, string outDate, string outTime,
        string outPunchType, int inReaderId, int outReaderId, string reason, int routeId, string status, string createdOn, int userId, string yearSettingsId)
    {
        // The page doubles quotes for SQL text; the values here go as parameters, so the reason is stored as typed.
        DataSet ds = DataAccess.Select(
            "INSERT INTO ManualTimeEntry (Employee_Id, ManualTimeEntry_Date, InDate, InTime, InPunchType, InReader_Id, OutDate, OutTime, OutPunchType, " +
            "OutReader_Id, Reason, Route_Id, Status, CreatedOn, CreatedBy, YearSettings_Id) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, " +
            "@p10, @p11, @p12, @p13, @p14, @p15); SELECT LAST_INSERT_ID() AS Id",
            employeeId, entryDate, ManualEntryData.ToDate(inDate), ManualEntryData.ToTime(inTime), Empty(inPunchType), inReaderId,
            ManualEntryData.ToDate(outDate), ManualEntryData.ToTime(outTime), Empty(outPunchType), outReaderId, (reason ?? "").Replace("''", "'"),
            routeId, status, DateTime.ParseExact(createdOn, "MM/dd/yyyy HH:mm:ss", CultureInfo.InvariantCulture), userId,
            string.IsNullOrEmpty(yearSettingsId) ? (object)DBNull.Value : Convert.ToInt32(yearSettingsId));
        int id = Convert.ToInt32(ds.Tables[0].Rows[0]["Id"]);
        SyncPunches(id);
        return id;
    }

    static object Empty(string text)
    {
        return string.IsNullOrEmpty(text) || text == "-Select-" ? (object)DBNull.Value : text;
    }

    /// <summary>The punches of an entry follow its status: an Approved entry has its in and out punches, any other none.</summary>
    static void SyncPunches(int manualTimeEntryId)
    {
        DataAccess.Execute(
            "DELETE FROM Punches WHERE ManualTimeEntry_Id = @p0; " +
            "INSERT INTO Punches (Employee_Id, PunchDateTime, Reader_Id, PunchType, Direction, ManualTimeEntry_Id) " +
            "SELECT Employee_Id, TIMESTAMP(InDate, InTime), InReader_Id, InPunchType, 'I', ManualTimeEntry_Id FROM ManualTimeEntry " +
            "WHERE ManualTimeEntry_Id = @p0 AND Status = 'Approved' AND InDate IS NOT NULL AND InTime IS NOT NULL " +
            "UNION ALL SELECT Employee_Id, TIMESTAMP(OutDate, OutTime), OutReader_Id, OutPunchType, 'O', ManualTimeEntry_Id FROM ManualTimeEntry " +
            "WHERE ManualTimeEntry_Id = @p0 AND Status = 'Approved' AND OutDate IS NOT NULL AND OutTime IS NOT NULL", manualTimeEntryId);
    }

    /// <summary>
    /// An entry read back with the employee's mail, name and org level (ParentID): by id when one is given, otherwise the
    /// employee's latest entry of that entry date with those in and out dates. Dates as "MM/dd/yyyy hh:mm:ss tt", times as "hh:mm tt".
    /// </summary>
    public DataSet SelectInsertedValueGetBack(string strEmployeeCode, DateTime dtmEntryDate, string strInDate, string strOutDate, string strManualTimeEntryId)
    {
        string sql =
            "SELECT m.ManualTimeEntry_Id, IFNULL(e.Email, '') AS EmailId, e.EmployeeName AS Employeename, e.Level_Id AS ParentID, " +
            "IFNULL(DATE_FORMAT(m.InDate, '%m/%d/%Y %r'), '') AS ManualTimeEntry_InDate, IFNULL(TIME_FORMAT(m.InTime, '%h:%i %p'), '') AS ManualTimeEntry_InTime, " +
            "IFNULL(m.InPunchType, '') AS ManualTimeEntry_InPunchType, IFNULL(DATE_FORMAT(m.OutDate, '%m/%d/%Y %r'), '') AS ManualTimeEntry_OutDate, " +
            "IFNULL(TIME_FORMAT(m.OutTime, '%h:%i %p'), '') AS ManualTimeEntry_OutTime, IFNULL(m.OutPunchType, '') AS ManualTimeEntry_OutPunchType, " +
            "IFNULL(m.Remarks, '') AS ManualTimeEntry_Remarks FROM ManualTimeEntry m JOIN Employee e ON e.Employee_Id = m.Employee_Id ";
        if (!string.IsNullOrEmpty(strManualTimeEntryId))
            return DataAccess.Select(sql + "WHERE m.ManualTimeEntry_Id = @p0", Convert.ToInt32(strManualTimeEntryId));
        return DataAccess.Select(sql + "WHERE e.Employee_Code_Id = @p0 AND DATE(m.ManualTimeEntry_Date) = @p1 AND m.InDate <=> @p2 AND m.OutDate <=> @p3 " +
            "ORDER BY m.ManualTimeEntry_Id DESC LIMIT 1",
            strEmployeeCode, dtmEntryDate.Date, ManualEntryData.ToDate(strInDate), ManualEntryData.ToDate(strOutDate));
    }

    /// <summary>The employees of the XML (EmpID) who hold an entry (not rejected) with the same in or out date and time.</summary>
    public DataSet CheckManualEntry_Group(string strInDate, string strInTime, string strOutDate, string strOutTime, string strXml)
    {
        return ManualEntryData.Exclusions(
            "SELECT DISTINCT CAST(m.Employee_Id AS SIGNED) AS EmployeeAutoId FROM ManualTimeEntry m WHERE FIND_IN_SET(m.Employee_Id, @p4) AND " + DuplicateCondition,
            ManualEntryData.ToDate(strInDate), ManualEntryData.ToTime(strInTime), ManualEntryData.ToDate(strOutDate), ManualEntryData.ToTime(strOutTime),
            ManualEntryData.IdList(ManualEntryData.Ids(strXml, "EmpID")));
    }

    /// <summary>The employees of the XML (EmpID) on a permission (not rejected) at the in or the out date and time.</summary>
    public DataSet CheckPermissionForManualEntry_Group(string strInDate, string strInTime, string strOutDate, string strOutTime, string strXml)
    {
        return ManualEntryData.Exclusions(
            "SELECT DISTINCT CAST(p.Employee_Id AS SIGNED) AS EmployeeAutoId FROM Permission p WHERE FIND_IN_SET(p.Employee_Id, @p4) " +
            "AND p.Permission_Status <> 'Rejected' AND (TIMESTAMP(@p0, @p1) BETWEEN p.Permission_FromTime AND p.Permission_ToTime " +
            "OR TIMESTAMP(@p2, @p3) BETWEEN p.Permission_FromTime AND p.Permission_ToTime)",
            ManualEntryData.ToDate(strInDate), ManualEntryData.ToTime(strInTime), ManualEntryData.ToDate(strOutDate), ManualEntryData.ToTime(strOutTime),
            ManualEntryData.IdList(ManualEntryData.Ids(strXml, "EmpID")));
    }

    /// <summary>The entries of every approver (administrators and special rights), as GetManualEntrySanctionDetails lists them.</summary>
    public DataTable GetManualEntrySanctionDetailsForSuperAdmin(int intEmpAutoId, string strLevelId, string strStatus, string strEmployeeCode,
        string strEmployeeName, int intEmployeeCategory, int intEmployeeType, string strFromDate, string strToDate, string strSwipeCard,
        string strUserGroupName, short shtParentLevelId)
    {
        return SanctionList(0, strLevelId, strStatus, strEmployeeCode, strEmployeeName, intEmployeeCategory, intEmployeeType,
            (DateTime)ManualEntryData.ToDate(strFromDate), (DateTime)ManualEntryData.ToDate(strToDate), strSwipeCard);
    }

    /// <summary>
    /// The entries awaiting this approver: Pending ones of the employees who report to the approver, Forwarded ones of those the
    /// approver sanctions, and the others of either. Filters: level ids (comma list, null: all), status ("All" or null: all), code
    /// and name (part), category and type (0: all), swipe card (part), the in (or else out) date within the dates.
    /// </summary>
    public DataTable GetManualEntrySanctionDetails(int intEmpAutoId, string strLevelId, string strStatus, string strEmployeeCode,
        string strEmployeeName, int intEmployeeCategory, int intEmployeeType, DateTime dtmFromDate, DateTime dtmToDate, string strSwipeCard,
        string strUserGroupName, short shtParentLevelId)
    {
        return SanctionList(intEmpAutoId, strLevelId, strStatus, strEmployeeCode, strEmployeeName, intEmployeeCategory, intEmployeeType,
            dtmFromDate, dtmToDate, strSwipeCard);
    }

    DataTable SanctionList(int approverId, string levelIds, string status, string code, string name, int category, int type,
        DateTime fromDate, DateTime toDate, string swipeCard)
    {
        string sql =
            "SELECT m.ManualTimeEntry_Id, o.LevelName AS name, e.Employee_Code_Id, e.EmployeeName AS Employee_FirstName, m.ManualTimeEntry_Date, " +
            "IFNULL(CONCAT(DATE_FORMAT(m.InDate, '%Y-%m-%d'), ' - ', TIME_FORMAT(m.InTime, '%h:%i %p')), '') AS InDateTime, " +
            "IFNULL(CONCAT(DATE_FORMAT(m.OutDate, '%Y-%m-%d'), ' - ', TIME_FORMAT(m.OutTime, '%h:%i %p')), '') AS OutDateTime, " +
            "m.Status AS ManualTimeEntry_Status, m.Reason AS ManualTimeEntry_Reason, CONCAT_WS(' / ', m.InPunchType, m.OutPunchType) AS PunchType, 0 AS SelectedRecords " +
            "FROM ManualTimeEntry m JOIN Employee e ON e.Employee_Id = m.Employee_Id JOIN OrgLevel o ON o.Level_Id = e.Level_Id " +
            "WHERE (@p0 IS NULL OR FIND_IN_SET(e.Level_Id, @p0)) AND (@p1 = 'All' OR m.Status = @p1) " +
            "AND e.Employee_Code_Id LIKE CONCAT('%', @p2, '%') AND e.EmployeeName LIKE CONCAT('%', @p3, '%') " +
            "AND (@p4 = 0 OR e.CategoryId = @p4) AND (@p5 = 0 OR e.TypeId = @p5) AND COALESCE(m.InDate, m.OutDate) BETWEEN @p6 AND @p7 " +
            "AND IFNULL(e.SwipeCardNo, '') LIKE CONCAT('%', @p8, '%') ";
        if (approverId != 0)
            sql += "AND ((m.Status = 'Pending' AND e.ReportingTo = @p9) OR (m.Status = 'Forwarded' AND e.SanctioningAuthority = @p9) " +
                "OR (m.Status NOT IN ('Pending', 'Forwarded') AND (e.ReportingTo = @p9 OR e.SanctioningAuthority = @p9))) ";
        DataSet ds = DataAccess.Select(sql + "ORDER BY m.ManualTimeEntry_Id",
            string.IsNullOrEmpty(levelIds) ? null : levelIds, string.IsNullOrEmpty(status) ? "All" : status, code ?? "", name ?? "",
            category, type, fromDate.Date, toDate.Date, swipeCard ?? "", approverId);
        DataTable dt = ds.Tables[0];
        dt.TableName = "Table";
        return dt;
    }

    /// <summary>
    /// Gives the entries of the XML (column ManualTimeEntry_Id) the status and remarks, as sanctioned by the employee; an entry
    /// of a day whose attendance is processed (ProcessedData) keeps its status. One row: UpdateCount, ProcessedDataCount.
    /// </summary>
    public DataSet UpdateManualTimeEntrySanction_Group(string strStatus, string strRemarks, int intEmpAutoId, string strXml)
    {
        int updated = 0, processed = 0;
        foreach (long id in ManualEntryData.Ids(strXml, "ManualTimeEntry_Id"))
        {
            int isProcessed = Convert.ToInt32(DataAccess.Scalar(
                "SELECT COUNT(*) FROM ManualTimeEntry m JOIN ProcessedData p ON p.Employee_Id = m.Employee_Id AND p.ProcessDate = COALESCE(m.InDate, m.OutDate) " +
                "WHERE m.ManualTimeEntry_Id = @p0 AND p.IsProcessed = 1", id));
            if (isProcessed > 0)
            {
                processed++;
                continue;
            }
            updated += DataAccess.Execute(
                "UPDATE ManualTimeEntry SET Status = @p0, Remarks = @p1, SanctionedBy = @p2, SanctionedOn = NOW() WHERE ManualTimeEntry_Id = @p3",
                strStatus, strRemarks, intEmpAutoId, id);
            SyncPunches((int)id);
        }
        DataTable dt = new DataTable("Table");
        dt.Columns.Add("UpdateCount", typeof(int));
        dt.Columns.Add("ProcessedDataCount", typeof(int));
        dt.Rows.Add(updated, processed);
        DataSet ds = new DataSet();
        ds.Tables.Add(dt);
        return ds;
    }
}
