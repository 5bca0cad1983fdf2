using System;
using System.Data;

public partial class LeaveApplicationEventData
{
    /// <summary>The mail template (ScriptText) of the task; no row when there is none.</summary>
    public DataTable GetEmailScripts(string strTaskName)
    {
        return DataAccess.Select("SELECT Task, ScriptText FROM EmailScripts WHERE Task = @p0", strTaskName).Tables[0];
    }

    /// <summary>
    /// A comp-off request (CompOff) with its employee: Employee_Id is the employee code shown, E_Employee_ID the employee's id;
    /// ApplicationDate and FromDate (the duty date) as "dd/MM/yyyy" (the session date format of the site), punches as "HH:mm".
    /// </summary>
    public DataSet SelectCompensationDatabyid(int intCompensationId)
    {
        return DataAccess.Select(CompensationSelect + "WHERE c.Compensation_Id = @p0", intCompensationId);
    }

    /// <summary>
    /// The comp-off requests, newest duty date first, with the columns of SelectCompensationDatabyid: those of the employees of the
    /// org levels (comma list) and, when an employee id other than 0 is given, only that employee's.
    /// </summary>
    public DataSet SelectCompensationDetails(string strLevelId, int intEmpAutoId)
    {
        return DataAccess.Select(CompensationSelect + "WHERE FIND_IN_SET(e.Level_Id, @p0) AND (@p1 = 0 OR c.Employee_Id = @p1) " +
            "ORDER BY c.DutyDate DESC, c.Compensation_Id DESC", strLevelId, intEmpAutoId);
    }

    const string CompensationSelect =
        "SELECT c.Compensation_Id, e.Employee_Code_Id AS Employee_Id, e.EmployeeName AS Employee_FirstName, c.Employee_Id AS E_Employee_ID, " +
        "DATE_FORMAT(c.ApplicationDate, '%d/%m/%Y') AS ApplicationDate, DATE_FORMAT(c.DutyDate, '%d/%m/%Y') AS FromDate, c.DayWorked, " +
        "IFNULL(DATE_FORMAT(c.InTime, '%H:%i'), '') AS InTime, IFNULL(DATE_FORMAT(c.OutTime, '%H:%i'), '') AS OutTime, c.WorkedHours, c.Comp_Status, " +
        "c.Reason, IFNULL(c.Process_RecID, 0) AS Process_RecID FROM CompOff c JOIN Employee e ON e.Employee_Id = c.Employee_Id ";
}
