using System;
using System.Data;

/// <summary>Employee data: the category, type and designation lists of the report filters.</summary>
public partial class EmployeeEventData
{
    /// <summary>Employee categories (CategoryId, CategoryName) whose name contains the text ("" for all).</summary>
    public DataSet SelectCategoryDetailsEmployee(string categoryName)
    {
        return DataAccess.Select("SELECT CategoryId, CategoryName FROM EmployeeCategory WHERE CategoryName LIKE CONCAT('%', @p0, '%') ORDER BY CategoryName",
            categoryName ?? "");
    }

    /// <summary>Employee types (TypeId, TypeName) whose name contains the text ("" for all).</summary>
    public DataSet SelectTypeDetailsEmployee(string typeName)
    {
        return DataAccess.Select("SELECT TypeId, TypeName FROM EmployeeType WHERE TypeName LIKE CONCAT('%', @p0, '%') ORDER BY TypeName",
            typeName ?? "");
    }

    /// <summary>Every designation (TitleId, TitleName).</summary>
    public DataSet select_CommonDesignation()
    {
        return DataAccess.Select("SELECT DesignationId AS TitleId, DesignationName AS TitleName FROM Designation ORDER BY DesignationName");
    }
}
