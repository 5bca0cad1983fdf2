using System;
using System.Data;

/// <summary>Members of the leave settings business class that the permission sanction page calls.</summary>
public partial class LeaveSettingsEventData_Angler
{
    /// <summary>The department's approval mail lists: always one row (ToMailIds, CCMailIds; empty when none are set).</summary>
    public DataSet GetDepartmentMailIds(int levelId)
    {
        return DataAccess.Select(
            "SELECT COALESCE(MAX(ToMailIds), '') AS ToMailIds, COALESCE(MAX(CCMailIds), '') AS CCMailIds FROM DepartmentMailIds WHERE LevelId = @p0",
            levelId);
    }

    /// <summary>The leave settings of a company (ApprovalCC among them).</summary>
    public DataSet GetLeaveSettingsByComId(int companyId)
    {
        return DataAccess.Select("SELECT CompanyId, DaysForSuccessive, ApprovalCC FROM LeaveSettings WHERE CompanyId = @p0", companyId);
    }
}
