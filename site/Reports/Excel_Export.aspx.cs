/*
 * Streams a DataSet held in Session["Export_ExcelData"] to the browser as an HTML table that Excel
 * opens as a worksheet download. Page_Load reads the report name, date range, table option and
 * report type from the query string into fields. It then calls ExportToExcelDetails for
 * MonthlyDetailedAttendance and ExportToExcel for any other name, clearing the session entry
 * afterwards. Both export methods first reshape the data with RemoveUnwantedFields, then write a
 * style block, an optional organisation title row, a report title row, a caption row and one
 * numbered row per record. GetColspanValue sizes the title rows, GenerateExcelHeaders turns column
 * names into captions, and the response is ended after the last row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;

public partial class Reports_Excel_Export : Base.BasePage
{
    /// <summary>
    /// Data access object used only for its getHeader call, which supplies the optional
    /// organisation title written above the report title.
    /// </summary>
    GetReports rptEmp = new GetReports();

    /// <summary>
    /// Report name exactly as passed in the query string. The per-column skip switch in both export
    /// methods tests this field and not the rptName parameter, so it sees the name before renames
    /// such as EarlyExit to Early Exit.
    /// </summary>
    string ReportName = string.Empty;
    /// <summary>
    /// The from and to dates stay unparsed strings from the query string; they are used only inside
    /// the report title row, where they are HTML-encoded.
    /// </summary>
    string frmDate = string.Empty;
    string toDate = string.Empty;
    string Level1FieldName = string.Empty;
    string Level2FieldName = string.Empty;
    string Level3FieldName = string.Empty;
    string Level4FieldName = string.Empty;
    /// <summary>
    /// Chooses the source table: 0, which is also the value when the query string omits it, means
    /// Tables[0], and any other value means Tables[1]. For Canteen it also picks between the detail
    /// title, file name and colspan (0) and the summary ones (1).
    /// </summary>
    int rptoption;
    /// <summary>
    /// Only the value 1 is tested. For the Monthly Attendance reports it lifts the column caps in
    /// both the caption loop and the data loop, so every column is written.
    /// </summary>
    int reportType;
    /// <summary>
    /// These labels supply captions for the overtime, special overtime and allowance columns. The
    /// OverTimeSanction branch writes the HRSOT, OFFOT and HOLOT texts as they are, while
    /// GenerateExcelHeaders uses the rest and falls back to the raw column name when a label's Text
    /// is empty.
    /// </summary>
    protected Label HRSOT;
    protected Label OFFOT;
    protected Label HOLOT;
    protected Label ACTHRSOT;
    protected Label ACTOFFOT;
    protected Label ACTHOLOT;
    protected Label SPEC_NormOT1;
    protected Label Modified_Spec_NormOTHrs1;
    protected Label SPEC_NormOT2;
    protected Label Modified_Spec_NormOTHrs2;
    protected Label SPEC_OffOT1;
    protected Label Modified_Spec_OffOTHrs1;
    protected Label SPEC_OffOT2;
    protected Label Modified_Spec_OffOTHrs2;
    protected Label SPEC_HOLOT1;
    protected Label Modified_Spec_HolOTHrs1;
    protected Label SPEC_HOLOT2;
    protected Label Modified_Spec_HolOTHrs2;
    protected Label lblshift;
    protected Label lblshiftModified;
    protected Label lblfood;
    protected Label lblfoodModified;
    protected Label lblmeal;
    protected Label lblmealModified;
    protected Label lblSH;
    protected Label lblSHmodified;
    protected Label lblmonthlyCount;
    protected System.Web.UI.HtmlControls.HtmlForm form1;

    /// <summary>
    /// The export runs only when a DataSet waits in Session["Export_ExcelData"]; with none, the
    /// handler does nothing and the page renders as usual. The query string is read before the try
    /// block, so a non-numeric rptoption or reportType throws FormatException from Convert.ToInt32
    /// outside the handlers below. Missing keys leave the field defaults, which are empty strings
    /// and 0.
    /// </summary>
    protected override void Page_Load(object sender, EventArgs e)
    {
        if (Request.QueryString["ReportName"] != null)
            ReportName = Convert.ToString(Request.QueryString["ReportName"]);
        if (Request.QueryString["FrmDate"] != null)
            frmDate = Convert.ToString(Request.QueryString["FrmDate"]);
        if (Request.QueryString["toDate"] != null)
            toDate = Convert.ToString(Request.QueryString["toDate"]);

        if (Request.QueryString["rptoption"] != null)
             rptoption = Convert.ToInt32(Request.QueryString["rptoption"]);

        if (Request.QueryString["reportType"] != null)
            reportType = Convert.ToInt32(Request.QueryString["reportType"]);
       

        if (Session["Export_ExcelData"] != null)
        {
            try
            {
                // This is an exact, case-sensitive match. Only this name goes to
                // ExportToExcelDetails, whose data cells get fixed widths; every other name goes
                // to ExportToExcel, including names that no per-report rule recognises.
                if (ReportName == "MonthlyDetailedAttendance")
                {
                    // The cast requires the session value to be a DataSet; any other type throws
                    // InvalidCastException, which the general catch passes to Message.
                    // RemoveUnwantedFields changes this same DataSet object in place before it is
                    // written.
                    ExportToExcelDetails((DataSet)Session["Export_ExcelData"], ReportName, frmDate, toDate);
                    // The entry is cleared here and also in the ThreadAbortException handler.
                    // Whichever way the export leaves, a repeated request without a freshly stored
                    // DataSet exports nothing.
                    Session["Export_ExcelData"] = null;
                }
                else
                {
                    ExportToExcel((DataSet)Session["Export_ExcelData"], ReportName, frmDate, toDate);
                    Session["Export_ExcelData"] = null;
                }
            }
            catch (System.Threading.ThreadAbortException) { Session["Export_ExcelData"] = null; throw; } // Response.End: the download ends with the table, not with the page
            catch (Exception ex)
            {
                // Other failures reach this handler, such as a missing table, a missing flag
                // column or a bad cast. The full exception text, stack trace included, goes to
                // Message. Errors in the caption or data loops arise after ClearContent and
                // earlier writes, so part of the table can already be in the response. The session
                // entry is left in place on this path.
                Message(ex.ToString());
            }

        }
    }

    /// <summary>
    /// Writes the whole workbook straight to Response: the style and worksheet header, the title
    /// rows, the caption row and the data rows, then ends the response. Besides its parameters it
    /// reads the page fields rptoption, reportType and ReportName and the session keys
    /// parentLevelId and packageID. Through GenerateExcelHeaders it also reads Level2FieldName to
    /// Level4FieldName, so it depends on the request that fills them.
    /// </summary>
    public void ExportToExcel(DataSet dsData, string rptName, string frmDate, string toDate)
    {
        // This must run before the table is chosen below. For MonthlyDetailedAttendance and All
        // Swipes it removes Tables[0] and appends a rebuilt table, which ends up at index 0 only
        // when it was the only table in the set.
        dsData = RemoveUnwantedFields(rptName, dsData);
        string strData = "";
        // The x namespace declared on the root element is the one the x:Name, x:str and x:num
        // markup further down refers to.
        strData = "<HTML xmlns:x='urn:schemas-microsoft-com:office:excel'>";//---Header Style
        strData += "<HEAD><meta charset='utf-8'><style type=\"text/css\">  <!--table";
        // The @page rule sets landscape orientation and a header for printing the sheet.
        strData += "  @page {mso-header-data:'&CMultiplication Table\\000ADate\\: &D\\000APage &P';mso-page-orientation:landscape;}";
        strData += "br{mso-data-placement:same-cell;}";
        // The cells refer to these class names: xl65 for the organisation title, xl67 for the
        // report title, xl69 for the Sl.No. caption, xl68 for the column captions and xl70 for the
        // data cells.
        strData += ".style0{color:#000000;font-size:11.0pt;font-weight:400;font-style:normal;text-decoration:none;font-family:Calibri;mso-font-charset:134;border:none;mso-protection:locked visible;mso-style-name:'Normal';mso-style-id:0;}";
        strData += "td{mso-style-parent:style0;padding-top:1px;padding-right:1px;padding-left:1px;mso-ignore:padding;color:#000000;font-size:11.0pt;font-weight:400;font-style:normal;text-decoration:none;font-family:Calibri;mso-font-charset:134;border:none;mso-protection:locked visible;}";
        strData += ".xl65{mso-style-parent:style0;text-align:center;white-space:normal;font-size:14.0pt;font-weight:700;mso-generic-font-family:auto;mso-font-charset:134;border:.5pt solid windowtext;}";
        strData += ".xl66{ mso - style - parent:style0; text - align:center; white - space:normal; font - size:16.0pt; mso - font - charset:134; border: .5pt solid windowtext;}";
        strData += ".xl67{mso-style-parent:style0;text-align:center;white-space:normal;font-size:12.0pt;font-weight:700;mso-generic-font-family:auto;mso-font-charset:134;	border:.5pt solid windowtext;}";
        strData += ".xl68{ mso - style - parent:style0; text - align:center; white - space:normal; mso - pattern:auto none; background:#00B0F0;color:#F2F2F2;font-size:12.0pt;font-weight:700;mso-font-charset:134;border:.5pt solid windowtext;}";
        strData += ".xl69{mso-style-parent:style0; text - align:center;white-space:normal;mso-pattern:autonone;background:#00B0F0;color:#F2F2F2;font-size:12.0pt;font-weight:700;mso-font-charset:134;border:.5ptsolidwindowtext;}";
        strData += ".xl70{mso-style-parent:style0;white-space:normal;mso-font-charset:134;border:.5pt solid windowtext;}";
        strData += ".xl71{mso-style-parent:style0;mso-number-format:'dd\\-mm\\-yyyy';white-space:normal;mso-font-charset:134;border:.5pt solid windowtext;}";
        strData += "td{ mso - style - parent:style0; padding - top:1px; padding - right:1px; padding - left:1px; mso - ignore:padding; color:#000000;font-size:11.0pt;font-weight:400;font-style:normal;text-decoration:none;font-family:Calibri;mso-font-charset:134;border:none;mso-protection:locked visible;}";
        strData += "--></style>";
        // Excel reads this Office conditional comment, and other HTML readers treat it as a
        // comment. Inside it the worksheet gets its tab name, rptName plus " Report",
        // HTML-encoded.
        strData += "<!--[if gte mso 9]><xml><x:ExcelWorkbook><x:ExcelWorksheets><x:ExcelWorksheet>";//---Print Options
        strData = strData + "<x:Name>" + HttpUtility.HtmlEncode(rptName) + " Report</x:Name><x:WorksheetOptions><x:Print><x:ValidPrinterInfo/>";
        strData += "</x:Print></x:WorksheetOptions></x:ExcelWorksheet></x:ExcelWorksheets></x:ExcelWorkbook>";
        // The table is opened here and the body is closed at the end of the method. The colgroup
        // sets widths for nine columns only, so any columns beyond the ninth get no colgroup
        // width.
        strData += "</xml><![endif]--></HEAD><body><table width='868' style='width:651.00pt;border-collapse:collapse;table-layout:fixed;' border='0' cellspacing='0' cellpadding='0'><colgroup><col width='45' style='mso-width-source:userset;mso-width-alt:1645;'><col width='90' style='mso-width-source:userset;mso-width-alt:3291;'><col width='200' style='mso-width-source:userset;mso-width-alt:7314;'><col width='171' style='mso-width-source:userset;mso-width-alt:6253;'><col width='55' style='mso-width-source:userset;mso-width-alt:2011;'><col width='78' style='mso-width-source:userset;mso-width-alt:2852;'><col width='32' style='mso-width-source:userset;mso-width-alt:1170;'><col width='88' style='mso-width-source:userset;mso-width-alt:3218;'><col width='109' style='mso-width-source:userset;mso-width-alt:3986;'></colgroup>";
     
        DataTable dtData;
        // For OverTimeSanction this holds the flag table. Its first row carries integer switches
        // such as isShownSpecialOT, NormalSPOT2, OffSPOT1 and SHAllow, which decide which column
        // pairs appear. For every other report it stays an empty table with no rows.
        DataTable dtOT = new DataTable();

        // This needs at least two tables. With only one, dtOT keeps no rows, and OverTimeSanction
        // then writes no captions except HRSOT, OFFOT and HOLOT and no data cells after the serial
        // number.
        if ((rptName == "OverTimeSanction") && (dsData.Tables.Count > 1) && (dsData.Tables[1] != null))
            dtOT = dsData.Tables[1];

        // With a non-zero option, OverTimeSanction reads dtData and dtOT from the same table. A
        // DataSet holding only one table makes Tables[1] throw IndexOutOfRangeException before
        // anything is written, and Page_Load hands that exception to Message.
        switch (rptoption)
        {
            case 0:
                dtData = dsData.Tables[0];
                break;
            default:
                dtData = dsData.Tables[1];
                break;
        }

        String filename = string.Empty;
        // GetColspanValue returns 9 for any name it does not list. Further down a 9 is replaced by
        // the table's column count plus one, so it works as "span the whole table" rather than as
        // a real width.
        int ColSpanValue = GetColspanValue(rptName);

        // Canteen takes its file name and colspan from rptoption instead: 8 cells for the detail
        // option and 6 for the summary option. Any other option leaves filename empty, so the
        // download is named just .xls, and keeps the 9, which then becomes the column count plus
        // one.
        if (rptName == "Canteen")
        {
            switch (rptoption)
            {
                case 0:
                    // {0:d} formats the current culture's short date. Slashes become dashes and
                    // all spaces are removed, so the text becomes
                    // Canteen-OccasionwiseDetailReport- followed by the date. A culture whose
                    // short date uses dots or dashes passes through unchanged.
                    filename = string.Format("Canteen - Occasion wise Detail Report-{0:d}", DateTime.Now).Replace("/", "-").Replace(" ", "");
                    ColSpanValue = 8;
                    break;

                case 1:
                    filename = string.Format("Canteen - Occasion wise Summary Report-{0:d}", DateTime.Now).Replace("/", "-").Replace(" ", "");
                    ColSpanValue = 6;
                    break;
                default:
                    break;
            }


            
        }
        else
        { 
          // The report name and the date are joined with no separator, then spaces are dropped.
          // For example, Absent gives AbsentReport- plus the dashed date, and Less Hours Worked -
          // Summary gives LessHoursWorked-SummaryReport- plus the date.
          filename = string.Format(rptName + "Report-{0:d}", DateTime.Now).Replace("/","-").Replace(" ","");
        }
       
        if (filename == "MonthlyDetailedAttendance")
        {
            filename = "";
            filename = string.Format("MonthlyDetailedAttendanceReport-{0:d}", DateTime.Now).Replace("/", "-").Replace(" ", "");
        }

        // The value is not quoted, which is one reason names without spaces matter here. The .xls
        // extension and the Excel content type below make the browser hand the HTML to Excel as a
        // download.
        string disposition = "attachment; filename=" + filename + ".xls";
        // ClearContent drops anything already buffered for this response, so the file starts with
        // the style block written next. The header and content type must be set before any output
        // is flushed.
        Response.ClearContent();
        Response.AddHeader("content-disposition", disposition);
        Response.ContentType = "application/vnd.ms-excel";
        Response.Write(strData);
        DataTable dt = new DataTable();

        // For example, a 12-column table with the default 9 gets colspan 13, covering the Sl.No.
        // cell plus every data column. Explicit values such as 11 or 17 are kept whatever the
        // actual width of the table.
        if (ColSpanValue == 9)
            ColSpanValue = dtData.Columns.Count + 1;

        // OverTimeSanction gets neither the organisation title nor the report title row; its sheet
        // begins directly with the caption row.
        if (rptName != "OverTimeSanction")
        {
            // Convert.ToInt32 turns a missing session value into 0, so without parentLevelId the
            // organisation title is skipped. A non-numeric value throws instead.
            if (Convert.ToInt32(Session["parentLevelId"]) != 0)
            {
                // Only the first cell of the first returned row is used, written as text across
                // ColSpanValue cells. An empty result writes no row at all.
                dt = rptEmp.getHeader(Convert.ToInt32(Session["parentLevelId"]));
                if (dt.Rows.Count > 0)
                {
                    Response.Write("<tr height='28' style='height:21.00pt;'>");
                    Response.Write("<td width = '1060.47' height = '28' class='xl65' style='height:21.00pt;width:795.35pt;border-right:.5pt solid windowtext;border-bottom:.5pt solid windowtext;' colspan=" + ColSpanValue + ">" + Convert.ToString(dt.Rows[0][0]) + "</td>");
                    Response.Write("</tr>");
                }
            }

            Response.Write("<tr height='25' style='height:19.50pt;'>");

            // These renames turn compact query-string names into spaced titles, and they also
            // change which later rptName tests match. EarlyExit becomes Early Exit, so the data
            // loop's cap for Early Exit applies. The caption loop still tests the unrenamed
            // ReportName field.
            if (rptName == "OnDutyEntry")
            {
                rptName = "OnDuty Entry";
            }
            else if (rptName == "LateEntry")
            {
                rptName = "Late Entry";
            }
            else if (rptName == "EarlyExit")
            {
                rptName = "Early Exit";
            }
            else if (rptName == "ShiftNotAllocated")
            {
                rptName = "Shift Not Allocated";
            }

            // For Canteen with an option other than 0 or 1, the row is opened and closed with no
            // title cell inside.
            switch (rptName)
            {
                case "Canteen":

                    if (rptoption == 0)
                    {
                        Response.Write("<td height='26' class='xl67' style='height: 19.50pt; border - right:.5pt solid windowtext; border - bottom:.5pt solid windowtext;' colspan=" + ColSpanValue + " x:str>Canteen - Occasion wise Detail  Report From - " + HttpUtility.HtmlEncode(frmDate) + " To " + HttpUtility.HtmlEncode(toDate) + "</td>");
                    }
                    else if (rptoption == 1)
                    {
                        Response.Write("<td height='26' class='xl67' style='height: 19.50pt; border - right:.5pt solid windowtext; border - bottom:.5pt solid windowtext;' colspan=" + ColSpanValue + " x:str>Canteen - Occasion wise Summary  Report From - " + HttpUtility.HtmlEncode(frmDate) + " To " + HttpUtility.HtmlEncode(toDate) + "</td>");
                    }

                break;

                default:
                    // x:str makes Excel keep the title as text. For example, LateEntry, already
                    // renamed, yields "Late Entry Report From - " followed by the encoded from
                    // date, " To " and the encoded to date.
                    Response.Write("<td height='26' class='xl67' style='height: 19.50pt; border - right:.5pt solid windowtext; border - bottom:.5pt solid windowtext;' colspan=" + ColSpanValue + " x:str>" + HttpUtility.HtmlEncode(rptName) + " Report From - " + HttpUtility.HtmlEncode(frmDate) + " To " + HttpUtility.HtmlEncode(toDate) + "</td>");
                break;

            }

            
            
            Response.Write("</tr>");
        }

        // The caption row is one Sl.No. cell followed by one caption per kept column. Each column
        // passes a skip switch, then the per-report caption blocks, and reaches
        // GenerateExcelHeaders unless a block has already written its caption.
        Response.Write("<tr height='21' style='height:15.75pt;mso-height-source:userset;mso-height-alt:315;'>");

        // Serial number written in the first cell of each data row, starting at 1.
        int i = 1;

        Response.Write("<td height='21' class='xl69' style='height: 15.75pt;' x:str>Sl.No.</td>");

        // Counts the columns that have passed the skip switch. The caps compare it before it is
        // incremented, so "count > 24" allows 25 captions and skips the 26th column onward.
        int count = 0;

        // Inside the nested switch statements, continue moves to the next column and skips its
        // caption, while break only leaves the switch. Each caption block below ends in continue,
        // so no column gets two captions.
        foreach (DataColumn dc in dtData.Columns)
        {
            // The switch tests the field ReportName, so these cases match the name exactly as it
            // came from the query string.
            switch (ReportName)
            {
                case "Daily Wages Penalty Summary":
                case "Daily Wages Penalty Detail":

                    // MONTHNO is dropped from the caption row by name. The data loop does not skip
                    // by name; it stops each row after index 9. Captions and values therefore stay
                    // aligned only while MonthNo sits at index 10 or later.
                    switch (dc.ColumnName.ToUpper())
                    {
                        case "MONTHNO":

                            continue;
                    }

                    break;

                // TOTAL DAYS WORKED1 is left out of the caption row, and in the data loop Worked
                // Days rows stop after index 5.
                case "Worked Days":

                    switch (dc.ColumnName.ToUpper())
                    {
                        case "TOTAL DAYS WORKED1":

                            continue;
                    }

                    break;

                // The 25-column cap applies only when reportType is not 1 and packageID is exactly
                // "161". A missing packageID converts to an empty string and takes the uncapped
                // branch.
                case "Monthly Attendance":
                case "MonthlyDetailedAttendance":
                    if ((reportType == 1) || (Convert.ToString(Session["packageID"]) == "") || (Convert.ToString(Session["packageID"]) != "161"))
                    {

                    }
                    else
                    {
                        if (count > Convert.ToInt32(24))
                            continue;
                    }

                    break;

                // This caps the row at 16 captions, count 0 through 15, which matches the data
                // loop's break after index 15.
                case "Labour - Monthly Attendance":

                    if (count > 15)
                        continue;

                    break;

                // This caps the row at 31 captions, matching the data loop's break after index 30.
                case "OverTimeSanction":

                    if (count > 30)
                        continue;

                    break;
            }

            count++;

            // The plain overtime columns take their captions straight from the HRSOT, OFFOT and
            // HOLOT labels. They are written before the dtOT check, so they appear even when the
            // flag table has no rows.
            if (rptName == "OverTimeSanction")
            {
                if (dc.ColumnName.ToUpper() == "HRSOT" || dc.ColumnName.ToUpper() == "OFFOT" || dc.ColumnName.ToUpper() == "HOLOT")
                {
                    switch (dc.ColumnName.ToUpper())
                    {
                        case "HRSOT":

                            Response.Write("<td class='xl68'>" + Convert.ToString(HRSOT.Text) + "</td>");
                            continue;

                        case "OFFOT":

                            Response.Write("<td class='xl68'>" + Convert.ToString(OFFOT.Text) + "</td>");
                            continue;

                        case "HOLOT":

                            Response.Write("<td class='xl68'>" + Convert.ToString(HOLOT.Text) + "</td>");
                            continue;

                    }


                }

            }

            // Canteen gives its known columns readable captions, and unlisted columns fall through
            // to GenerateExcelHeaders. The outer test repeats the inner cases, so a new name must
            // be added to both places to get its caption here.
            if (rptName == "Canteen")
            {
                if (dc.ColumnName.ToUpper() == "PUNCHDATE" || dc.ColumnName.ToUpper() == "PUNCHTYPENAME" || dc.ColumnName.ToUpper() == "DEPTWISEPUNCHCOUNT" || dc.ColumnName.ToUpper() == "LEVEL NAME" || dc.ColumnName.ToUpper() == "LEVELNAME" || dc.ColumnName.ToUpper() == "SHIFT_SHORTNAME" || dc.ColumnName.ToUpper() == "EMPLOYEE_FIRSTNAME" || dc.ColumnName.ToUpper() == "CLK_PUNCHDATETIME" || dc.ColumnName.ToUpper() == "CLK_PUNCHTYPE" || dc.ColumnName.ToUpper() == "CLK_DATE" || dc.ColumnName.ToUpper() == "EMPLOYEE_CODE_ID")
                {
                    switch (dc.ColumnName.ToUpper())
                    {

                        case "EMPLOYEE_CODE_ID":

                            Response.Write("<td class='xl68'>Employee ID</td>");
                            continue;

                        case "PUNCHDATE":

                            Response.Write("<td class='xl68'>Date</td>");
                            continue;

                        case "PUNCHTYPENAME":

                            Response.Write("<td class='xl68'>Occasion Description</td>");
                            continue;

                        case "DEPTWISEPUNCHCOUNT":

                            Response.Write("<td class='xl68'>No. of Employee(s)</td>");
                            continue;

                        case "LEVEL NAME":

                            Response.Write("<td class='xl68'>Department Name</td>");
                            continue;

                        case "LEVELNAME":

                            Response.Write("<td class='xl68'>Department Name</td>");
                            continue;

                        case "SHIFT_SHORTNAME":

                            Response.Write("<td class='xl68'>Shift</td>");
                            continue;

                        case "EMPLOYEE_FIRSTNAME":

                            Response.Write("<td class='xl68'>Employee Name</td>");
                            continue;

                        case "CLK_PUNCHDATETIME":

                            Response.Write("<td class='xl68'>Punch Time</td>");
                            continue;

                        case "CLK_PUNCHTYPE":

                            Response.Write("<td class='xl68'>Occasion</td>");
                            continue;

                        case "CLK_DATE":

                            Response.Write("<td class='xl68'>Date</td>");
                            continue;

                    }


                }

            }


            // Only when packageID is exactly "161" do the five intime/outtime pairs and
            // ACUTALWORKEDHOURS get numbered captions; otherwise these columns go to
            // GenerateExcelHeaders.
            if (rptName == "Monthly Attendance")
            {
               if ((Convert.ToString(Session["packageID"]) != "") && (Convert.ToString(Session["packageID"]) == "161"))
               {
                   if (dc.ColumnName.ToUpper() == "INTIME1" || dc.ColumnName.ToUpper() == "OUTTIME1" || dc.ColumnName.ToUpper() == "INTIME2" || dc.ColumnName.ToUpper() == "OUTTIME2" || dc.ColumnName.ToUpper() == "INTIME3" || dc.ColumnName.ToUpper() == "OUTTIME3" || dc.ColumnName.ToUpper() == "INTIME4" || dc.ColumnName.ToUpper() == "OUTTIME4" || dc.ColumnName.ToUpper() == "INTIME5" || dc.ColumnName.ToUpper() == "OUTTIME5" || dc.ColumnName.ToUpper() == "ACUTALWORKEDHOURS")
                   {
                       switch (dc.ColumnName.ToUpper())
                       {

                           case "INTIME1":

                               Response.Write("<td class='xl68'>In Time 1</td>");
                               continue;

                           case "OUTTIME1":

                               Response.Write("<td class='xl68'>Out Time 1</td>");
                               continue;

                           case "INTIME2":

                               Response.Write("<td class='xl68'>In Time 2</td>");
                               continue;

                           case "OUTTIME2":

                               Response.Write("<td class='xl68'>Out Time 2</td>");
                               continue;

                           case "INTIME3":

                               Response.Write("<td class='xl68'>In Time 3</td>");
                               continue;

                           case "OUTTIME3":

                               Response.Write("<td class='xl68'>Out Time 3</td>");
                               continue;
                           case "INTIME4":

                               Response.Write("<td class='xl68'>In Time 4</td>");
                               continue;

                           case "OUTTIME4":

                               Response.Write("<td class='xl68'>Out Time 4</td>");
                               continue;
                           case "INTIME5":

                               Response.Write("<td class='xl68'>In Time 5</td>");
                               continue;

                           case "OUTTIME5":

                               Response.Write("<td class='xl68'>Out Time 5</td>");
                               continue;

                           case "ACUTALWORKEDHOURS":

                               Response.Write("<td class='xl68'>Acutal Worked Hours</td>");
                               continue;

                       }


                   }


               }
                
            }

            // Over Time gives the actual overtime columns, prefixed ACT, and the modified ones
            // fixed captions here. GenerateExcelHeaders would otherwise take the ACT captions from
            // labels and give HRSOT a different fixed text.
            if (rptName == "Over Time")
            {
                if (dc.ColumnName.ToUpper() == "ACTHOLOT" || dc.ColumnName.ToUpper() == "ACTOFFOT" || dc.ColumnName.ToUpper() == "ACTHRSOT" || dc.ColumnName.ToUpper() == "HRSOT" || dc.ColumnName.ToUpper() == "OFFOT" || dc.ColumnName.ToUpper() == "HOLOT")
                {
                    switch (dc.ColumnName.ToUpper())
                    {
                        case "HRSOT":

                            Response.Write("<td class='xl68'>Modified Week day OT</td>");
                            continue;

                        case "OFFOT":

                            Response.Write("<td class='xl68'>Modified Week Off OT</td>");
                            continue;

                        case "HOLOT":

                            Response.Write("<td class='xl68'>Modified Holiday OT</td>");
                            continue;

                        case "ACTHRSOT":

                            Response.Write("<td class='xl68'>Week day OT</td>");
                            continue;

                        case "ACTOFFOT":

                            Response.Write("<td class='xl68'>Weekly Off OT</td>");
                            continue;

                        case "ACTHOLOT":

                            Response.Write("<td class='xl68'>Holiday OT</td>");
                            continue;

                    }


                }
            }

            // OverTimeSanction columns come in pairs, an amount and its modified value. Each pair
            // is captioned only when its flag in the first dtOT row is non-zero. A DBNull flag
            // makes Convert.ToInt32 throw InvalidCastException, and a missing flag column makes
            // the row indexer throw ArgumentException; both end in Page_Load's general catch.
            if (rptName == "OverTimeSanction")
            {
                if (dtOT != null && dtOT.Rows.Count > 0)
                {
                    // This switch compares the exact column name, unlike the upper-cased tests
                    // above. A column spelled with different letter case goes to the default
                    // branch and is always captioned.
                    switch (dc.ColumnName)
                    {
                        case "SPEC_NormOT1":
                        case "Modified_Spec_NormOTHrs1":
                            if (Convert.ToInt32(dtOT.Rows[0]["isShownSpecialOT"]) == 0)
                                continue;
                            GenerateExcelHeaders(dc);
                            break;

                        case "SPEC_NormOT2":
                        case "Modified_Spec_NormOTHrs2":
                            if (Convert.ToInt32(dtOT.Rows[0]["NormalSPOT2"]) == 0)
                                continue;
                            GenerateExcelHeaders(dc);
                            break;

                        case "SPEC_OffOT1":
                        case "Modified_Spec_OffOTHrs1":
                            if (Convert.ToInt32(dtOT.Rows[0]["OffSPOT1"]) == 0)
                                continue;
                            GenerateExcelHeaders(dc);
                            break;

                        case "SPEC_OffOT2":
                        case "Modified_Spec_OffOTHrs2":
                            if (Convert.ToInt32(dtOT.Rows[0]["OffSPOT2"]) == 0)
                                continue;
                            GenerateExcelHeaders(dc);
                            break;

                        case "SPEC_HOLOT1":
                        case "Modified_Spec_HolOTHrs1":
                            if (Convert.ToInt32(dtOT.Rows[0]["HolidaySPOT1"]) == 0)
                                continue;
                            GenerateExcelHeaders(dc);
                            break;

                        case "SPEC_HOLOT2":
                        case "Modified_Spec_HolOTHrs2":
                            if (Convert.ToInt32(dtOT.Rows[0]["HolidaySPOT2"]) == 0)
                                continue;
                            GenerateExcelHeaders(dc);
                            break;

                        // The allowance pairs follow the same rule with their own flags.
                        // GenerateExcelHeaders then takes the captions from lblshift, lblfood,
                        // lblmeal or lblSH, or from the matching Modified labels.
                        case "Shift_Allow":
                        case "Modified_Shift_Allow":
                            if (Convert.ToInt32(dtOT.Rows[0]["ShiftAllow"]) == 0)
                                continue;
                            GenerateExcelHeaders(dc);
                            break;

                        case "Food_Allow":
                        case "Modified_Food_Allow":
                            if (Convert.ToInt32(dtOT.Rows[0]["FoodAllow"]) == 0)
                                continue;
                            GenerateExcelHeaders(dc);
                            break;

                        case "Meal_Allow":
                        case "Modified_Meal_Allow":
                            if (Convert.ToInt32(dtOT.Rows[0]["MealAllow"]) == 0)
                                continue;
                            GenerateExcelHeaders(dc);
                            break;

                        case "SH_Allow":
                        case "Modified_SH_Allow":
                            if (Convert.ToInt32(dtOT.Rows[0]["SHAllow"]) == 0)
                                continue;
                            GenerateExcelHeaders(dc);
                            break;

                        // Every other column of this report is captioned by GenerateExcelHeaders
                        // with no flag check.
                        default:
                            GenerateExcelHeaders(dc);
                            break;

                    }
                }
                else
                    continue;
            }
            else
                GenerateExcelHeaders(dc);
        }

        // The caption row closes here. The data rows follow, one per DataRow, in the table's row
        // order.
        Response.Write("</tr>");

        // Each row starts with the serial number, marked x:num so Excel stores it as a number,
        // then writes dtData cells by index. The per-report caps below end the row with break and
        // compare rptName after its renames; they count raw indexes, not kept columns.
        foreach (DataRow dr in dtData.Rows)
        {
            Response.Write("<tr height='40' style='height:16.00pt;'>");
            Response.Write("<td height='20' class='xl70' style='height: 16.00pt;' x:num>" + i + "</td>");

            // l indexes every dtData column in order; skipping a caption by name in the loop above
            // does not change which index a cell is read from.
            for (int l = 0; l < dtData.Columns.Count; l++)
            {
                // For example, a 14-column Daily Wages Penalty table writes the cells at indexes 0
                // through 9, ten cells after the serial number, and stops.
                if (((rptName == "Daily Wages Penalty Summary") || (rptName == "Daily Wages Penalty Detail")) && (l > 9))
                    break;

                if ((rptName == "Labour - Monthly Attendance") && (l > 15))
                    break;

                // Early Exit reaches this test from the query-string name EarlyExit through the
                // rename in the title block. Both Early reports stop after index 9.
                if ((rptName == "Early Entry") && (l > 9))
                    break;

                if ((rptName == "Early Exit") && (l > 9))
                    break;

                // Worked Days and Punctuality keep six cells, indexes 0 to 5.
                if ((rptName == "Worked Days") && (l > 5))
                    break;

                if ((rptName == "Punctuality") && (l > 5))
                    break;

                // General Monthly keeps 13 cells, indexes 0 to 12, and Raw Data below keeps seven,
                // indexes 0 to 6.
                if ((rptName == "General Monthly") && (l > 12))
                    break;

                if ((rptName == "Raw Data") && (l > 6))
                    break;

                // With reportType 1, every column is written. Otherwise, a packageID of exactly
                // "161" keeps 25 cells (0 to 24), and any other packageID keeps 12 (0 to 11). The
                // Convert.ToInt32 calls on literals just yield those numbers.
                if (rptName == "Monthly Attendance")
                {
                   if (reportType == 1)
                   {
                   }
                   else if ((Convert.ToString(Session["packageID"]) != "") && (Convert.ToString(Session["packageID"]) == "161"))
                   {
                       if (l > Convert.ToInt32(24))
                           break;
                       
                   }
                   else if (l > Convert.ToInt32(11))
                       break;

                }

                if ((rptName == "Punctuality") && (l > 8))
                    break;

                if ((rptName == "Worked Days") && (l > 5))
                    break;

                // OverTimeSanction keeps at most 31 cells, indexes 0 to 30. The flag switch below
                // then hides pairs inside that range.
                if ((rptName == "OverTimeSanction") && (l > 30))
                    break;

                // Cells are hidden by position, not by name. Indexes 10-11, 12-13 and so on up to
                // 28-29 must hold, in that order, the same pairs the caption loop hides by name,
                // or captions and values will not line up.
                if (rptName == "OverTimeSanction")
                {
                    if (dtOT != null && dtOT.Rows.Count > 0)
                    {
                        // In this switch, continue skips the cell and moves to the next index,
                        // while break only leaves the switch after the cell has been written.
                        switch (l)
                        {
                            case 10:
                            case 11:
                                // Here a pair is hidden unless its flag equals 1, while the
                                // caption loop hides it only when its flag equals 0. The two agree
                                // as long as every flag is 0 or 1.
                                if (Convert.ToInt32(dtOT.Rows[0]["isShownSpecialOT"]) != 1)
                                    continue;
                                Response.Write("<td class='xl70'>" + dr[l].ToString() + "</td>");
                                break;

                            case 12:
                            case 13:
                                if (Convert.ToInt32(dtOT.Rows[0]["NormalSPOT2"]) != 1)
                                    continue;
                                Response.Write("<td class='xl70'>" + dr[l].ToString() + "</td>");
                                break;

                            case 14:
                            case 15:
                                if (Convert.ToInt32(dtOT.Rows[0]["OffSPOT1"]) != 1)
                                    continue;
                                Response.Write("<td class='xl70'>" + dr[l].ToString() + "</td>");
                                break;

                            case 16:
                            case 17:
                                if (Convert.ToInt32(dtOT.Rows[0]["OffSPOT2"]) != 1)
                                    continue;
                                Response.Write("<td class='xl70'>" + dr[l].ToString() + "</td>");
                                break;

                            case 18:
                            case 19:
                                if (Convert.ToInt32(dtOT.Rows[0]["HolidaySPOT1"]) != 1)
                                    continue;
                                Response.Write("<td class='xl70'>" + dr[l].ToString() + "</td>");
                                break;

                            case 20:
                            case 21:
                                if (Convert.ToInt32(dtOT.Rows[0]["HolidaySPOT2"]) != 1)
                                    continue;
                                Response.Write("<td class='xl70'>" + dr[l].ToString() + "</td>");
                                break;

                            case 22:
                            case 23:
                                if (Convert.ToInt32(dtOT.Rows[0]["ShiftAllow"]) != 1)
                                    continue;
                                Response.Write("<td class='xl70'>" + dr[l].ToString() + "</td>");
                                break;

                            case 24:
                            case 25:
                                if (Convert.ToInt32(dtOT.Rows[0]["FoodAllow"]) != 1)
                                    continue;
                                Response.Write("<td class='xl70'>" + dr[l].ToString() + "</td>");
                                break;

                            case 26:
                            case 27:
                                if (Convert.ToInt32(dtOT.Rows[0]["MealAllow"]) != 1)
                                    continue;
                                Response.Write("<td class='xl70'>" + dr[l].ToString() + "</td>");
                                break;

                            case 28:
                            case 29:
                                if (Convert.ToInt32(dtOT.Rows[0]["SHAllow"]) != 1)
                                    continue;
                                Response.Write("<td class='xl70'>" + dr[l].ToString() + "</td>");
                                break;

                            // Indexes 0 to 9 and index 30 have no flag and are always written.
                            default:
                                Response.Write("<td class='xl70'>" + dr[l].ToString() + "</td>");
                                break;
                        }
                    }
                    else
                        continue;
                }
                else
                    Response.Write("<td class='xl70'>" + dr[l].ToString() + "</td>");
            }

            // i counts the rows written, so serial numbers follow row order with no gaps.
            i++;
            Response.Write("</tr>");
        }
     
        Response.Write("</BODY></HTML>");
        // Ending the response here raises ThreadAbortException. That is why Page_Load also clears
        // the session entry in its handler for that exception.
        Response.End();
    }
    /// <summary>
    /// Follows the same sequence as ExportToExcel and is called from Page_Load only for
    /// MonthlyDetailedAttendance. There are three differences: no later override of the file name,
    /// explicit widths on rows and cells, and data written with Convert.ToString. Index 4 gets 300
    /// and every other index 100.
    /// </summary>
    public void ExportToExcelDetails(DataSet dsData, string rptName, string frmDate, string toDate)
    {
        // For MonthlyDetailedAttendance with at least one row, this replaces the raw table with a
        // 20-column all-string layout. With no rows, the data passes through unchanged.
        dsData = RemoveUnwantedFields(rptName, dsData);
        string strData = "";
        // The style and worksheet block matches ExportToExcel, so a change to the look of one
        // export has to be repeated here.
        strData = "<HTML xmlns:x='urn:schemas-microsoft-com:office:excel'>";//---Header Style
        strData += "<HEAD><meta charset='utf-8'><style type=\"text/css\">  <!--table";
        strData += "  @page {mso-header-data:'&CMultiplication Table\\000ADate\\: &D\\000APage &P';mso-page-orientation:landscape;}";
        strData += "br{mso-data-placement:same-cell;}";
        strData += ".style0{color:#000000;font-size:11.0pt;font-weight:400;font-style:normal;text-decoration:none;font-family:Calibri;mso-font-charset:134;border:none;mso-protection:locked visible;mso-style-name:'Normal';mso-style-id:0;}";
        strData += "td{mso-style-parent:style0;padding-top:1px;padding-right:1px;padding-left:1px;mso-ignore:padding;color:#000000;font-size:11.0pt;font-weight:400;font-style:normal;text-decoration:none;font-family:Calibri;mso-font-charset:134;border:none;mso-protection:locked visible;}";
        strData += ".xl65{mso-style-parent:style0;text-align:center;white-space:normal;font-size:14.0pt;font-weight:700;mso-generic-font-family:auto;mso-font-charset:134;border:.5pt solid windowtext;}";
        strData += ".xl66{ mso - style - parent:style0; text - align:center; white - space:normal; font - size:16.0pt; mso - font - charset:134; border: .5pt solid windowtext;}";
        strData += ".xl67{mso-style-parent:style0;text-align:center;white-space:normal;font-size:12.0pt;font-weight:700;mso-generic-font-family:auto;mso-font-charset:134;	border:.5pt solid windowtext;}";
        strData += ".xl68{ mso - style - parent:style0; text - align:center; white - space:normal; mso - pattern:auto none; background:#00B0F0;color:#F2F2F2;font-size:12.0pt;font-weight:700;mso-font-charset:134;border:.5pt solid windowtext;}";
        strData += ".xl69{mso-style-parent:style0; text - align:center;white-space:normal;mso-pattern:autonone;background:#00B0F0;color:#F2F2F2;font-size:12.0pt;font-weight:700;mso-font-charset:134;border:.5ptsolidwindowtext;}";
        strData += ".xl70{mso-style-parent:style0;white-space:normal;mso-font-charset:134;border:.5pt solid windowtext;}";
        strData += ".xl71{mso-style-parent:style0;mso-number-format:'dd\\-mm\\-yyyy';white-space:normal;mso-font-charset:134;border:.5pt solid windowtext;}";
        strData += "td{ mso - style - parent:style0; padding - top:1px; padding - right:1px; padding - left:1px; mso - ignore:padding; color:#000000;font-size:11.0pt;font-weight:400;font-style:normal;text-decoration:none;font-family:Calibri;mso-font-charset:134;border:none;mso-protection:locked visible;}";
        strData += "--></style>";
        strData += "<!--[if gte mso 9]><xml><x:ExcelWorkbook><x:ExcelWorksheets><x:ExcelWorksheet>";//---Print Options
        strData = strData + "<x:Name>" + HttpUtility.HtmlEncode(rptName) + " Report</x:Name><x:WorksheetOptions><x:Print><x:ValidPrinterInfo/>";
        strData += "</x:Print></x:WorksheetOptions></x:ExcelWorksheet></x:ExcelWorksheets></x:ExcelWorkbook>";
        strData += "</xml><![endif]--></HEAD><body><table width='868' style='width:651.00pt;border-collapse:collapse;table-layout:fixed;' border='0' cellspacing='0' cellpadding='0'><colgroup><col width='45' style='mso-width-source:userset;mso-width-alt:1645;'><col width='90' style='mso-width-source:userset;mso-width-alt:3291;'><col width='200' style='mso-width-source:userset;mso-width-alt:7314;'><col width='171' style='mso-width-source:userset;mso-width-alt:6253;'><col width='55' style='mso-width-source:userset;mso-width-alt:2011;'><col width='78' style='mso-width-source:userset;mso-width-alt:2852;'><col width='32' style='mso-width-source:userset;mso-width-alt:1170;'><col width='88' style='mso-width-source:userset;mso-width-alt:3218;'><col width='109' style='mso-width-source:userset;mso-width-alt:3986;'></colgroup>";

        DataTable dtData;
        // Empty unless the report is OverTimeSanction and a second table exists, as in
        // ExportToExcel.
        DataTable dtOT = new DataTable();

        if ((rptName == "OverTimeSanction") && (dsData.Tables.Count > 1) && (dsData.Tables[1] != null))
            dtOT = dsData.Tables[1];

        // With the rebuilt table as the only table, option 0 reads it at Tables[0]. A non-zero
        // option needs a second table or throws IndexOutOfRangeException.
        switch (rptoption)
        { 
            case 0:
                dtData = dsData.Tables[0];
                break;
            default:
                dtData = dsData.Tables[1];
                break;
        }

        String filename = string.Empty;
        // MonthlyDetailedAttendance is not listed in GetColspanValue, so it gets the default 9,
        // which is replaced below by the column count plus one.
        int ColSpanValue = GetColspanValue(rptName);

        if (rptName == "Canteen")
        {
            switch (rptoption)
            {
                case 0:
                    filename = string.Format("Canteen - Occasion wise Detail Report-{0:d}", DateTime.Now).Replace("/", "-").Replace(" ", "");
                    ColSpanValue = 8;
                    break;

                case 1:
                    filename = string.Format("Canteen - Occasion wise Summary Report-{0:d}", DateTime.Now).Replace("/", "-").Replace(" ", "");
                    ColSpanValue = 6;
                    break;
                default:
                    break;
            }



        }
        else
        {
            // For this report the name becomes MonthlyDetailedAttendanceReport- followed by the
            // dashed short date.
            filename = string.Format(rptName + "Report-{0:d}", DateTime.Now).Replace("/", "-").Replace(" ", "");
        }

        // No later branch rewrites the file name in this method, so the value built above is
        // final.
        string disposition = "attachment; filename=" + filename + ".xls";
        Response.ClearContent();
        Response.AddHeader("content-disposition", disposition);
        Response.ContentType = "application/vnd.ms-excel";
        Response.Write(strData);
        DataTable dt = new DataTable();

        // With the 20 columns built by RemoveUnwantedFields and the default 9, both title cells
        // span 21 cells, the Sl.No. column included.
        if (ColSpanValue == 9)
            ColSpanValue = dtData.Columns.Count + 1;

        if (rptName != "OverTimeSanction")
        {
            // A missing or zero parentLevelId skips the organisation title, the same as in
            // ExportToExcel.
            if (Convert.ToInt32(Session["parentLevelId"]) != 0)
            {
                dt = rptEmp.getHeader(Convert.ToInt32(Session["parentLevelId"]));
                if (dt.Rows.Count > 0)
                {
                    Response.Write("<tr height='28' style='height:21.00pt;'>");
                    Response.Write("<td width = '1060.47' height = '28' class='xl65' style='height:21.00pt;width:795.35pt;border-right:.5pt solid windowtext;border-bottom:.5pt solid windowtext;' colspan=" + ColSpanValue + ">" + Convert.ToString(dt.Rows[0][0]) + "</td>");
                    Response.Write("</tr>");
                }
            }

            Response.Write("<tr height='25' style='height:19.50pt;'>");

            // None of these renames applies to MonthlyDetailedAttendance; they only matter if the
            // method is called with those names.
            if (rptName == "OnDutyEntry")
            {
                rptName = "OnDuty Entry";
            }
            else if (rptName == "LateEntry")
            {
                rptName = "Late Entry";
            }
            else if (rptName == "EarlyExit")
            {
                rptName = "Early Exit";
            }
            else if (rptName == "ShiftNotAllocated")
            {
                rptName = "Shift Not Allocated";
            }

            switch (rptName)
            {
                case "Canteen":

                    if (rptoption == 0)
                    {
                        Response.Write("<td height='26' class='xl67' style='height: 19.50pt; border - right:.5pt solid windowtext; border - bottom:.5pt solid windowtext;' colspan=" + ColSpanValue + " x:str>Canteen - Occasion wise Detail  Report From - " + HttpUtility.HtmlEncode(frmDate) + " To " + HttpUtility.HtmlEncode(toDate) + "</td>");
                    }
                    else if (rptoption == 1)
                    {
                        Response.Write("<td height='26' class='xl67' style='height: 19.50pt; border - right:.5pt solid windowtext; border - bottom:.5pt solid windowtext;' colspan=" + ColSpanValue + " x:str>Canteen - Occasion wise Summary  Report From - " + HttpUtility.HtmlEncode(frmDate) + " To " + HttpUtility.HtmlEncode(toDate) + "</td>");
                    }

                    break;

                default:
                    // For this report the title reads "MonthlyDetailedAttendance Report From - "
                    // followed by the encoded dates, because the name has no rename.
                    Response.Write("<td height='26' class='xl67' style='height: 19.50pt; border - right:.5pt solid windowtext; border - bottom:.5pt solid windowtext;' colspan=" + ColSpanValue + " x:str>" + HttpUtility.HtmlEncode(rptName) + " Report From - " + HttpUtility.HtmlEncode(frmDate) + " To " + HttpUtility.HtmlEncode(toDate) + "</td>");
                    break;

            }



            Response.Write("</tr>");
        }

        // The caption row is built by the same rules as in ExportToExcel: a skip switch,
        // per-report caption blocks, then GenerateExcelHeaders.
        Response.Write("<tr height='21' style='height:15.75pt;mso-height-source:userset;mso-height-alt:315;'>");

        int i = 1;

        Response.Write("<td height='21' class='xl69' style='height: 15.75pt;' x:str>Sl.No.</td>");

        int count = 0;

        // For the rebuilt table, most captions come from GenerateExcelHeaders. Employee ID,
        // Employee Name and DATE map to fixed texts, while EmpType, STATUS, Time IN and Buffer
        // Balance have no case and are written under their own names.
        foreach (DataColumn dc in dtData.Columns)
        {
            // MonthlyDetailedAttendance falls in the Monthly Attendance group here. Its 25-column
            // cap under packageID "161" leaves the 20-column rebuilt table whole.
            switch (ReportName)
            {
                case "Daily Wages Penalty Summary":
                case "Daily Wages Penalty Detail":

                    switch (dc.ColumnName.ToUpper())
                    {
                        case "MONTHNO":

                            continue;
                    }

                    break;

                case "Worked Days":

                    switch (dc.ColumnName.ToUpper())
                    {
                        case "TOTAL DAYS WORKED1":

                            continue;
                    }

                    break;

                case "Monthly Attendance":
                case "MonthlyDetailedAttendance":
                    if ((reportType == 1) || (Convert.ToString(Session["packageID"]) == "") || (Convert.ToString(Session["packageID"]) != "161"))
                    {

                    }
                    else
                    {
                        if (count > Convert.ToInt32(24))
                            continue;
                    }

                    break;

                case "Labour - Monthly Attendance":

                    if (count > 15)
                        continue;

                    break;

                case "OverTimeSanction":

                    if (count > 30)
                        continue;

                    break;
            }

            // count only grows for columns that pass the skip switch, and the caps compare it
            // before the increment.
            count++;

            // The OverTimeSanction, Canteen, Monthly Attendance and Over Time blocks below repeat
            // those in ExportToExcel. Each takes effect only for the exact rptName it tests.
            if (rptName == "OverTimeSanction")
            {
                if (dc.ColumnName.ToUpper() == "HRSOT" || dc.ColumnName.ToUpper() == "OFFOT" || dc.ColumnName.ToUpper() == "HOLOT")
                {
                    switch (dc.ColumnName.ToUpper())
                    {
                        case "HRSOT":

                            Response.Write("<td class='xl68'>" + Convert.ToString(HRSOT.Text) + "</td>");
                            continue;

                        case "OFFOT":

                            Response.Write("<td class='xl68'>" + Convert.ToString(OFFOT.Text) + "</td>");
                            continue;

                        case "HOLOT":

                            Response.Write("<td class='xl68'>" + Convert.ToString(HOLOT.Text) + "</td>");
                            continue;

                    }


                }

            }

            if (rptName == "Canteen")
            {
                if (dc.ColumnName.ToUpper() == "PUNCHDATE" || dc.ColumnName.ToUpper() == "PUNCHTYPENAME" || dc.ColumnName.ToUpper() == "DEPTWISEPUNCHCOUNT" || dc.ColumnName.ToUpper() == "LEVEL NAME" || dc.ColumnName.ToUpper() == "LEVELNAME" || dc.ColumnName.ToUpper() == "SHIFT_SHORTNAME" || dc.ColumnName.ToUpper() == "EMPLOYEE_FIRSTNAME" || dc.ColumnName.ToUpper() == "CLK_PUNCHDATETIME" || dc.ColumnName.ToUpper() == "CLK_PUNCHTYPE" || dc.ColumnName.ToUpper() == "CLK_DATE" || dc.ColumnName.ToUpper() == "EMPLOYEE_CODE_ID")
                {
                    switch (dc.ColumnName.ToUpper())
                    {

                        case "EMPLOYEE_CODE_ID":

                            Response.Write("<td class='xl68'>Employee ID</td>");
                            continue;

                        case "PUNCHDATE":

                            Response.Write("<td class='xl68'>Date</td>");
                            continue;

                        case "PUNCHTYPENAME":

                            Response.Write("<td class='xl68'>Occasion Description</td>");
                            continue;

                        case "DEPTWISEPUNCHCOUNT":

                            Response.Write("<td class='xl68'>No. of Employee(s)</td>");
                            continue;

                        case "LEVEL NAME":

                            Response.Write("<td class='xl68'>Department Name</td>");
                            continue;

                        case "LEVELNAME":

                            Response.Write("<td class='xl68'>Department Name</td>");
                            continue;

                        case "SHIFT_SHORTNAME":

                            Response.Write("<td class='xl68'>Shift</td>");
                            continue;

                        case "EMPLOYEE_FIRSTNAME":

                            Response.Write("<td class='xl68'>Employee Name</td>");
                            continue;

                        case "CLK_PUNCHDATETIME":

                            Response.Write("<td class='xl68'>Punch Time</td>");
                            continue;

                        case "CLK_PUNCHTYPE":

                            Response.Write("<td class='xl68'>Occasion</td>");
                            continue;

                        case "CLK_DATE":

                            Response.Write("<td class='xl68'>Date</td>");
                            continue;

                    }


                }

            }

            if (rptName == "Monthly Attendance")
            {
                if ((Convert.ToString(Session["packageID"]) != "") && (Convert.ToString(Session["packageID"]) == "161"))
                {
                    if (dc.ColumnName.ToUpper() == "INTIME1" || dc.ColumnName.ToUpper() == "OUTTIME1" || dc.ColumnName.ToUpper() == "INTIME2" || dc.ColumnName.ToUpper() == "OUTTIME2" || dc.ColumnName.ToUpper() == "INTIME3" || dc.ColumnName.ToUpper() == "OUTTIME3" || dc.ColumnName.ToUpper() == "INTIME4" || dc.ColumnName.ToUpper() == "OUTTIME4" || dc.ColumnName.ToUpper() == "INTIME5" || dc.ColumnName.ToUpper() == "OUTTIME5" || dc.ColumnName.ToUpper() == "ACUTALWORKEDHOURS")
                    {
                        switch (dc.ColumnName.ToUpper())
                        {

                            case "INTIME1":

                                Response.Write("<td class='xl68'>In Time 1</td>");
                                continue;

                            case "OUTTIME1":

                                Response.Write("<td class='xl68'>Out Time 1</td>");
                                continue;

                            case "INTIME2":

                                Response.Write("<td class='xl68'>In Time 2</td>");
                                continue;

                            case "OUTTIME2":

                                Response.Write("<td class='xl68'>Out Time 2</td>");
                                continue;

                            case "INTIME3":

                                Response.Write("<td class='xl68'>In Time 3</td>");
                                continue;

                            case "OUTTIME3":

                                Response.Write("<td class='xl68'>Out Time 3</td>");
                                continue;
                            case "INTIME4":

                                Response.Write("<td class='xl68'>In Time 4</td>");
                                continue;

                            case "OUTTIME4":

                                Response.Write("<td class='xl68'>Out Time 4</td>");
                                continue;
                            case "INTIME5":

                                Response.Write("<td class='xl68'>In Time 5</td>");
                                continue;

                            case "OUTTIME5":

                                Response.Write("<td class='xl68'>Out Time 5</td>");
                                continue;

                            case "ACUTALWORKEDHOURS":

                                Response.Write("<td class='xl68'>Acutal Worked Hours</td>");
                                continue;

                        }


                    }


                }

            }

            if (rptName == "Over Time")
            {
                if (dc.ColumnName.ToUpper() == "ACTHOLOT" || dc.ColumnName.ToUpper() == "ACTOFFOT" || dc.ColumnName.ToUpper() == "ACTHRSOT" || dc.ColumnName.ToUpper() == "HRSOT" || dc.ColumnName.ToUpper() == "OFFOT" || dc.ColumnName.ToUpper() == "HOLOT")
                {
                    switch (dc.ColumnName.ToUpper())
                    {
                        case "HRSOT":

                            Response.Write("<td class='xl68'>Modified Week day OT</td>");
                            continue;

                        case "OFFOT":

                            Response.Write("<td class='xl68'>Modified Week Off OT</td>");
                            continue;

                        case "HOLOT":

                            Response.Write("<td class='xl68'>Modified Holiday OT</td>");
                            continue;

                        case "ACTHRSOT":

                            Response.Write("<td class='xl68'>Week day OT</td>");
                            continue;

                        case "ACTOFFOT":

                            Response.Write("<td class='xl68'>Weekly Off OT</td>");
                            continue;

                        case "ACTHOLOT":

                            Response.Write("<td class='xl68'>Holiday OT</td>");
                            continue;

                    }


                }
            }

            // Flag checks use the first dtOT row. A missing flag column throws ArgumentException,
            // which reaches Page_Load's general catch.
            if (rptName == "OverTimeSanction")
            {
                if (dtOT != null && dtOT.Rows.Count > 0)
                {
                    switch (dc.ColumnName)
                    {
                        case "SPEC_NormOT1":
                        case "Modified_Spec_NormOTHrs1":
                            if (Convert.ToInt32(dtOT.Rows[0]["isShownSpecialOT"]) == 0)
                                continue;
                            GenerateExcelHeaders(dc);
                            break;

                        case "SPEC_NormOT2":
                        case "Modified_Spec_NormOTHrs2":
                            if (Convert.ToInt32(dtOT.Rows[0]["NormalSPOT2"]) == 0)
                                continue;
                            GenerateExcelHeaders(dc);
                            break;

                        case "SPEC_OffOT1":
                        case "Modified_Spec_OffOTHrs1":
                            if (Convert.ToInt32(dtOT.Rows[0]["OffSPOT1"]) == 0)
                                continue;
                            GenerateExcelHeaders(dc);
                            break;

                        case "SPEC_OffOT2":
                        case "Modified_Spec_OffOTHrs2":
                            if (Convert.ToInt32(dtOT.Rows[0]["OffSPOT2"]) == 0)
                                continue;
                            GenerateExcelHeaders(dc);
                            break;

                        case "SPEC_HOLOT1":
                        case "Modified_Spec_HolOTHrs1":
                            if (Convert.ToInt32(dtOT.Rows[0]["HolidaySPOT1"]) == 0)
                                continue;
                            GenerateExcelHeaders(dc);
                            break;

                        case "SPEC_HOLOT2":
                        case "Modified_Spec_HolOTHrs2":
                            if (Convert.ToInt32(dtOT.Rows[0]["HolidaySPOT2"]) == 0)
                                continue;
                            GenerateExcelHeaders(dc);
                            break;

                        case "Shift_Allow":
                        case "Modified_Shift_Allow":
                            if (Convert.ToInt32(dtOT.Rows[0]["ShiftAllow"]) == 0)
                                continue;
                            GenerateExcelHeaders(dc);
                            break;

                        case "Food_Allow":
                        case "Modified_Food_Allow":
                            if (Convert.ToInt32(dtOT.Rows[0]["FoodAllow"]) == 0)
                                continue;
                            GenerateExcelHeaders(dc);
                            break;

                        case "Meal_Allow":
                        case "Modified_Meal_Allow":
                            if (Convert.ToInt32(dtOT.Rows[0]["MealAllow"]) == 0)
                                continue;
                            GenerateExcelHeaders(dc);
                            break;

                        case "SH_Allow":
                        case "Modified_SH_Allow":
                            if (Convert.ToInt32(dtOT.Rows[0]["SHAllow"]) == 0)
                                continue;
                            GenerateExcelHeaders(dc);
                            break;

                        default:
                            GenerateExcelHeaders(dc);
                            break;

                    }
                }
                else
                    continue;
            }
            else
                GenerateExcelHeaders(dc);
        }

        // The caption row closes; data rows follow in the table's row order.
        Response.Write("</tr>");

        foreach (DataRow dr in dtData.Rows)
        {
            // Unlike ExportToExcel, each row and its serial cell carry inline widths of 150px and
            // 100px.
            Response.Write("<tr height='40' style='height:16.00pt; width:150px;'>");
            Response.Write("<td height='20' class='xl70' style='height: 16.00pt; width: 100px;' x:num>" + i + "</td>");

            // No cap below tests the name MonthlyDetailedAttendance, so its rows write every
            // column of the rebuilt table.
            for (int l = 0; l < dtData.Columns.Count; l++)
            {
                if (((rptName == "Daily Wages Penalty Summary") || (rptName == "Daily Wages Penalty Detail")) && (l > 9))
                    break;

                if ((rptName == "Labour - Monthly Attendance") && (l > 15))
                    break;

                if ((rptName == "Early Entry") && (l > 9))
                    break;

                if ((rptName == "Early Exit") && (l > 9))
                    break;

                if ((rptName == "Worked Days") && (l > 5))
                    break;

                if ((rptName == "Punctuality") && (l > 5))
                    break;

                if ((rptName == "General Monthly") && (l > 12))
                    break;

                if ((rptName == "Raw Data") && (l > 6))
                    break;

                // The caps here compare rptName with "Monthly Attendance" and its spaces. They
                // apply only if this method is called with that exact name, and then with the same
                // 25 or 12 cell limits as in ExportToExcel.
                if (rptName == "Monthly Attendance")
                {
                    if (reportType == 1)
                    {
                    }
                    else if ((Convert.ToString(Session["packageID"]) != "") && (Convert.ToString(Session["packageID"]) == "161"))
                    {
                        if (l > Convert.ToInt32(24))
                            break;

                    }
                    else if (l > Convert.ToInt32(11))
                        break;

                }

                if ((rptName == "Punctuality") && (l > 8))
                    break;

                if ((rptName == "Worked Days") && (l > 5))
                    break;

                if ((rptName == "OverTimeSanction") && (l > 30))
                    break;

                // The OverTimeSanction flag switch is the same positional pairing as in
                // ExportToExcel: indexes 10 to 29 in pairs, each shown only when its flag equals
                // 1.
                if (rptName == "OverTimeSanction")
                {
                    if (dtOT != null && dtOT.Rows.Count > 0)
                    {
                        switch (l)
                        {
                            case 10:
                            case 11:
                                if (Convert.ToInt32(dtOT.Rows[0]["isShownSpecialOT"]) != 1)
                                    continue;
                                Response.Write("<td class='xl70'>" + dr[l].ToString() + "</td>");
                                break;

                            case 12:
                            case 13:
                                if (Convert.ToInt32(dtOT.Rows[0]["NormalSPOT2"]) != 1)
                                    continue;
                                Response.Write("<td class='xl70'>" + dr[l].ToString() + "</td>");
                                break;

                            case 14:
                            case 15:
                                if (Convert.ToInt32(dtOT.Rows[0]["OffSPOT1"]) != 1)
                                    continue;
                                Response.Write("<td class='xl70'>" + dr[l].ToString() + "</td>");
                                break;

                            case 16:
                            case 17:
                                if (Convert.ToInt32(dtOT.Rows[0]["OffSPOT2"]) != 1)
                                    continue;
                                Response.Write("<td class='xl70'>" + dr[l].ToString() + "</td>");
                                break;

                            case 18:
                            case 19:
                                if (Convert.ToInt32(dtOT.Rows[0]["HolidaySPOT1"]) != 1)
                                    continue;
                                Response.Write("<td class='xl70'>" + dr[l].ToString() + "</td>");
                                break;

                            case 20:
                            case 21:
                                if (Convert.ToInt32(dtOT.Rows[0]["HolidaySPOT2"]) != 1)
                                    continue;
                                Response.Write("<td class='xl70'>" + dr[l].ToString() + "</td>");
                                break;

                            case 22:
                            case 23:
                                if (Convert.ToInt32(dtOT.Rows[0]["ShiftAllow"]) != 1)
                                    continue;
                                Response.Write("<td class='xl70'>" + dr[l].ToString() + "</td>");
                                break;

                            case 24:
                            case 25:
                                if (Convert.ToInt32(dtOT.Rows[0]["FoodAllow"]) != 1)
                                    continue;
                                Response.Write("<td class='xl70'>" + dr[l].ToString() + "</td>");
                                break;

                            case 26:
                            case 27:
                                if (Convert.ToInt32(dtOT.Rows[0]["MealAllow"]) != 1)
                                    continue;
                                Response.Write("<td class='xl70'>" + dr[l].ToString() + "</td>");
                                break;

                            case 28:
                            case 29:
                                if (Convert.ToInt32(dtOT.Rows[0]["SHAllow"]) != 1)
                                    continue;
                                Response.Write("<td class='xl70'>" + dr[l].ToString() + "</td>");
                                break;

                            default:
                                Response.Write("<td class='xl70'>" + dr[l].ToString() + "</td>");
                                break;
                        }
                    }
                    else
                        continue;
                }
                else
                {
                    // In the rebuilt MonthlyDetailedAttendance table, index 4 is the column
                    // created from Level3Name, or Department when that is blank, and it gets the
                    // wider 300 width. Convert.ToString turns a null value into an empty string.
                    if (l == 4)
                    {
                        Response.Write("<td class='xl70' width='300' >" + Convert.ToString(dr[l]) + "</td>");
                    }
                    else 
                    {
                        Response.Write("<td class='xl70' width='100'>" + Convert.ToString(dr[l]) + "</td>");
                    }
                }
            }

            // The serial number advances once per source row, whatever cells were written.
            i++;
            Response.Write("</tr>");
        }

        Response.Write("</BODY></HTML>");
        // As in ExportToExcel, ending the response raises ThreadAbortException, which Page_Load
        // handles by clearing the session entry and rethrowing.
        Response.End();
    }

    /// <summary>
    /// Reshapes the first table in place according to rptName and returns the same DataSet object;
    /// names with no case return it untouched. Most cases remove or rename columns, each step
    /// guarded by Contains so that absent columns are ignored. MonthlyDetailedAttendance and All
    /// Swipes instead build a new all-string table and swap it in. Renaming a column to a name
    /// another column already has throws DuplicateNameException.
    /// </summary>
    private DataSet RemoveUnwantedFields(string rptName, DataSet dsEmp)
    {
        switch (rptName)
        {
            // This assumes Tables[0] exists; the Contains checks guard only against missing
            // columns. Trace: Name is first renamed to Department, then the Department column is
            // removed, which removes that renamed column too, and only afterwards does
            // Level3Details become Department. Removing first is what lets that final rename avoid
            // a DuplicateNameException.
            case "Absent":
            case "Absentees":
                if (dsEmp.Tables[0].Columns.Contains("Name"))
                    dsEmp.Tables[0].Columns["Name"].ColumnName = "Department";

                if (dsEmp.Tables[0].Columns.Contains("Gender"))
                    dsEmp.Tables[0].Columns.Remove("Gender");

                if (dsEmp.Tables[0].Columns.Contains("Level1Name"))
                    dsEmp.Tables[0].Columns.Remove("Level1Name");

                if (dsEmp.Tables[0].Columns.Contains("Level2Name"))
                    dsEmp.Tables[0].Columns.Remove("Level2Name");

                if (dsEmp.Tables[0].Columns.Contains("Level3Name"))
                    dsEmp.Tables[0].Columns.Remove("Level3Name");

                if (dsEmp.Tables[0].Columns.Contains("Level4Name"))
                    dsEmp.Tables[0].Columns.Remove("Level4Name");

                if (dsEmp.Tables[0].Columns.Contains("Level5Name"))
                    dsEmp.Tables[0].Columns.Remove("Level5Name");

                if (dsEmp.Tables[0].Columns.Contains("Level5Details"))
                    dsEmp.Tables[0].Columns.Remove("Level5Details");

                if (dsEmp.Tables[0].Columns.Contains("Department"))
                    dsEmp.Tables[0].Columns.Remove("Department");

                // Level1 to Level4 details end up as Company, Unit, Department and Sections, after
                // their Level1Name to Level5Name label columns have been removed above.
                if (dsEmp.Tables[0].Columns.Contains("Level1Details"))
                    dsEmp.Tables[0].Columns["Level1Details"].ColumnName = "Company";

                if (dsEmp.Tables[0].Columns.Contains("Level2Details"))
                    dsEmp.Tables[0].Columns["Level2Details"].ColumnName = "Unit";

                if (dsEmp.Tables[0].Columns.Contains("Level3Details"))
                    dsEmp.Tables[0].Columns["Level3Details"].ColumnName = "Department";

                if (dsEmp.Tables[0].Columns.Contains("Level4Details"))
                    dsEmp.Tables[0].Columns["Level4Details"].ColumnName = "Sections";

                break;

            // Guarded by null, table and row checks, so an empty result passes through with its
            // raw column names. The spaced names matter later: GenerateExcelHeaders has no case
            // for FROM DATE, TO DATE, LEAVE TYPE or NUMBER OF DAYS, so it writes these names as
            // they stand.
            case "Leave_Angler":
            case "Leave":
            case "PendingLeave":
                if (dsEmp != null && dsEmp.Tables.Count > 0 && dsEmp.Tables[0].Rows.Count > 0)
                {
                    if (dsEmp.Tables[0].Columns.Contains("Remarks"))
                        dsEmp.Tables[0].Columns.Remove("Remarks");

                    if (dsEmp.Tables[0].Columns.Contains("display"))
                        dsEmp.Tables[0].Columns.Remove("display");

                    if (dsEmp.Tables[0].Columns.Contains("applicationDate"))
                        dsEmp.Tables[0].Columns.Remove("applicationDate");

                    // DataColumnCollection looks names up without regard to case when no two
                    // columns differ only by case, so "name" here also finds a column called Name.
                    if (dsEmp.Tables[0].Columns.Contains("name"))
                        dsEmp.Tables[0].Columns["name"].ColumnName = "Department Name";

                    if (dsEmp.Tables[0].Columns.Contains("Gender"))
                        dsEmp.Tables[0].Columns.Remove("Gender");

                    if (dsEmp.Tables[0].Columns.Contains("fromDate"))
                        dsEmp.Tables[0].Columns["fromDate"].ColumnName = "From Date";

                    if (dsEmp.Tables[0].Columns.Contains("todate"))
                        dsEmp.Tables[0].Columns["todate"].ColumnName = "To Date";

                    if (dsEmp.Tables[0].Columns.Contains("NumberOfDays"))
                        dsEmp.Tables[0].Columns["NumberOfDays"].ColumnName = "Number Of Days";

                    if (dsEmp.Tables[0].Columns.Contains("leavetype"))
                        dsEmp.Tables[0].Columns["leavetype"].ColumnName = "Leave Type";

                    if (dsEmp.Tables[0].Columns.Contains("Leave_SessionFrom"))
                        dsEmp.Tables[0].Columns["Leave_SessionFrom"].ColumnName = "From Session";

                    if (dsEmp.Tables[0].Columns.Contains("Leave_SessionTo"))
                        dsEmp.Tables[0].Columns["Leave_SessionTo"].ColumnName = "To Session";

                    if (dsEmp.Tables[0].Columns.Contains("Leave_SessionTo"))
                        dsEmp.Tables[0].Columns["Leave_SessionTo"].ColumnName = "To Session";
                }

                break;

            // MonthlyAttendance and Present strip processing and overtime detail columns.
            // DefaultView.Table is the table itself, so these calls change Tables[0] just as the
            // Columns calls in other cases do. No table or row check comes first, so a DataSet
            // with no tables throws IndexOutOfRangeException at Tables[0].
            case "MonthlyAttendance":
            case "Present":

                if (dsEmp.Tables[0].DefaultView.Table.Columns.Contains("EARLYOUT1"))
                {
                    dsEmp.Tables[0].DefaultView.Table.Columns.Remove("EARLYOUT1");
                }

                if (dsEmp.Tables[0].DefaultView.Table.Columns.Contains("LATEIN1"))
                {
                    dsEmp.Tables[0].DefaultView.Table.Columns.Remove("LATEIN1");
                }

                if (dsEmp.Tables[0].DefaultView.Table.Columns.Contains("NORMOT1"))
                {
                    dsEmp.Tables[0].DefaultView.Table.Columns.Remove("NORMOT1");
                }

                if (dsEmp.Tables[0].DefaultView.Table.Columns.Contains("OFFOT1"))
                {
                    dsEmp.Tables[0].DefaultView.Table.Columns.Remove("OFFOT1");
                }

                if (dsEmp.Tables[0].DefaultView.Table.Columns.Contains("HOLOT1"))
                {
                    dsEmp.Tables[0].DefaultView.Table.Columns.Remove("HOLOT1");
                }

                if (dsEmp.Tables[0].DefaultView.Table.Columns.Contains("Intime1"))
                {
                    dsEmp.Tables[0].DefaultView.Table.Columns.Remove("Intime1");
                }

                if (dsEmp.Tables[0].DefaultView.Table.Columns.Contains("Intime2"))
                {
                    dsEmp.Tables[0].DefaultView.Table.Columns.Remove("Intime2");
                }

                if (dsEmp.Tables[0].DefaultView.Table.Columns.Contains("Intime3"))
                {
                    dsEmp.Tables[0].DefaultView.Table.Columns.Remove("Intime3");
                }

                if (dsEmp.Tables[0].DefaultView.Table.Columns.Contains("Intime4"))
                {
                    dsEmp.Tables[0].DefaultView.Table.Columns.Remove("Intime4");
                }

                if (dsEmp.Tables[0].DefaultView.Table.Columns.Contains("OutTime1"))
                {
                    dsEmp.Tables[0].DefaultView.Table.Columns.Remove("OutTime1");
                }

                if (dsEmp.Tables[0].DefaultView.Table.Columns.Contains("OutTime2"))
                {
                    dsEmp.Tables[0].DefaultView.Table.Columns.Remove("OutTime2");
                }

                if (dsEmp.Tables[0].DefaultView.Table.Columns.Contains("OutTime3"))
                {
                    dsEmp.Tables[0].DefaultView.Table.Columns.Remove("OutTime3");
                }

                if (dsEmp.Tables[0].DefaultView.Table.Columns.Contains("OutTime4"))
                {
                    dsEmp.Tables[0].DefaultView.Table.Columns.Remove("OutTime4");
                }

                if (dsEmp.Tables[0].DefaultView.Table.Columns.Contains("OutTime5"))
                {
                    dsEmp.Tables[0].DefaultView.Table.Columns.Remove("OutTime5");
                }
    
                 if (dsEmp.Tables[0].DefaultView.Table.Columns.Contains("AcutalWorkedHours"))
                {
                    dsEmp.Tables[0].DefaultView.Table.Columns.Remove("AcutalWorkedHours");
                }
                if (dsEmp.Tables[0].DefaultView.Table.Columns.Contains("Intime5"))
                {
                    dsEmp.Tables[0].DefaultView.Table.Columns.Remove("Intime5");
                }


                // Department is removed here, whereas the Absent case creates a Department column
                // from Level3Details.
                if (dsEmp.Tables[0].DefaultView.Table.Columns.Contains("Department"))
                {
                    dsEmp.Tables[0].DefaultView.Table.Columns.Remove("Department");
                }

                if (dsEmp.Tables[0].DefaultView.Table.Columns.Contains("SECONDSESSION"))
                {
                    dsEmp.Tables[0].DefaultView.Table.Columns.Remove("SECONDSESSION");
                }

                if (dsEmp.Tables[0].DefaultView.Table.Columns.Contains("BREAKHOURS"))
                {
                    dsEmp.Tables[0].DefaultView.Table.Columns.Remove("BREAKHOURS");
                }

                if (dsEmp.Tables[0].DefaultView.Table.Columns.Contains("LUNCHHOURS"))
                {
                    dsEmp.Tables[0].DefaultView.Table.Columns.Remove("LUNCHHOURS");
                }

                if (dsEmp.Tables[0].DefaultView.Table.Columns.Contains("BRANCHNAME"))
                {
                    dsEmp.Tables[0].DefaultView.Table.Columns.Remove("BRANCHNAME");
                }

                if (dsEmp.Tables[0].DefaultView.Table.Columns.Contains("SPEC_NormOT1"))
                {
                    dsEmp.Tables[0].DefaultView.Table.Columns.Remove("SPEC_NormOT1");
                }

                if (dsEmp.Tables[0].DefaultView.Table.Columns.Contains("SPEC_NormOT2"))
                {
                    dsEmp.Tables[0].DefaultView.Table.Columns.Remove("SPEC_NormOT2");
                }

                if (dsEmp.Tables[0].DefaultView.Table.Columns.Contains("OFFOT"))
                {
                    dsEmp.Tables[0].DefaultView.Table.Columns.Remove("OFFOT");
                }

                if (dsEmp.Tables[0].DefaultView.Table.Columns.Contains("SPEC_OffOT1"))
                {
                    dsEmp.Tables[0].DefaultView.Table.Columns.Remove("SPEC_OffOT1");
                }

                if (dsEmp.Tables[0].DefaultView.Table.Columns.Contains("SPEC_OffOT2"))
                {
                    dsEmp.Tables[0].DefaultView.Table.Columns.Remove("SPEC_OffOT2");
                }

                if (dsEmp.Tables[0].DefaultView.Table.Columns.Contains("HOLOT"))
                {
                    dsEmp.Tables[0].DefaultView.Table.Columns.Remove("HOLOT");
                }

                if (dsEmp.Tables[0].DefaultView.Table.Columns.Contains("SPEC_HOLOT1"))
                {
                    dsEmp.Tables[0].DefaultView.Table.Columns.Remove("SPEC_HOLOT1");
                }

                if (dsEmp.Tables[0].DefaultView.Table.Columns.Contains("SPEC_HOLOT2"))
                {
                    dsEmp.Tables[0].DefaultView.Table.Columns.Remove("SPEC_HOLOT2");
                }

                if (dsEmp.Tables[0].DefaultView.Table.Columns.Contains("SUPPOSEDWORKHOURS"))
                {
                    dsEmp.Tables[0].DefaultView.Table.Columns.Remove("SUPPOSEDWORKHOURS");
                }

                if (dsEmp.Tables[0].DefaultView.Table.Columns.Contains("TOTALMINSWORKED"))
                {
                    dsEmp.Tables[0].DefaultView.Table.Columns.Remove("TOTALMINSWORKED");
                }

                if (dsEmp.Tables[0].DefaultView.Table.Columns.Contains("StatusCode"))
                {
                    dsEmp.Tables[0].DefaultView.Table.Columns.Remove("StatusCode");
                }

                if (dsEmp.Tables[0].DefaultView.Table.Columns.Contains("NORMOTMIN"))
                {
                    dsEmp.Tables[0].DefaultView.Table.Columns.Remove("NORMOTMIN");
                }

                if (dsEmp.Tables[0].DefaultView.Table.Columns.Contains("OFFOTMIN"))
                {
                    dsEmp.Tables[0].DefaultView.Table.Columns.Remove("OFFOTMIN");
                }

                if (dsEmp.Tables[0].DefaultView.Table.Columns.Contains("HOLOTMIN"))
                {
                    dsEmp.Tables[0].DefaultView.Table.Columns.Remove("HOLOTMIN");
                }

                if (dsEmp.Tables[0].DefaultView.Table.Columns.Contains("LATEINMIN"))
                {
                    dsEmp.Tables[0].DefaultView.Table.Columns.Remove("LATEINMIN");
                }

                if (dsEmp.Tables[0].DefaultView.Table.Columns.Contains("EARLYOUTMIN"))
                {
                    dsEmp.Tables[0].DefaultView.Table.Columns.Remove("EARLYOUTMIN");
                }

                if (dsEmp.Tables[0].DefaultView.Table.Columns.Contains("TOTDEFWORKHRS"))
                {
                    dsEmp.Tables[0].DefaultView.Table.Columns.Remove("TOTDEFWORKHRS");
                }

                if (dsEmp.Tables[0].DefaultView.Table.Columns.Contains("TOTSUPWORKHRS"))
                {
                    dsEmp.Tables[0].DefaultView.Table.Columns.Remove("TOTSUPWORKHRS");
                }

                if (dsEmp.Tables[0].DefaultView.Table.Columns.Contains("OVERTIMESTATUS"))
                {
                    dsEmp.Tables[0].DefaultView.Table.Columns.Remove("OVERTIMESTATUS");
                }

                if (dsEmp.Tables[0].DefaultView.Table.Columns.Contains("NIGHTORMORN"))
                {
                    dsEmp.Tables[0].DefaultView.Table.Columns.Remove("NIGHTORMORN");
                }

                if (dsEmp.Tables[0].DefaultView.Table.Columns.Contains("LUNCHINTIME"))
                {
                    dsEmp.Tables[0].DefaultView.Table.Columns.Remove("LUNCHINTIME");
                }

                if (dsEmp.Tables[0].DefaultView.Table.Columns.Contains("LUNCHOUTTIME"))
                {
                    dsEmp.Tables[0].DefaultView.Table.Columns.Remove("LUNCHOUTTIME");
                }

                if (dsEmp.Tables[0].DefaultView.Table.Columns.Contains("INNOTATION"))
                {
                    dsEmp.Tables[0].DefaultView.Table.Columns.Remove("INNOTATION");
                }

                if (dsEmp.Tables[0].DefaultView.Table.Columns.Contains("OUTNOTATION"))
                {
                    dsEmp.Tables[0].DefaultView.Table.Columns.Remove("OUTNOTATION");
                }

                if (dsEmp.Tables[0].DefaultView.Table.Columns.Contains("SHIFT_STARTTIME"))
                {
                    dsEmp.Tables[0].DefaultView.Table.Columns.Remove("SHIFT_STARTTIME");
                }

                if (dsEmp.Tables[0].DefaultView.Table.Columns.Contains("SHIFT_ENDTIME"))
                {
                    dsEmp.Tables[0].DefaultView.Table.Columns.Remove("SHIFT_ENDTIME");
                }

                if (dsEmp.Tables[0].DefaultView.Table.Columns.Contains("BREAKHOURSMINS"))
                {
                    dsEmp.Tables[0].DefaultView.Table.Columns.Remove("BREAKHOURSMINS");
                }

                if (dsEmp.Tables[0].DefaultView.Table.Columns.Contains("LUNCHHOURSMINS"))
                {
                    dsEmp.Tables[0].DefaultView.Table.Columns.Remove("LUNCHHOURSMINS");
                }

                if (dsEmp.Tables[0].DefaultView.Table.Columns.Contains("WEEKDAY_WORKHRS"))
                {
                    dsEmp.Tables[0].DefaultView.Table.Columns.Remove("WEEKDAY_WORKHRS");
                }

                if (dsEmp.Tables[0].DefaultView.Table.Columns.Contains("WEEKNUMBER"))
                {
                    dsEmp.Tables[0].DefaultView.Table.Columns.Remove("WEEKNUMBER");
                }

                if (dsEmp.Tables[0].DefaultView.Table.Columns.Contains("FNATTENDANCECODE"))
                {
                    dsEmp.Tables[0].DefaultView.Table.Columns.Remove("FNATTENDANCECODE");
                }

                if (dsEmp.Tables[0].DefaultView.Table.Columns.Contains("ANATTENDANCECODE"))
                {
                    dsEmp.Tables[0].DefaultView.Table.Columns.Remove("ANATTENDANCECODE");
                }

                if (dsEmp.Tables[0].DefaultView.Table.Columns.Contains("DESIGNATION"))
                {
                    dsEmp.Tables[0].DefaultView.Table.Columns.Remove("DESIGNATION");
                }

                if (dsEmp.Tables[0].DefaultView.Table.Columns.Contains("processDate"))
                {
                    dsEmp.Tables[0].DefaultView.Table.Columns.Remove("processDate");
                }

                if (dsEmp.Tables[0].DefaultView.Table.Columns.Contains("processDay"))
                {
                    dsEmp.Tables[0].DefaultView.Table.Columns.Remove("processDay");
                }

                if (dsEmp.Tables[0].DefaultView.Table.Columns.Contains("processMonth"))
                {
                    dsEmp.Tables[0].DefaultView.Table.Columns.Remove("processMonth");
                }

                if (dsEmp.Tables[0].DefaultView.Table.Columns.Contains("OVERTIME"))
                {
                    dsEmp.Tables[0].DefaultView.Table.Columns.Remove("OVERTIME");
                }

                if (dsEmp.Tables[0].DefaultView.Table.Columns.Contains("BRANCHNAME"))
                {
                    dsEmp.Tables[0].DefaultView.Table.Columns["BRANCHNAME"].ColumnName = "Level";
                }

                // FirstSession becomes Attendance. GenerateExcelHeaders has no ATTENDANCE case, so
                // that word itself becomes the caption.
                if (dsEmp.Tables[0].DefaultView.Table.Columns.Contains("FirstSession"))
                {
                    dsEmp.Tables[0].DefaultView.Table.Columns["FirstSession"].ColumnName = "Attendance";
                }
                if (dsEmp.Tables[0].DefaultView.Table.Columns.Contains("NORMOT"))
                {
                    dsEmp.Tables[0].DefaultView.Table.Columns.Remove("NORMOT");
                }
                // MonthNo is removed through Columns directly, the same collection the
                // DefaultView.Table calls above work on.
                if (dsEmp.Tables[0].Columns.Contains("MonthNo"))
                {
                    dsEmp.Tables[0].Columns.Remove("MonthNo");
                }

                break;

            // Builds a new table of string columns in a fixed order and copies every source row
            // into it, so the export layout does not depend on the order or types of the source
            // columns. Level column names come from the first row: a blank Level4Name, Level3Name
            // or Level2Name falls back to Sections, Department or Unit.
            case "MonthlyDetailedAttendance":
            if (dsEmp != null && dsEmp.Tables.Count > 0 && dsEmp.Tables[0].Rows.Count > 0)
            {
                DataTable dtMonthlyDetailedAttendance = new DataTable();
                // Columns["EmpType"].ToString() yields the column's name when it has no
                // expression, so this column is called EmpType, the key the row copy below writes
                // to. A source without EmpType makes the indexer return null, and ToString then
                // throws NullReferenceException.
                dtMonthlyDetailedAttendance.Columns.Add(dsEmp.Tables[0].Columns["EmpType"].ToString(), typeof(string));
                dtMonthlyDetailedAttendance.Columns.Add("Employee ID", typeof(string));
                dtMonthlyDetailedAttendance.Columns.Add("Employee Name", typeof(string));

                // The level names are read from the first row only and applied to all rows. If two
                // level names are equal, or a level name equals a fixed name such as Employee ID
                // or STATUS, Columns.Add throws DuplicateNameException.
                if (dsEmp.Tables[0].Rows[0]["Level4Name"].ToString() == "")
                {
                    dtMonthlyDetailedAttendance.Columns.Add("Sections", typeof(string));
                }
                else
                    dtMonthlyDetailedAttendance.Columns.Add(dsEmp.Tables[0].Rows[0]["Level4Name"].ToString(), typeof(string));

                if (dsEmp.Tables[0].Rows[0]["Level3Name"].ToString() == "")
                {
                    dtMonthlyDetailedAttendance.Columns.Add("Department", typeof(string));
                }
                else
                    dtMonthlyDetailedAttendance.Columns.Add(dsEmp.Tables[0].Rows[0]["Level3Name"].ToString(), typeof(string));

                if (dsEmp.Tables[0].Rows[0]["Level2Name"].ToString() == "")
                {
                    dtMonthlyDetailedAttendance.Columns.Add("Unit", typeof(string));
                }
                else
                    dtMonthlyDetailedAttendance.Columns.Add(dsEmp.Tables[0].Rows[0]["Level2Name"].ToString(), typeof(string));

                dtMonthlyDetailedAttendance.Columns.Add("Line Manager", typeof(string));
                // Schedule and DATE take their names from the source columns in the same way as
                // EmpType, and the copy below writes to dr["Schedule"] and dr["DATE"] under
                // exactly those names.
                dtMonthlyDetailedAttendance.Columns.Add(dsEmp.Tables[0].Columns["Schedule"].ToString(), typeof(string));
                dtMonthlyDetailedAttendance.Columns.Add("Day", typeof(string));
                dtMonthlyDetailedAttendance.Columns.Add(dsEmp.Tables[0].Columns["DATE"].ToString(), typeof(string));
                dtMonthlyDetailedAttendance.Columns.Add("STATUS", typeof(string));
                dtMonthlyDetailedAttendance.Columns.Add("Time IN", typeof(string));
                dtMonthlyDetailedAttendance.Columns.Add("Time Out", typeof(string));
                dtMonthlyDetailedAttendance.Columns.Add("Late IN", typeof(string));
                dtMonthlyDetailedAttendance.Columns.Add("Early Out", typeof(string));
                dtMonthlyDetailedAttendance.Columns.Add("Worked Hours", typeof(string));
                dtMonthlyDetailedAttendance.Columns.Add("Required Hours", typeof(string));
                dtMonthlyDetailedAttendance.Columns.Add("Missed Hours", typeof(string));
                dtMonthlyDetailedAttendance.Columns.Add("Extra Hours", typeof(string));
                dtMonthlyDetailedAttendance.Columns.Add("Buffer Balance", typeof(string));
     
                // Each value is copied with ToString, so dates and numbers arrive as text in the
                // current culture's format and DBNull values as empty strings. A source row
                // lacking any of the read columns makes the row indexer throw ArgumentException.
                foreach (DataRow item in dsEmp.Tables[0].Rows)
                {
                    DataRow dr = dtMonthlyDetailedAttendance.NewRow();
                    dr["EmpType"] = item["EmpType"].ToString();
                    dr["Employee ID"] = item["EMPLOYEE_ID"].ToString();
                    dr["Employee Name"] = item["EMPNAME"].ToString();

                    // The same first-row test picks the target column on each row, so the writes
                    // always hit a column created above.
                    if (dsEmp.Tables[0].Rows[0]["Level4Name"].ToString() == "")
                    {
                        dr["Sections"] = Convert.ToString(item["Level4Details"]);
                    }
                    else
                        dr[dsEmp.Tables[0].Rows[0]["Level4Name"].ToString()] = item["Level4Details"].ToString();

                    if (dsEmp.Tables[0].Rows[0]["Level3Name"].ToString() == "")
                    {
                        dr["Department"] = item["Level3Details"].ToString();
                    }
                    else
                        dr[dsEmp.Tables[0].Rows[0]["Level3Name"].ToString()] = item["Level3Details"].ToString();

                    if (dsEmp.Tables[0].Rows[0]["Level2Name"].ToString() == "")
                    {
                        dr["Unit"] = item["Level2Details"].ToString();
                    }
                    else
                        dr[dsEmp.Tables[0].Rows[0]["Level2Name"].ToString()] = item["Level2Details"].ToString();
                   
                    dr["Line Manager"] = item["LineManager"].ToString();
                    dr["Schedule"] = item["Schedule"].ToString();
                    dr["Day"] = item["Day_Name"].ToString();
                    dr["DATE"] = item["DATE"].ToString();
                    dr["STATUS"] = item["STATUS"].ToString();
                    dr["Time IN"] = item["INTIME"].ToString();
                    dr["Time Out"] = item["OUTTIME"].ToString();
                    dr["Late IN"] = item["LATEIN"].ToString();
                    dr["Early Out"] = item["EARLYOUT"].ToString();
                    dr["Worked Hours"] = item["HRSWORK"].ToString();
                    dr["Required Hours"] = item["Req_Hours"].ToString();
                    dr["Missed Hours"] = item["MissedHours"].ToString();
                    dr["Extra Hours"] = item["ExtraHours"].ToString();
                    dr["Buffer Balance"] = item["BufferBalance"].ToString();
                    dtMonthlyDetailedAttendance.Rows.Add(dr);
                }

                // Clear empties the old table, RemoveAt drops it and Add appends the new one. With
                // a single table in the set, the new table becomes Tables[0], which the export
                // reads when rptoption is 0.
                dsEmp.Tables[0].Clear();
                dsEmp.Tables.RemoveAt(0);
                dsEmp.Tables.Add(dtMonthlyDetailedAttendance);
            }

            break;

            // When the first table has rows, Peocess_Rec_ID, Gender, LateInMins and format are
            // removed, and the remaining columns are captioned by GenerateExcelHeaders.
            case "LateEntry":

                if (dsEmp.Tables.Count > 0 && dsEmp.Tables[0].Rows.Count > 0)
                {
                    if (dsEmp.Tables[0].Columns.Contains("Peocess_Rec_ID"))
                        dsEmp.Tables[0].Columns.Remove("Peocess_Rec_ID");

                    if (dsEmp.Tables[0].Columns.Contains("Gender"))
                        dsEmp.Tables[0].Columns.Remove("Gender");

                    if (dsEmp.Tables[0].Columns.Contains("LateInMins"))
                        dsEmp.Tables[0].Columns.Remove("LateInMins");

                    if (dsEmp.Tables[0].Columns.Contains("format"))
                        dsEmp.Tables[0].Columns.Remove("format");
                }

                break;

            // After these removals, the data loop keeps only indexes 0 to 5 of what remains.
            case "Punctuality":

                if (dsEmp.Tables.Count > 0 && dsEmp.Tables[0].Rows.Count > 0)
                {
                    if (dsEmp.Tables[0].Columns.Contains("shift_shortName"))
                        dsEmp.Tables[0].Columns.Remove("shift_shortName");

                    if (dsEmp.Tables[0].Columns.Contains("shift_Id"))
                        dsEmp.Tables[0].Columns.Remove("shift_Id");

                    if (dsEmp.Tables[0].Columns.Contains("Level Name"))
                        dsEmp.Tables[0].Columns.Remove("Level Name");

                    if (dsEmp.Tables[0].Columns.Contains("TitleName"))
                        dsEmp.Tables[0].Columns.Remove("TitleName");

                    if (dsEmp.Tables[0].Columns.Contains("format"))
                        dsEmp.Tables[0].Columns.Remove("format");
                }

                break;

            // This case runs on the unrenamed name. The exports rename EarlyExit to Early Exit
            // only after this method returns, so this case label and the caps use different
            // spellings.
            case "EarlyExit":

                if (dsEmp.Tables.Count > 0 && dsEmp.Tables[0].Rows.Count > 0)
                {
                    if (dsEmp.Tables[0].Columns.Contains("Process_Rec_ID"))
                        dsEmp.Tables[0].Columns.Remove("Process_Rec_ID");

                    if (dsEmp.Tables[0].Columns.Contains("Gender"))
                        dsEmp.Tables[0].Columns.Remove("Gender");

                    if (dsEmp.Tables[0].Columns.Contains("LevelId"))
                        dsEmp.Tables[0].Columns.Remove("LevelId");

                    if (dsEmp.Tables[0].Columns.Contains("format"))
                        dsEmp.Tables[0].Columns.Remove("format");

                    if (dsEmp.Tables[0].Columns.Contains("shift_id"))
                        dsEmp.Tables[0].Columns.Remove("shift_id");

                    if (dsEmp.Tables[0].Columns.Contains("EarlyOutMins"))
                        dsEmp.Tables[0].Columns.Remove("EarlyOutMins");
                }

                break;


            // The renames line up with GenerateExcelHeaders: Out Date is captioned Out Date, Out
            // Time becomes Time Out and Level Name becomes " Level Name". Entry Date has no case,
            // so it is written as it stands.
            case "OnDutyEntry":
            case "OnDuty":

                if (dsEmp.Tables.Count > 0 && dsEmp.Tables[0].Rows.Count > 0)
                {
                    if (dsEmp.Tables[0].Columns.Contains("Gender"))
                        dsEmp.Tables[0].Columns.Remove("Gender");

                    if (dsEmp.Tables[0].Columns.Contains("Onduty_ID"))
                        dsEmp.Tables[0].Columns.Remove("Onduty_ID");

                    if (dsEmp.Tables[0].Columns.Contains("name"))
                        dsEmp.Tables[0].Columns["name"].ColumnName = "Level Name";

                    if (dsEmp.Tables[0].Columns.Contains("Onduty_ToDate"))
                        dsEmp.Tables[0].Columns["Onduty_ToDate"].ColumnName = "Out Date";

                    if (dsEmp.Tables[0].Columns.Contains("Onduty_ToTime"))
                        dsEmp.Tables[0].Columns["Onduty_ToTime"].ColumnName = "Out Time";

                    if (dsEmp.Tables[0].Columns.Contains("Onduty_EntryDate"))
                        dsEmp.Tables[0].Columns["Onduty_EntryDate"].ColumnName = "Entry Date";
                }

                break;

            // This assumes a first table exists; only its row count is checked.
            case "ShiftNotAllocated":

                if (dsEmp.Tables[0].Rows.Count > 0)
                {
                    if (dsEmp.Tables[0].Columns.Contains("TotalMinsWorked"))
                        dsEmp.Tables[0].Columns.Remove("TotalMinsWorked");

                    if (dsEmp.Tables[0].Columns.Contains("TotalLessMins"))
                        dsEmp.Tables[0].Columns.Remove("TotalLessMins");

                    if (dsEmp.Tables[0].Columns.Contains("SHIFT_SHORTNAME"))
                        dsEmp.Tables[0].Columns.Remove("SHIFT_SHORTNAME");

                    if (dsEmp.Tables[0].Columns.Contains("Gender"))
                        dsEmp.Tables[0].Columns.Remove("Gender");

                    if (dsEmp.Tables[0].Columns.Contains("TOTALMINSALLOCATED"))
                        dsEmp.Tables[0].Columns.Remove("TOTALMINSALLOCATED");

                    if (dsEmp.Tables[0].Columns.Contains("BRANCHNAME"))
                        dsEmp.Tables[0].Columns.Remove("BRANCHNAME");

                }

                break;

            // After these renames the captions come out as " Employee ID", Time In, Time Out and "
            // Level Name" is not used, because Level Name becomes Level, which has no case and is
            // written raw, as is Shift Date.
            case "Discrepancy":
                if (dsEmp.Tables[0].Rows.Count > 0)
                {
                    if (dsEmp.Tables[0].Columns.Contains("clk_id"))
                        dsEmp.Tables[0].Columns.Remove("clk_id");

                    if (dsEmp.Tables[0].Columns.Contains("clk_EmpId"))
                        dsEmp.Tables[0].Columns["clk_EmpId"].ColumnName = "Employee ID";

                    if (dsEmp.Tables[0].Columns.Contains("clk_InTime"))
                        dsEmp.Tables[0].Columns["clk_InTime"].ColumnName = "In Time";

                    if (dsEmp.Tables[0].Columns.Contains("clk_OutTime"))
                        dsEmp.Tables[0].Columns["clk_OutTime"].ColumnName = "Out Time";

                    if (dsEmp.Tables[0].Columns.Contains("ClockDate"))
                        dsEmp.Tables[0].Columns["ClockDate"].ColumnName = "Shift Date";

                    if (dsEmp.Tables[0].Columns.Contains("format"))
                        dsEmp.Tables[0].Columns.Remove("format");

                    if (dsEmp.Tables[0].Columns.Contains("Gender"))
                        dsEmp.Tables[0].Columns.Remove("Gender");

                    if (dsEmp.Tables[0].Columns.Contains("Level Name"))
                        dsEmp.Tables[0].Columns["Level Name"].ColumnName = "Level";

                }

                break;

            // Uses the same removal list as MonthlyAttendance and Present, but guarded by table
            // and row checks. It also removes MonthNo and renames FirstSession to Attendance.
            case "Attendance Summary":

                if (dsEmp.Tables.Count > 0 && dsEmp.Tables[0].Rows.Count > 0)
                {

                    if (dsEmp.Tables[0].Columns.Contains("EARLYOUT1"))
                        dsEmp.Tables[0].Columns.Remove("EARLYOUT1");

                    if (dsEmp.Tables[0].Columns.Contains("LATEIN1"))
                        dsEmp.Tables[0].Columns.Remove("LATEIN1");

                    if (dsEmp.Tables[0].Columns.Contains("NORMOT1"))
                        dsEmp.Tables[0].Columns.Remove("NORMOT1");

                    if (dsEmp.Tables[0].Columns.Contains("OFFOT1"))
                        dsEmp.Tables[0].Columns.Remove("OFFOT1");

                    if (dsEmp.Tables[0].Columns.Contains("HOLOT1"))
                        dsEmp.Tables[0].Columns.Remove("HOLOT1");

                    if (dsEmp.Tables[0].Columns.Contains("Intime1"))
                        dsEmp.Tables[0].Columns.Remove("Intime1");

                    if (dsEmp.Tables[0].Columns.Contains("Intime2"))
                        dsEmp.Tables[0].Columns.Remove("Intime2");

                    if (dsEmp.Tables[0].Columns.Contains("Intime3"))
                        dsEmp.Tables[0].Columns.Remove("Intime3");

                    if (dsEmp.Tables[0].Columns.Contains("Intime4"))
                        dsEmp.Tables[0].Columns.Remove("Intime4");

                    if (dsEmp.Tables[0].Columns.Contains("OutTime1"))
                        dsEmp.Tables[0].Columns.Remove("OutTime1");

                    if (dsEmp.Tables[0].Columns.Contains("OutTime2"))
                        dsEmp.Tables[0].Columns.Remove("OutTime2");

                    if (dsEmp.Tables[0].Columns.Contains("OutTime3"))
                        dsEmp.Tables[0].Columns.Remove("OutTime3");

                    if (dsEmp.Tables[0].Columns.Contains("OutTime4"))
                        dsEmp.Tables[0].Columns.Remove("OutTime4");

                    if (dsEmp.Tables[0].Columns.Contains("OutTime5"))
                        dsEmp.Tables[0].Columns.Remove("OutTime5");

                    if (dsEmp.Tables[0].Columns.Contains("AcutalWorkedHours"))
                        dsEmp.Tables[0].Columns.Remove("AcutalWorkedHours");

                    if (dsEmp.Tables[0].Columns.Contains("Intime5"))
                        dsEmp.Tables[0].Columns.Remove("Intime5");

                    if (dsEmp.Tables[0].Columns.Contains("Department"))
                        dsEmp.Tables[0].Columns.Remove("Department");

                    if (dsEmp.Tables[0].Columns.Contains("SECONDSESSION"))
                        dsEmp.Tables[0].Columns.Remove("SECONDSESSION");

                    if (dsEmp.Tables[0].Columns.Contains("BREAKHOURS"))
                        dsEmp.Tables[0].Columns.Remove("BREAKHOURS");

                    if (dsEmp.Tables[0].Columns.Contains("LUNCHHOURS"))
                        dsEmp.Tables[0].Columns.Remove("LUNCHHOURS");

                    if (dsEmp.Tables[0].Columns.Contains("BRANCHNAME"))
                        dsEmp.Tables[0].Columns.Remove("BRANCHNAME");

                    if (dsEmp.Tables[0].DefaultView.Table.Columns.Contains("NORMOT"))
                        dsEmp.Tables[0].DefaultView.Table.Columns.Remove("NORMOT");

                    if (dsEmp.Tables[0].Columns.Contains("SPEC_NormOT1"))
                        dsEmp.Tables[0].Columns.Remove("SPEC_NormOT1");

                    if (dsEmp.Tables[0].Columns.Contains("SPEC_NormOT2"))
                        dsEmp.Tables[0].Columns.Remove("SPEC_NormOT2");

                    if (dsEmp.Tables[0].Columns.Contains("OFFOT"))
                        dsEmp.Tables[0].Columns.Remove("OFFOT");

                    if (dsEmp.Tables[0].Columns.Contains("SPEC_OffOT1"))
                        dsEmp.Tables[0].Columns.Remove("SPEC_OffOT1");

                    if (dsEmp.Tables[0].Columns.Contains("SPEC_OffOT2"))
                        dsEmp.Tables[0].Columns.Remove("SPEC_OffOT2");

                    if (dsEmp.Tables[0].Columns.Contains("HOLOT"))
                        dsEmp.Tables[0].Columns.Remove("HOLOT");

                    if (dsEmp.Tables[0].Columns.Contains("SPEC_HOLOT1"))
                        dsEmp.Tables[0].Columns.Remove("SPEC_HOLOT1");

                    if (dsEmp.Tables[0].Columns.Contains("SPEC_HOLOT2"))
                        dsEmp.Tables[0].Columns.Remove("SPEC_HOLOT2");

                    if (dsEmp.Tables[0].Columns.Contains("SUPPOSEDWORKHOURS"))
                        dsEmp.Tables[0].Columns.Remove("SUPPOSEDWORKHOURS");

                    if (dsEmp.Tables[0].Columns.Contains("TOTALMINSWORKED"))
                        dsEmp.Tables[0].Columns.Remove("TOTALMINSWORKED");

                    if (dsEmp.Tables[0].Columns.Contains("StatusCode"))
                        dsEmp.Tables[0].Columns.Remove("StatusCode");

                    if (dsEmp.Tables[0].Columns.Contains("NORMOTMIN"))
                        dsEmp.Tables[0].Columns.Remove("NORMOTMIN");

                    if (dsEmp.Tables[0].Columns.Contains("OFFOTMIN"))
                        dsEmp.Tables[0].Columns.Remove("OFFOTMIN");

                    if (dsEmp.Tables[0].Columns.Contains("HOLOTMIN"))
                        dsEmp.Tables[0].Columns.Remove("HOLOTMIN");

                    if (dsEmp.Tables[0].Columns.Contains("LATEINMIN"))
                        dsEmp.Tables[0].Columns.Remove("LATEINMIN");

                    if (dsEmp.Tables[0].Columns.Contains("EARLYOUTMIN"))
                        dsEmp.Tables[0].Columns.Remove("EARLYOUTMIN");

                    if (dsEmp.Tables[0].Columns.Contains("TOTDEFWORKHRS"))
                        dsEmp.Tables[0].Columns.Remove("TOTDEFWORKHRS");

                    if (dsEmp.Tables[0].Columns.Contains("TOTSUPWORKHRS"))
                        dsEmp.Tables[0].Columns.Remove("TOTSUPWORKHRS");

                    if (dsEmp.Tables[0].Columns.Contains("OVERTIMESTATUS"))
                        dsEmp.Tables[0].Columns.Remove("OVERTIMESTATUS");

                    if (dsEmp.Tables[0].Columns.Contains("NIGHTORMORN"))
                        dsEmp.Tables[0].Columns.Remove("NIGHTORMORN");

                    if (dsEmp.Tables[0].Columns.Contains("LUNCHINTIME"))
                        dsEmp.Tables[0].Columns.Remove("LUNCHINTIME");

                    if (dsEmp.Tables[0].Columns.Contains("LUNCHOUTTIME"))
                        dsEmp.Tables[0].Columns.Remove("LUNCHOUTTIME");

                    if (dsEmp.Tables[0].Columns.Contains("INNOTATION"))
                        dsEmp.Tables[0].Columns.Remove("INNOTATION");

                    if (dsEmp.Tables[0].Columns.Contains("OUTNOTATION"))
                        dsEmp.Tables[0].Columns.Remove("OUTNOTATION");

                    if (dsEmp.Tables[0].Columns.Contains("SHIFT_STARTTIME"))
                        dsEmp.Tables[0].Columns.Remove("SHIFT_STARTTIME");

                    if (dsEmp.Tables[0].Columns.Contains("SHIFT_ENDTIME"))
                        dsEmp.Tables[0].Columns.Remove("SHIFT_ENDTIME");

                    if (dsEmp.Tables[0].Columns.Contains("BREAKHOURSMINS"))
                        dsEmp.Tables[0].Columns.Remove("BREAKHOURSMINS");

                    if (dsEmp.Tables[0].Columns.Contains("LUNCHHOURSMINS"))
                        dsEmp.Tables[0].Columns.Remove("LUNCHHOURSMINS");

                    if (dsEmp.Tables[0].Columns.Contains("WEEKDAY_WORKHRS"))
                        dsEmp.Tables[0].Columns.Remove("WEEKDAY_WORKHRS");

                    if (dsEmp.Tables[0].Columns.Contains("WEEKNUMBER"))
                        dsEmp.Tables[0].Columns.Remove("WEEKNUMBER");

                    if (dsEmp.Tables[0].Columns.Contains("FNATTENDANCECODE"))
                        dsEmp.Tables[0].Columns.Remove("FNATTENDANCECODE");

                    if (dsEmp.Tables[0].Columns.Contains("ANATTENDANCECODE"))
                        dsEmp.Tables[0].Columns.Remove("ANATTENDANCECODE");

                    if (dsEmp.Tables[0].Columns.Contains("DESIGNATION"))
                        dsEmp.Tables[0].Columns.Remove("DESIGNATION");

                    if (dsEmp.Tables[0].Columns.Contains("processDate"))
                        dsEmp.Tables[0].Columns.Remove("processDate");

                    if (dsEmp.Tables[0].Columns.Contains("processDay"))
                        dsEmp.Tables[0].Columns.Remove("processDay");

                    if (dsEmp.Tables[0].Columns.Contains("processMonth"))
                        dsEmp.Tables[0].Columns.Remove("processMonth");

                    if (dsEmp.Tables[0].Columns.Contains("OVERTIME"))
                        dsEmp.Tables[0].Columns.Remove("OVERTIME");

                    if (dsEmp.Tables[0].Columns.Contains("MonthNo"))
                        dsEmp.Tables[0].Columns.Remove("MonthNo");

                    if (dsEmp.Tables[0].Columns.Contains("BRANCHNAME"))
                        dsEmp.Tables[0].Columns["BRANCHNAME"].ColumnName = "Level";

                    if (dsEmp.Tables[0].DefaultView.Table.Columns.Contains("FirstSession"))
                        dsEmp.Tables[0].DefaultView.Table.Columns["FirstSession"].ColumnName = "Attendance";
                }

                break;
            // Rebuilds the table into 18 string columns: two identity columns, three level columns
            // named as in MonthlyDetailedAttendance, and 13 fixed swipe columns read by the same
            // names from the source. Each source row must hold every one of these columns, or the
            // row indexer throws ArgumentException.
            case "All Swipes":
                if (dsEmp != null && dsEmp.Tables.Count > 0 && dsEmp.Tables[0].Rows.Count > 0)
                {
                    DataTable dtAllSwipesExcel = new DataTable();
                    dtAllSwipesExcel.Columns.Add("Employee ID", typeof(string));
                    dtAllSwipesExcel.Columns.Add("Employee Name", typeof(string));

                    if (dsEmp.Tables[0].Rows[0]["Level4Name"].ToString() == "")
                    {
                        dtAllSwipesExcel.Columns.Add("Sections", typeof(string));
                    }
                    else
                        dtAllSwipesExcel.Columns.Add(dsEmp.Tables[0].Rows[0]["Level4Name"].ToString(), typeof(string));

                    if (dsEmp.Tables[0].Rows[0]["Level3Name"].ToString() == "")
                    {
                        dtAllSwipesExcel.Columns.Add("Department", typeof(string));
                    }
                    else
                        dtAllSwipesExcel.Columns.Add(dsEmp.Tables[0].Rows[0]["Level3Name"].ToString(), typeof(string));

                    if (dsEmp.Tables[0].Rows[0]["Level2Name"].ToString() == "")
                    {
                        dtAllSwipesExcel.Columns.Add("Unit", typeof(string));
                    }
                    else
                        dtAllSwipesExcel.Columns.Add(dsEmp.Tables[0].Rows[0]["Level2Name"].ToString(), typeof(string));

                    dtAllSwipesExcel.Columns.Add("Designation", typeof(string));
                    dtAllSwipesExcel.Columns.Add("Gender", typeof(string));
                    dtAllSwipesExcel.Columns.Add("Date", typeof(string));
                    dtAllSwipesExcel.Columns.Add("In Reader ID", typeof(string));
                    dtAllSwipesExcel.Columns.Add("In Punch Type", typeof(string));
                    dtAllSwipesExcel.Columns.Add("In Date", typeof(string));
                    dtAllSwipesExcel.Columns.Add("In Time", typeof(string));
                    dtAllSwipesExcel.Columns.Add("Out Reader ID", typeof(string));
                    dtAllSwipesExcel.Columns.Add("Out Punch Type", typeof(string));
                    dtAllSwipesExcel.Columns.Add("Out Date", typeof(string));
                    dtAllSwipesExcel.Columns.Add("Out Time", typeof(string));
                    dtAllSwipesExcel.Columns.Add("Shift_ShortName", typeof(string));
                    dtAllSwipesExcel.Columns.Add("Remarks", typeof(string));

                    foreach (System.Data.DataRow item in dsEmp.Tables[0].Rows)
                    {
                        DataRow dr = dtAllSwipesExcel.NewRow();
                        dr["Employee ID"] = item["Employee ID"].ToString();
                        dr["Employee Name"] = item["Employee Name"].ToString();

                        if (dsEmp.Tables[0].Rows[0]["Level4Name"].ToString() == "")
                        {
                            dr["Sections"] = Convert.ToString(item["Level4Details"]);
                        }
                        else
                            dr[dsEmp.Tables[0].Rows[0]["Level4Name"].ToString()] = item["Level4Details"].ToString();

                        if (dsEmp.Tables[0].Rows[0]["Level3Name"].ToString() == "")
                        {
                            dr["Department"] = item["Level3Details"].ToString();
                        }
                        else
                            dr[dsEmp.Tables[0].Rows[0]["Level3Name"].ToString()] = item["Level3Details"].ToString();

                        if (dsEmp.Tables[0].Rows[0]["Level2Name"].ToString() == "")
                        {
                            dr["Unit"] = item["Level2Details"].ToString();
                        }
                        else
                            dr[dsEmp.Tables[0].Rows[0]["Level2Name"].ToString()] = item["Level2Details"].ToString();

                        dr["Designation"] = item["Designation"].ToString();
                        dr["Gender"] = item["Gender"].ToString();
                        dr["Date"] = item["Date"].ToString();
                        dr["In Reader ID"] = item["In Reader ID"].ToString();
                        dr["In Punch Type"] = item["In Punch Type"].ToString();
                        dr["In Date"] = item["In Date"].ToString();
                        dr["In Time"] = item["In Time"].ToString();
                        dr["Out Reader ID"] = item["Out Reader ID"].ToString();
                        dr["Out Punch Type"] = item["Out Punch Type"].ToString();
                        dr["Out Date"] = item["Out Date"].ToString();
                        dr["Out Time"] = item["Out Time"].ToString();
                        dr["Shift_ShortName"] = item["Shift_ShortName"].ToString();
                        dr["Remarks"] = item["Remarks"].ToString();
                        dtAllSwipesExcel.Rows.Add(dr);
                    }

                    // As for MonthlyDetailedAttendance, the rebuilt table replaces the old one and
                    // sits at Tables[0] only when it is the only table.
                    dsEmp.Tables[0].Clear();
                    dsEmp.Tables.RemoveAt(0);
                    dsEmp.Tables.Add(dtAllSwipesExcel);
                }

                break;
        }

        return dsEmp;
    }

    /// <summary>
    /// Maps report titles, written with spaces, to a fixed colspan for the title rows. 9 is both
    /// the default and the value the export methods replace with the column count plus one. It runs
    /// before the title renames, so compact names such as EarlyExit fall to the default.
    /// </summary>
    private static int GetColspanValue(string rptName)
    {
        int ColSpanValue = 9;
        switch (rptName)
        {
            // Less Hours Worked - Summary spans 10 cells, one more than the default, so it is not
            // replaced by the table width.
            case "Less Hours Worked - Summary":
                
                ColSpanValue = 10;
                break;

            case "All Swipes":
                ColSpanValue = 17;
                break;

            // The three named All Swipes variants below span 14, while All Swipes Report Without
            // Matched Punches spans 16 and plain All Swipes 17.
            case "All Swipes First and Last Punch Details":

            case "All Swipes Report With Matched Punches":
            case "Other All Swipes Details":
                ColSpanValue = 14;
                break;
            case "All Swipes Report Without Matched Punches":

                ColSpanValue = 16;
                break;

            case "Labour - Monthly Attendance":
                ColSpanValue = 17;
                break;

            case "General Monthly":
                ColSpanValue = 14;
                break;

            case "Raw Data":
                ColSpanValue = 8;
                break;

            case "Worked Days":
            case "Punctuality":
                ColSpanValue = 7;
                break;

            // Less Hours Worked - Detail, Early Exit, Early Entry and both Daily Wages Penalty
            // reports all span 11 cells.
            case "Less Hours Worked - Detail":
            case "Early Exit":
            case "Early Entry":
            case "Daily Wages Penalty Detail":
            case "Daily Wages Penalty Summary":
                ColSpanValue = 11;
                break;

            // OverTimeSanction gets 30, but its export writes no title rows, so this width is not
            // applied to any cell.
            case "OverTimeSanction":
                ColSpanValue = 30;
                break;
        }

        return ColSpanValue;
    }

    /// <summary>
    /// Writes one caption cell for a column, chosen by the upper-cased column name: a fixed text, a
    /// label's Text, or a level field name from Session. With no matching case or an empty chosen
    /// text, the raw column name is written at 100px. Captions equal to Unit or Department get
    /// 100px and all others 150px; each cell starts with a space.
    /// </summary>
    private void GenerateExcelHeaders(DataColumn dc)
    {
        string headerText = "";
        switch (dc.ColumnName.ToUpper())
        {
            // Allowance captions come from labels, and an empty label Text falls through to the
            // raw-name branch.
            case "SHIFT_ALLOW":
                headerText = Convert.ToString(lblshift.Text);
                break;

            case "FOOD_ALLOW":
                headerText = Convert.ToString(lblfood.Text);
                break;

            case "MEAL_ALLOW":
                headerText = Convert.ToString(lblmeal.Text);
                break;

            case "SH_ALLOW":
                headerText = Convert.ToString(lblSH.Text);
                break;

            case "MONTH OF DEDUCTION":
                headerText = "Month";
                break;

            case "TOTALLATEIN":
                headerText = "Late Hours";
                break;

            case "TOTALEARLYOUT":
                headerText = "Early Exit Hours";
                break;

            case "LATEINDEDUCTION":
            case "EARLYOUTDEDUCTION":
                headerText = "Deduction Wages";
                break;

            // Some captions start with a space and the write adds another, so " Sl.No." appears
            // with two leading spaces.
            case "SLNO":
                headerText = " Sl.No.";
                break;

            case "EMPLOYEE NAME":
            case "EMPNAME":
            case "EMPLOYEENAME":
            case "EMPLOYEE_FIRSTNAME":
            case "EMPLOYEE_NAME":
                headerText = "Employee Name";
                break;

            // Six spellings of the employee identifier share one caption.
            case "EMPLOYEE ID":
            case "EMPLOYEE_ID":
            case "EMPLOYEE_CODE_ID":
            case "CARDNO":
            case "ONDUTY_EMPLOYEE_ID":
            case "MANUALTIMEENTRY_EMPLOYEE_ID":
                headerText = " Employee ID";
                break;

            case "DESIGNATION":
            case "TITLENAME":
                headerText = " Designation";
                break;

            case "LEVEL NAME":
            case "BRANCHNAME":
            case "LEVELNAME":
            case "DEPTNAME":
                headerText = " Level Name";
                break;

            case "SHIFTOUT":
                headerText = "Shift Out Time";
                break;


            case "EARLYOUT":
            case "EARLYBY":
                headerText = "Early";
                break;

            case "GENDER":
                headerText = "Gender";
                break;

            case "TOTAL DAYS WORKED":
                headerText = "Total Days Worked (Present)";
                break;

            // Each short-name spelling, SSN itself included, is captioned SSN.
            case "SHIFT_SHORTNAME":
            case "SHFTSHRTNAME":
            case "SHIFT_SHARTNAME":
            case "SSN":
                headerText = "SSN";
                break;

            case "DATE":
                headerText = "Date";
                break;

            case "IN READER ID":
                headerText = "In ReaderID";
                break;

            case "IN DATE":
            case "INDATE":
            case "MANUALTIMEENTRY_INDATE":
                headerText = "In Date";
                break;

            case "IN TIME":
            case "INTIME":
            case "MANUALTIMEENTRY_INTIME":
                headerText = "Time In";
                break;

            case "IN PUNCH TYPE":
            case "CLK_INPUNCHTYPE":
                headerText = "In Punch Type";
                break;

            case "OUT PUNCH TYPE":
            case "CLK_OUTPUNCHTYPE":
                headerText = "Out Punch Type";
                break;

            case "OUT READER ID":
                headerText = "Out ReaderID";
                break;

            case "OUT DATE":
            case "MANUALTIMEENTRY_OUTDATE":
            case "OUTDATE":
            case "ONDUTY_TODATE":
                headerText = "Out Date";
                break;

            case "OUT TIME":
            case "OUTTIME":
            case "ONDUTY_TOTIME":
            case "MANUALTIMEENTRY_OUTTIME":
                headerText = "Time Out";
                break;

            case "REMARKS":
                headerText = "Remarks";
                break;

            case "HRSWORK":
                headerText = "Worked Hours";
                break;

            case "EXCESS":
                headerText = "Excess / Discrepancy Hours(hh:mm)";
                break;

            case "TERMINAL_NAME":
                headerText = "Terminal ID";
                break;

            case "SHIFT_TOTALWORKINGHOURS":
                headerText = "Defined Work Hours";
                break;

            case "TOTALLESSHRS":
                headerText = "Less Hours";
                break;

            case "PUNCHDATE":
                headerText = "Punch Date";
                break;

            case "PUNCHTIME":
                headerText = "Punch Time";
                break;

            case "PUNCHTYPE":
                headerText = "Punch Type (Value)";
                break;

            case "PROCESS":
            case "ONDUTY_STATUS":
            case "MANUALTIMEENTRY_STATUS":
            case "OVERTIMESTATUS":
                headerText = "Status";
                break;


            case "BREAKHOURS":
                headerText = "TBH";
                break;


            case "LUNCHHOURS":
                headerText = "TLH";
                break;

            case "OVERTIMEHOURS":
                headerText = "OT";
                break;

            case "LATEIN":
                headerText = "Late";
                break;

            case "FIRSTSESSION":
            case "FIRST SESSION":
                headerText = "First Session";
                break;

            case "SECONDSESSION":
            case "SECOND SESSION":
                headerText = "Second Session";
                break;



            case "SHIFTIN":
                headerText = "Shift Time";
                break;

            case "OUTPUNCH":
            case "INPUNCH":
                headerText = "Punch Type";
                break;

            case "PRESENT":
                headerText = "Present";
                break;

            case "ABSENT":
                headerText = "Absent";
                break;

            case "TOTAL LATE DAYS":
                headerText = "Total Late Days";
                break;

            case "TOTAL LATE HOURS":
                headerText = "Total Late Hours";
                break;

            case "TOTAL EARLY EXIT DAYS":
                headerText = "Total Early Exit Days";
                break;

            case "TOTAL EARLY EXIT HOURS":
                headerText = "Total Early Exit Hours";
                break;

            case "TOTAL OT DAYS":
                headerText = "Total OT Days";
                break;

            case "TOTAL OT HOURS":
                headerText = "Total OT Hours";
                break;

            // OFFOT, HOLOT and HRSOT reach here only for reports whose blocks above did not
            // caption them, because Over Time and OverTimeSanction write their own captions first.
            case "OFFOT":
                headerText = "WO-OT Hours";
                break;

            case "HOLOT":
                headerText = "H-OT Hours";
                break;

            case "NORMOT":
                headerText = "WD-OT Hours";
                break;

            case "NORM OT HRS":
                headerText = "Norm OT Hrs";
                break;

            case "WEEKOFF OT HRS":
                headerText = "WeekOff OT Hrs";
                break;

            case "HOLIDAY OT HRS":
                headerText = "Holiday OT Hrs";
                break;

            case "OTHERS":
                headerText = "Others";
                break;

            case "TOTAL_HOURSWORKINMINS":
                headerText = "Total Hours Worked";
                break;

            case "SHIFT_STARTTIME":
                headerText = "Shift In Time";
                break;

            case "ONDUTY_FROMDATE":
                headerText = "From Date";
                break;

            case "ONDUTY_FROMTIME":
                headerText = "From Time";
                break;

            case "ONDUTY_REASON":
            case "MANUALTIMEENTRY_REASON":
                headerText = "Reason";
                break;

            case "CREATED_BY":
                headerText = "Created By";
                break;


            case "CREATED_DATETIME":
                headerText = "Created on";
                break;

            case "TOTALMINSALLOCATED":
                headerText = "Total Hours Allocated";
                break;

            case "TOTALLESSHRSCOUNTDAYS":
                headerText = "Less Hours - Days";
                break;

            case "WORKINGDAYS":
                headerText = "Working Days";
                break;

            // The ACT captions come from labels here, while Over Time writes fixed texts for these
            // columns before this method is reached.
            case "ACTHRSOT":
                headerText = Convert.ToString(ACTHRSOT.Text);
                break;

            case "HRSOT":
                headerText = "Modified Week Day OT Hrs";
                break;

            case "ACTOFFOT":
                headerText = Convert.ToString(ACTOFFOT.Text);
                break;

            case "ACTHOLOT":
                headerText = Convert.ToString(ACTHOLOT.Text);
                break;

            // Upper-casing the name lets SPEC_NormOT1 match this case; each special overtime
            // column and its modified pair have their own label.
            case "SPEC_NORMOT1":
                headerText = Convert.ToString(SPEC_NormOT1.Text);
                break;

            case "MODIFIED_SPEC_NORMOTHRS1":
                headerText = Convert.ToString(Modified_Spec_NormOTHrs1.Text);
                break;

            case "SPEC_NORMOT2":
                headerText = Convert.ToString(SPEC_NormOT2.Text);
                break;

            case "MODIFIED_SPEC_NORMOTHRS2":
                headerText = Convert.ToString(Modified_Spec_NormOTHrs2.Text);
                break;

            case "SPEC_OFFOT1":
                headerText = Convert.ToString(SPEC_OffOT1.Text);
                break;

            case "MODIFIED_SPEC_OFFOTHRS1":
                headerText = Convert.ToString(Modified_Spec_OffOTHrs1.Text);
                break;

            case "SPEC_OFFOT2":
                headerText = Convert.ToString(SPEC_OffOT2.Text);
                break;

            case "MODIFIED_SPEC_OFFOTHRS2":
                headerText = Convert.ToString(Modified_Spec_OffOTHrs2.Text);
                break;

            case "SPEC_HOLOT1":
                headerText = Convert.ToString(SPEC_HOLOT1.Text);
                break;

            case "MODIFIED_SPEC_HOLOTHRS1":
                headerText = Convert.ToString(Modified_Spec_HolOTHrs1.Text);
                break;

            case "SPEC_HOLOT2":
                headerText = Convert.ToString(SPEC_HOLOT2.Text);
                break;

            case "MODIFIED_SPEC_HOLOTHRS2":
                headerText = Convert.ToString(Modified_Spec_HolOTHrs2.Text);
                break;

            case "MODIFIED_SHIFT_ALLOW":
                headerText = Convert.ToString(lblshiftModified.Text);
                break;

            case "MODIFIED_FOOD_ALLOW":
                headerText = Convert.ToString(lblfoodModified.Text);
                break;

            case "MODIFIED_MEAL_ALLOW":
                headerText = Convert.ToString(lblmealModified.Text);
                break;

            case "MODIFIED_SH_ALLOW":
                headerText = Convert.ToString(lblSHmodified.Text);
                break;

            case "AF ATTENDANCE":
                headerText = "AN Attendance";
                break;

            case "HRSEXTRA":
                headerText = "Extra Hours";
                break;

            case "MODIFIED_BY":
                headerText = "Modify By";
                break;

            case "MODIFIED_DATETIME":
                headerText = "Modify On";
                break;

            case "NOTALLOCATEDDATES":
                headerText = "Not Allocated Dates";
                break;

            // Level captions come from Session. Convert.ToString turns a missing key into an empty
            // string, and then the raw name, such as Level4Details, is written. For example, a
            // Level3FieldName of Department yields a 100px cell under the Unit/Department width
            // rule.
            case "LEVEL4DETAILS":
                headerText = Convert.ToString(Session["Level4FieldName"]);
                break;

            case "LEVEL3DETAILS":
                headerText = Convert.ToString(Session["Level3FieldName"]);
                break;

            case "LEVEL2DETAILS":
                headerText = Convert.ToString(Session["Level2FieldName"]);
                break;

            case "DAY_NAME":
                headerText = "Day";
                break;

        }
        // An empty caption marks the fallback. No case assigns an empty literal, so it means
        // either no match or an empty label or session value.
        if (headerText != "")
        {
            // Only captions that equal Unit or Department exactly get the narrow width. None of
            // the fixed texts above are these words, so such a caption can only come from a label
            // or a Session value.
            if ((headerText == "Unit") || (headerText == "Department"))
            {
                Response.Write("<td class='xl68' width='100px'> " + headerText + "</td>");
            }
            else
                Response.Write("<td class='xl68' width='150px'> " + headerText + "</td>");
            return;
        }
        else
        {
            // Unmatched names such as EmpType, STATUS or From Date are written exactly as the
            // column is named, at 100px.
            Response.Write("<td class='xl68' width='100px'> " + dc.ColumnName + "</td>");
        }

    }
}
