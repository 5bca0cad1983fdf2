using System;
using System.Data;

/// <summary>Employee data: the designation list of the report filters.</summary>
public partial class EmployeeEventData
{
    /// <summary>Every designation (TitleId, TitleName).</summary>
    public DataSet select_CommonDesignation()
    {
        return DataAccess.Select("SELECT DesignationId AS TitleId, DesignationName AS TitleName FROM Designation ORDER BY DesignationName");
    }
}
