using System;
using System.Data;

/// <summary>Members of the shift business class that the compressed work hours pages call.</summary>
public partial class ShiftEvenData
{
    /// <summary>
    /// The status an application entered by the signed-in employee for the applicant starts in: "Approved" when the
    /// signed-in employee is the applicant's sanctioning authority (or, with approval based on reporting only, the
    /// reporting-to), "Forwarded" when the reporting-to, else "Pending".
    /// </summary>
    public string GetApprovalStatus(int loggedInEmpAutoId, string applicantEmpAutoId, bool reportsBasedOn)
    {
        int applicant;
        if (!int.TryParse(applicantEmpAutoId, out applicant))
            return "Pending";
        DataSet ds = DataAccess.Select("SELECT ReportingTo, SanctioningAuthority FROM Employee WHERE Employee_Id = @p0", applicant);
        if (ds.Tables[0].Rows.Count == 0)
            return "Pending";
        DataRow row = ds.Tables[0].Rows[0];
        bool isReportingTo = row["ReportingTo"] != DBNull.Value && Convert.ToInt32(row["ReportingTo"]) == loggedInEmpAutoId;
        bool isSanctioning = row["SanctioningAuthority"] != DBNull.Value && Convert.ToInt32(row["SanctioningAuthority"]) == loggedInEmpAutoId;
        if (isSanctioning || (reportsBasedOn && isReportingTo))
            return "Approved";
        return isReportingTo ? "Forwarded" : "Pending";
    }
}
