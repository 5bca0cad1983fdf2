using System;
using System.Data;

/// <summary>Members of the employee business class that the compressed work hours pages call.</summary>
public partial class EmployeeEventData
{
    /// <summary>The employee categories (CategoryId, CategoryName); a name, when given, keeps only that category.</summary>
    public DataSet SelectCategoryDetailsEmployee(string categoryName)
    {
        return DataAccess.Select(
            "SELECT CategoryId, CategoryName FROM EmployeeCategory WHERE @p0 = '' OR CategoryName = @p0 ORDER BY CategoryName", categoryName ?? "");
    }

    /// <summary>The employee types (TypeId, TypeName); a name, when given, keeps only that type.</summary>
    public DataSet SelectTypeDetailsEmployee(string typeName)
    {
        return DataAccess.Select(
            "SELECT TypeId, TypeName FROM EmployeeType WHERE @p0 = '' OR TypeName = @p0 ORDER BY TypeName", typeName ?? "");
    }
}
