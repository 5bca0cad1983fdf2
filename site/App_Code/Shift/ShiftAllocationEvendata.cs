using System;
using System.Data;

/// <summary>
/// Shift allocation: the temporary list of employees a signed-in user has selected (table TempEmpShiftDetails,
/// keyed by the login employee's auto id).
/// </summary>
public partial class ShiftAllocationEvendata
{
    /// <summary>One employee by auto id: columns Employee_Code_Id and "Employee Name".</summary>
    public DataSet GetEmployee(int empAutoId)
    {
        return DataAccess.Select("SELECT Employee_Id, Employee_Code_Id, EmployeeName AS `Employee Name` FROM Employee WHERE Employee_Id = @p0", empAutoId);
    }

    /// <summary>
    /// One active employee by code, if the user may pick him: a self-service (individual) group only itself.
    /// Columns Employee_ID, Employee_Code_Id, EmployeeName, parentLevelID (the employee's org level).
    /// </summary>
    public DataSet GetEmployeeUsingCode(string empCode, string userGroupName, int loginEmpAutoId)
    {
        return DataAccess.Select(
            "SELECT e.Employee_Id AS Employee_ID, e.Employee_Code_Id, e.EmployeeName, e.Level_Id AS parentLevelID FROM Employee e " +
            "WHERE e.Employee_Code_Id = @p0 AND e.IsActive = 1 AND (e.Employee_Id = @p2 OR NOT EXISTS " +
            "(SELECT 1 FROM UserGroup g WHERE g.UserGroupName = @p1 AND g.IsIndividual = 1))",
            empCode, userGroupName, loginEmpAutoId);
    }

    /// <summary>Adds the employee to the login user's list (once).</summary>
    public int InsertEmpDetails(int empId, string empCode, string empName, int loginEmpAutoId)
    {
        return DataAccess.Execute("INSERT IGNORE INTO TempEmpShiftDetails (EmpID, EmployeeId, EmployeeName, LoginEmployeeId) VALUES (@p0, @p1, @p2, @p3)",
            empId, empCode, empName, loginEmpAutoId);
    }

    /// <summary>Removes one employee from the login user's list.</summary>
    public int DeleteEmpDetails(int empId, int loginEmpAutoId)
    {
        return DataAccess.Execute("DELETE FROM TempEmpShiftDetails WHERE EmpID = @p0 AND LoginEmployeeId = @p1", empId, loginEmpAutoId);
    }

    /// <summary>Empties the login user's list.</summary>
    public int DeleteEmpShiftDetails(int loginEmpAutoId)
    {
        return DataAccess.Execute("DELETE FROM TempEmpShiftDetails WHERE LoginEmployeeId = @p0", loginEmpAutoId);
    }

    /// <summary>The login user's list: columns EmpID, EmployeeId (code), EmployeeName, LoginEmployeeId.</summary>
    public DataSet SelectEmployeeDetails(int loginEmpAutoId)
    {
        return DataAccess.Select("SELECT EmpID, EmployeeId, EmployeeName, LoginEmployeeId FROM TempEmpShiftDetails WHERE LoginEmployeeId = @p0 ORDER BY EmployeeId",
            loginEmpAutoId);
    }
}
