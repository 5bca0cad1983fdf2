using System;
using System.Data;

/// <summary>Employee data: the employee category and type lists.</summary>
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
}
