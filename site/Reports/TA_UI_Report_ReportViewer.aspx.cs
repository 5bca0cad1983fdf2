/*
 * Chooses the data by the ReportName query value: three names take a DataSet that a report page
 * left in the session, and the buffer summary calls GetReports with the query-string filters. It
 * then sets the company header from the parent level and the title with the period in the
 * session's date format, and binds a copy of the first table whose level columns carry captions.
 * An unknown name or an empty result shows the localised no-record text instead.
 */
using System;
using System.Data;
using System.Globalization;
using System.Reflection;
using System.Resources;

/// <summary>
/// The report viewer the report pages open: the data a page handed over in the session (monthly attendance, vertical,
/// detailed or horizontal) or, for the buffer summary, the same data call with the filters of the query string,
/// shown as a table under the company header and the report title.
/// </summary>
public partial class Reports_TA_UI_Report_ReportViewer : Base.BasePage
{
    protected override void Page_Load(object sender, EventArgs e)
    {
        base.Page_Load(sender, e);
        // Session_ActiveLanguage, set at sign-in, is the resource base name; the strings come from
        // the App_GlobalResources assembly.
        ResourceManager rm = new ResourceManager(Convert.ToString(Session["Session_ActiveLanguage"]), Assembly.Load("App_GlobalResources"));
        string from = Request.QueryString["dtFrom"];
        string to = Request.QueryString["dtTo"];
        // The query value wins over the session one; with neither, Convert.ToInt32 of a null
        // string gives 0, and then no header is read.
        int parentLevelId = Convert.ToInt32(Request.QueryString["ParentLevelId"] ?? Convert.ToString(Session["parentLevelId"]));

        DataSet ds = null;
        string title = "Report";
        switch (Convert.ToString(Request.QueryString["ReportName"]))
        {
            case "ElletixMonthlyAttendance":
                ds = Session["MonthlyAttendanceVertical"] as DataSet;
                title = "Monthly Attendance Report";
                break;
            case "ElletixMonthlyDetailedAttendance":
                ds = Session["MonthlyAttendanceDetailedReportData"] as DataSet;
                title = "Detailed Attendance Report";
                break;
            case "MonthlyAttendanceDetail":
                ds = Session["MonthlyAttendanceHorizontal"] as DataSet;
                title = "Monthly Attendance Report (Horizontal)";
                break;
            case "Buffersummary":
                // Numeric filters missing from the query string reach SelectBufferSummary as 0, by
                // the same Convert.ToInt32 rule.
                ds = new GetReports().SelectBufferSummary(from, to, Request.QueryString["empid"], Request.QueryString["EmpName"],
                    Request.QueryString["Level"], Request.QueryString["UserGroupName"], Request.QueryString["GradeLevel"],
                    Request.QueryString["SwipeCard"], parentLevelId, Convert.ToInt32(Request.QueryString["Designation"]),
                    Request.QueryString["Gender"], Convert.ToInt32(Request.QueryString["EmpCategory"]),
                    Convert.ToInt32(Request.QueryString["EmpType"]), Convert.ToInt32(Session["EmpAutoID"]));
                title = "Buffer Utilization Summary Report";
                break;
        }

        if (parentLevelId != 0)
        {
            DataTable header = new GetReports().getHeader(parentLevelId);
            if (header.Rows.Count > 0)
                lblHeader.Text = Convert.ToString(header.Rows[0][0]);
        }
        lblTitle.Text = title + " " + ShowDate(from) + " To " + ShowDate(to);

        if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
        {
            lblNoData.Visible = true;
            lblNoData.Text = rm.GetString("Alert_Thereisnorecord", CultureInfo.CurrentCulture);
            return;
        }
        DataTable table = WithLevelCaptions(ds.Tables[0]);
        // With isStraightReport "2" the table must hold RemainingBufferHour, as Remove throws for
        // a column it does not hold.
        if (Request.QueryString["isStraightReport"] == "2")
            table.Columns.Remove("RemainingBufferHour");
        gvReport.DataSource = table;
        gvReport.DataBind();
    }

    /// <summary>A date of the query string ("yyyy/MM/dd") in the user's date format.</summary>
    string ShowDate(string date)
    {
        DateTime d;
        // A "yyyy/MM/dd" value parses under the invariant culture; with the "dd/MM/yyyy" set at
        // sign-in, month 03 and day 05 show as 05/03 followed by the year. Text that does not
        // parse is shown as it came.
        if (DateTime.TryParse(Convert.ToString(date), CultureInfo.InvariantCulture, DateTimeStyles.None, out d))
            return d.ToString(Convert.ToString(Session["MDateFormat"]), CultureInfo.InvariantCulture);
        return Convert.ToString(date);
    }

    /// <summary>A copy of the report table in which the LevelNName columns (the level captions) name the LevelNDetails columns.</summary>
    static DataTable WithLevelCaptions(DataTable source)
    {
        // Works on a copy, so the DataSet kept in the session keeps its columns for later views.
        DataTable table = source.Copy();
        for (int n = 2; n <= 4; n++)
        {
            string nameColumn = "Level" + n + "Name", detailsColumn = "Level" + n + "Details";
            if (!table.Columns.Contains(nameColumn) || !table.Columns.Contains(detailsColumn))
                continue;
            // The caption is read from the first row, which exists because Page_Load returns on an
            // empty table. With Level3Name "Division", Level3Name is dropped and Level3Details
            // becomes "Division". An empty value falls back to Unit, Department or Sections for
            // levels 2, 3 and 4. If a column of that caption already exists, LevelNDetails keeps
            // its name.
            string caption = Convert.ToString(table.Rows[0][nameColumn]);
            if (caption == "")
                caption = n == 4 ? "Sections" : n == 3 ? "Department" : "Unit";
            table.Columns.Remove(nameColumn);
            if (!table.Columns.Contains(caption))
                table.Columns[detailsColumn].ColumnName = caption;
        }
        return table;
    }
}
