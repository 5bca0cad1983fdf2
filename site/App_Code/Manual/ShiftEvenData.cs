using System;
using System.Data;

public partial class ShiftEvenData
{
    /// <summary>The approval settings of the company: one bool column per module (ManualEntry, ...); no row: not defined.</summary>
    public DataSet SelectApprovalSettings(int intCompanyId)
    {
        return DataAccess.Select("SELECT * FROM ApprovalSettings WHERE CompanyId = @p0", intCompanyId);
    }
}
