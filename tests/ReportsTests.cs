/*
 * Checks the monthly attendance and buffer summary reports through signed-in Site sessions and,
 * for the data layer, by calling GetReports and DataAccess directly. Page tests first Get a page
 * to load its form, then post MonthlyFilters or BufferFilters with a button name as the event
 * target. PostRaw returns the raw response, so downloads can be read as bytes and their
 * Content-Disposition checked, while Site.PostBack keeps the answer as the session's page. The
 * date range lives in static fields set once when the class is first used, so every expected title
 * is built from the same From and Today as the posted filters.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using Xunit;

namespace TimeAttendance.Tests
{
    /// <summary>
    /// Reports: monthly attendance (grid, viewer, Excel, NPOI and grid downloads, scheduler mode), buffer summary, Excel_Export
    /// and the report viewer, over the month of processed attendance the seed leaves for the seeded employees.
    /// </summary>
    public class ReportsTests
    {
        /// <summary>
        /// Replacing its '$' with '_' gives the client id prefix, as the scheduler test does.
        /// </summary>
        const string P = "ctl00$BodyContentPH$";
        const string Monthly = "Reports/TA_UI_Report_MonthlyAttendance.aspx";
        const string Buffer = "Reports/TA_UI_Report_BufferSummary.aspx";
        /// <summary>
        /// Read once, so a run that crosses midnight keeps the same day throughout.
        /// </summary>
        static readonly DateTime Today = DateTime.Today;
        // The last seven days (not before the 1st of January, where the seed starts).
        static readonly DateTime From = Today.AddDays(-6) < new DateTime(Today.Year, 1, 1) ? new DateTime(Today.Year, 1, 1) : Today.AddDays(-6);
        /// <summary>
        /// The five names the seed gives its employees; each report is expected to show every one.
        /// </summary>
        static readonly string[] Employees = { "Asha Admin", "Manoj Manager", "Esha Employee", "Farid Finance", "Olga Operations" };

        /// <summary>
        /// Two-digit day and month, then the year: the form the date filters take and the report
        /// titles show.
        /// </summary>
        static string D(DateTime d) { return d.ToString("dd/MM/yyyy"); }

        /// <summary>
        /// Every drop-down is posted as 0, org level is 1 and the custom date option is chosen.
        /// from and to default to From and Today; reportType picks the layout, and the horizontal
        /// report uses "1".
        /// </summary>
        static Dictionary<string, string> MonthlyFilters(string reportType = "0", DateTime? from = null, DateTime? to = null)
        {
            return new Dictionary<string, string>
            {
                { P + "txtFromDate", D(from ?? From) }, { P + "txtToDate", D(to ?? Today) }, { P + "rbReportType", reportType },
                { P + "ddlShift", "0" }, { P + "ddlEmpCatagory", "0" }, { P + "ddlEmpType", "0" }, { P + "ddlDesignation", "0" },
                { P + "ddlGender", "0" }, { P + "ddlDataLoading", "0" }, { P + "rdbtnReport", "0" }, { P + "ucOrgLevel$ddlOrgLevel", "1" },
                { P + "DateFilter", "rbCustom" }
            };
        }

        /// <summary>
        /// Months go as a three-letter month and two-digit year in the invariant culture, so month
        /// names do not depend on the machine's culture.
        /// </summary>
        static Dictionary<string, string> BufferFilters()
        {
            return new Dictionary<string, string>
            {
                { P + "txtFromDate", From.ToString("MMM-yy", System.Globalization.CultureInfo.InvariantCulture) },
                { P + "txtToDate", Today.ToString("MMM-yy", System.Globalization.CultureInfo.InvariantCulture) },
                { P + "ddlEmpCatagory", "0" }, { P + "ddlEmpType", "0" }, { P + "ddlDesignation", "0" }, { P + "ddlGender", "0" },
                { P + "ReportKind", "rbtNormalReport" }, { P + "ucOrgLevel$ddlOrgLevel", "1" }, { P + "DateFilter", "rbCustom" }
            };
        }

        /// <summary>
        /// xUnit builds a new instance for each test, so Site.Configure runs before every test of
        /// this class.
        /// </summary>
        public ReportsTests()
        {
            Site.Configure();
        }

        static HttpResponseMessage PostRaw(Site site, IDictionary<string, string> fields, string eventTarget, string html = null, string eventArgument = "")
        {
            // Passing html lets a test post from a page other than the site's current one; the
            // response is returned unread.
            return site.PostBackRaw(fields, eventTarget, eventArgument, html);
        }

        /// <summary>PostRaw for a page: the html it answers.</summary>
        static string PostHtml(Site site, string html, string eventTarget, string eventArgument = "")
        {
            // It always posts MonthlyFilters, so it suits only the monthly page's grid postbacks.
            return PostRaw(site, MonthlyFilters(), eventTarget, html, eventArgument).Content.ReadAsStringAsync().Result;
        }

        static string TextOf(string html)
        {
            // Scripts and tags become spaces, white space collapses and entities decode, so
            // assertions match visible text whatever the markup; Singleline lets a script span
            // lines.
            return WebUtility.HtmlDecode(Regex.Replace(Regex.Replace(html, "<script.*?</script>|<[^>]+>", " ", RegexOptions.Singleline), @"\s+", " "));
        }

        static string FileName(HttpResponseMessage response)
        {
            IEnumerable<string> values;
            // Content headers are tried first, then response headers; null means no download,
            // which one test asserts on purpose.
            if (response.Content.Headers.TryGetValues("Content-Disposition", out values) || response.Headers.TryGetValues("Content-Disposition", out values))
                return values.First();
            return null;
        }

        /// <summary>
        /// The caller owns the returned Site and must dispose it.
        /// </summary>
        static Site GridShown(string login = "admin")
        {
            Site site = Site.SignIn(login);
            site.Get(Monthly);
            site.PostBack(MonthlyFilters(), P + "lnkbtnGrid");
            return site;
        }

        [Fact]
        public void MonthlyGridShowsTheSeededEmployeesDaysGroupedByMonth()
        {
            using (Site site = GridShown())
            {
                Assert.Equal(200, (int)site.Status);
                // The grid title quotes the posted range, built with the same D format.
                Assert.Contains("Monthly Attendance Report - " + D(From) + " To " + D(Today), site.Text);
                foreach (string name in Employees)
                    Assert.Contains(name, site.Text);
                Assert.Contains(D(Today), site.Text);
                // The month group heading reads year-month followed by the month's English name.
                Assert.Contains(Today.ToString("yyyy-MM MMMM", System.Globalization.CultureInfo.InvariantCulture), site.Text);
                Assert.Contains("Buffer Balance", site.Text);
                Assert.DoesNotContain("Shift Start", site.Text);
            }
        }

        [Fact]
        public void GridIsRegroupedByTheCallbackCollapsedAndCleared()
        {
            using (Site site = GridShown())
            {
                // Each step posts from the previous answer's html rather than the site's page, so
                // the grid state carries through the forms of those answers. After CB:1 a heading
                // per employee id shows.
                string html = PostHtml(site, site.Html, P + "gvData", "CB:1");
                Assert.Contains("Employee Id: E003", TextOf(html));
                int expanded = Regex.Matches(html, "Esha Employee").Count;
                html = PostHtml(site, html, P + "lnkbtnExpand");
                // Fewer occurrences of the name after lnkbtnExpand means rows were hidden.
                Assert.True(Regex.Matches(html, "Esha Employee").Count < expanded);
                html = PostHtml(site, html, P + "lnbtnClear");
                Assert.DoesNotContain("Esha Employee", TextOf(html));
                // Clear also removes the Excel link.
                Assert.DoesNotContain("lnktbnexcel", html);
            }
        }

        [Theory]
        [InlineData("lnktbnexcel", ".xlsx")]
        [InlineData("lnkbtnpdf", ".pdf")]
        public void GridDownloadsAreFilesOfTheirKindWithTheRows(string button, string extension)
        {
            using (Site site = GridShown())
            {
                HttpResponseMessage response = PostRaw(site, MonthlyFilters(), P + button);
                byte[] file = response.Content.ReadAsByteArrayAsync().Result;
                // When no file name comes back, the body becomes the failure message, so the page
                // that answered instead can be read.
                Assert.True(FileName(response) != null, Encoding.UTF8.GetString(file));
                Assert.Contains("MonthlyAttendanceReport-", FileName(response));
                Assert.Contains(extension, FileName(response));
                if (extension == ".xlsx")
                {
                    ISheet sheet = new XSSFWorkbook(new MemoryStream(file)).GetSheetAt(0);
                    // LastRowNum is zero-based, hence the + 1, and GetRow gives null for rows
                    // never written, which are skipped before reading cells.
                    string cells = string.Join("|", Enumerable.Range(0, sheet.LastRowNum + 1).Select(sheet.GetRow).Where(r => r != null)
                        .SelectMany(r => r.Cells).Select(c => c.ToString()));
                    foreach (string name in Employees)
                        Assert.Contains(name, cells);
                }
                else
                {
                    // A PDF starts with %PDF; the next check looks through the whole file as ASCII
                    // for a page object, so a PDF without pages fails.
                    Assert.Equal("%PDF", Encoding.ASCII.GetString(file, 0, 4));
                    Assert.Matches(@"/Type\s*/Page\b", Encoding.ASCII.GetString(file));
                }
            }
        }

        [Theory]
        [InlineData("btn_Export", "Detailed Attendance Report.xls", "Detailed Attendance Report ")]
        [InlineData("btn_MontlyExport", "Monthly Attendance Report.xls", "Monthly Attendance Report ")]
        public void ExcelDownloadsAreHtmlTablesWithTitleAndRows(string button, string fileName, string title)
        {
            using (Site site = Site.SignIn("admin"))
            {
                site.Get(Monthly);
                HttpResponseMessage response = PostRaw(site, MonthlyFilters(), P + button);
                string body = response.Content.ReadAsStringAsync().Result;
                // These buttons send an HTML table labelled as an Excel download.
                Assert.Equal("application/vnd.ms-excel", response.Content.Headers.ContentType.MediaType);
                Assert.Contains("filename=" + fileName, FileName(response));
                Assert.Contains("Head Office", body);
                Assert.Contains(title + D(From) + " To " + D(Today), body);
                foreach (string name in Employees)
                    Assert.Contains(name, body);
                // EndsWith fails if anything, such as the rest of the page, is written after the
                // table.
                Assert.EndsWith("</table></BODY></HTML>", body);
            }
        }

        [Fact]
        public void HorizontalExcelIsAnNpoiWorkbookWithSevenRowsPerEmployee()
        {
            using (Site site = Site.SignIn("admin"))
            {
                site.Get(Monthly);
                // Report type 1 turns the monthly export into an old-format HSSF workbook.
                HttpResponseMessage response = PostRaw(site, MonthlyFilters("1"), P + "btn_MontlyExport");
                byte[] file = response.Content.ReadAsByteArrayAsync().Result;
                Assert.True(FileName(response) != null, Encoding.UTF8.GetString(file));
                Assert.Contains("MonthlyAttendanceReport-", FileName(response));
                ISheet sheet = new HSSFWorkbook(new MemoryStream(file)).GetSheet("Monthly Attendance Report");
                List<IRow> rows = Enumerable.Range(0, sheet.LastRowNum + 1).Select(sheet.GetRow).Where(r => r != null).ToList();
                // Row 1 holds the title with the posted range.
                Assert.Equal("Monthly Attendance report From - " + D(From) + " To - " + D(Today), rows[1].GetCell(0).StringCellValue);
                IRow esha = rows.First(r => r.GetCell(1) != null && r.GetCell(1).ToString() == "Esha Employee");
                Assert.Equal("E003", esha.GetCell(5).ToString());
                // The dates and status rows are found by offset from the employee's row, so GetRow
                // by number is used rather than the filtered list.
                IRow dates = sheet.GetRow(esha.RowNum + 1), status = sheet.GetRow(esha.RowNum + 2);
                Assert.Equal(D(From), dates.GetCell(1).ToString());
                Assert.Equal("Attendance", status.GetCell(0).ToString());
                // The first day's status must be one of these codes.
                Assert.Contains(status.GetCell(1).ToString(), new[] { "P", "A", "WO", "H", "L" });
            }
        }

        [Theory]
        [InlineData("btn_View", "0", "Monthly Attendance Report")]
        [InlineData("btn_Detail_Report", "0", "Detailed Attendance Report")]
        [InlineData("btn_View", "1", "Monthly Attendance Report (Horizontal)")]
        [InlineData("btn_View", "2", "Monthly Attendance Report")]
        public void ViewOpensTheViewerWithTheDataHandedOver(string button, string reportType, string title)
        {
            using (Site site = Site.SignIn("admin"))
            {
                site.Get(Monthly);
                site.PostBack(MonthlyFilters(reportType), P + button);
                // The viewer is opened by script; its window.open url is followed under Reports/.
                string url = Regex.Match(site.Html, @"window\.open\('([^']*)'").Groups[1].Value;
                Assert.StartsWith("TA_UI_Report_ReportViewer.aspx?", url);
                site.Get("Reports/" + url);
                Assert.Contains("Head Office", site.Text);
                Assert.Contains(title + " " + D(From) + " To " + D(Today), site.Text);
                foreach (string name in Employees)
                    Assert.Contains(name, site.Text);
                // Only the plain view of report type 0 carries the RemainingBufferHour column.
                Assert.Equal(button == "btn_View" && reportType == "0", site.Html.Contains("RemainingBufferHour"));
            }
        }

        [Fact]
        public void FromDateAfterToDateIsRefusedWithTheCodesMessage()
        {
            using (Site site = Site.SignIn("admin"))
            {
                site.Get(Monthly);
                // From is today and To the day before the usual start; with today the 20th, From
                // is the 20th and To the 13th, a week earlier.
                site.PostBack(MonthlyFilters("0", Today, From.AddDays(-1)), P + "lnkbtnGrid");
                Assert.Contains("The to date must not be earlier than the from date.", site.Html);
                Assert.DoesNotContain("Esha Employee", site.Text);
                // A date that does not read is refused the same way, not answered with an error page.
                Dictionary<string, string> filters = MonthlyFilters();
                // A 31st of February never exists, so the date fails to parse whatever the year.
                filters[P + "txtFromDate"] = "31/02/" + Today.Year;
                site.PostBack(filters, P + "lnkbtnGrid");
                // The page answers with a message and status 200 rather than an error.
                Assert.Equal(HttpStatusCode.OK, site.Status);
                Assert.Contains("Enter a valid from date.", site.Html);
                Assert.DoesNotContain("Esha Employee", site.Text);
            }
        }

        [Theory]
        [InlineData("esha", Monthly)]
        [InlineData("esha", Buffer)]
        [InlineData("manager", Buffer)]
        public void UserWithoutTheReportRightGoesToTheReportsLandingPage(string login, string page)
        {
            using (Site site = Site.SignIn(login))
            {
                site.Get(page);
                // The employee login lacks both report rights; the manager login lacks the buffer
                // one.
                Assert.EndsWith("/Reports/ReportsLandingPage.aspx", site.Url);
            }
        }

        [Fact]
        public void ManagerSeesOnlyTheEmployeesOfHisLevel()
        {
            using (Site site = Site.SignIn("manager"))
            {
                site.Get(Monthly);
                Dictionary<string, string> filters = MonthlyFilters();
                // Level 2 limits the grid to the two employees of the manager's level.
                filters[P + "ucOrgLevel$ddlOrgLevel"] = "2";
                site.PostBack(filters, P + "lnkbtnGrid");
                Assert.Contains("Esha Employee", site.Text);
                Assert.Contains("Olga Operations", site.Text);
                Assert.DoesNotContain("Farid Finance", site.Text);
                Assert.DoesNotContain("Asha Admin", site.Text);
                // His grid, regrouped after the admin has shown a grid of all employees, still holds his rows only.
                using (GridShown())
                    site.PostBack(filters, P + "gvData", "CB:1");
                Assert.Contains("Esha Employee", site.Text);
                Assert.DoesNotContain("Farid Finance", site.Text);
            }
        }

        [Fact]
        public void SchedulerModePrefillsTheSavedFiltersAndSavesTheFilterString()
        {
            using (Site site = Site.SignIn("admin"))
            {
                // With Source=Email and a schedule id, the page opens with the schedule's employee
                // code filled in.
                site.Get(Monthly + "?Source=Email&ScheduleId=1");
                Assert.Contains("value=\"E003\"", site.Html);
                // The date box's client id is absent, so the box is not rendered in this mode; the
                // post below leaves both dates out.
                Assert.DoesNotContain(P.Replace("$", "_") + "txtFromDate", site.Html);
                Dictionary<string, string> filters = MonthlyFilters();
                filters.Remove(P + "txtFromDate");
                filters.Remove(P + "txtToDate");
                filters[P + "txtEmployeeId"] = "E003";
                site.PostBack(filters, P + "btnSave");
                Assert.Contains("ctl00_BodyContentPH_hdnFilters", site.Html);
                // Save writes the filters as @name=value pairs joined by commas into hdnFilters.
                Assert.Contains("@EmployeeId=E003,@shift=0", site.Html);
                Assert.Contains("modal(\u0027hide\u0027)", site.Html);
            }
        }

        [Fact]
        public void BufferSummaryViewShowsTheSummaryOfTheQueryStringFilters()
        {
            using (Site site = Site.SignIn("admin"))
            {
                site.Get(Buffer);
                site.PostBack(BufferFilters(), P + "btn_View");
                string url = Regex.Match(site.Html, @"window\.open\('([^']*)'").Groups[1].Value.Replace("\\u0026", "&");
                Assert.Contains("ReportName=Buffersummary", url);
                site.Get("Reports/" + url);
                Assert.Contains("Buffer Utilization Summary Report", site.Text);
                foreach (string name in Employees)
                    Assert.Contains(name, site.Text);
                Assert.Contains(Today.ToString("MMM-yy", System.Globalization.CultureInfo.InvariantCulture), site.Text);
                // A browser gets the month validators' script: View does not post an empty month.
                Assert.Contains("document.getElementById ('ctl00_BodyContentPH_reqFromDate'), document.getElementById ('ctl00_BodyContentPH_reqToDate')",
                    site.Get(Buffer, "Mozilla/5.0"));
            }
        }

        [Fact]
        public void BufferSummaryGridItsXlsxAndExcelThenExcelExportWritesTheLeftData()
        {
            using (Site site = Site.SignIn("admin"))
            {
                site.Get(Buffer);
                site.PostBack(BufferFilters(), P + "lnkbtnGrid");
                // The Replace lets either the raw column name or its heading pass.
                Assert.Contains("Total_BufferHoursInMins", site.Html.Replace("Buffer Used (min)", "Total_BufferHoursInMins"));
                Assert.Contains("Olga Operations", site.Text);
                HttpResponseMessage grid = PostRaw(site, BufferFilters(), P + "lnktbnexcel");
                Assert.Contains("DetailedAttendanceReport-", FileName(grid));
                ISheet sheet = new XSSFWorkbook(new MemoryStream(grid.Content.ReadAsByteArrayAsync().Result)).GetSheetAt(0);
                // The xlsx of the buffer grid is named like the detailed report and holds the rows
                // the grid showed.
                Assert.Contains(Enumerable.Range(0, sheet.LastRowNum + 1).Select(sheet.GetRow).Where(r => r != null), r => r.Cells.Any(c => c.ToString() == "Olga Operations"));

                HttpResponseMessage response = PostRaw(site, BufferFilters(), P + "btn_Export");
                string body = response.Content.ReadAsStringAsync().Result;
                Assert.Contains("filename=BufferUtilizationSummaryReport.xls", FileName(response));
                Assert.Contains("Buffer Utilization  Summary Report", body);
                Assert.Contains("Olga Operations", body);

                // Excel_Export reads the report data from the session, which the grid just filled,
                // and titles it with the query string's dates.
                HttpResponseMessage export = site.Raw("Reports/Excel_Export.aspx?ReportName=BufferSummary&FrmDate=01/12/2026&toDate=31/12/2026&rptoption=0&reportType=0");
                string exported = export.Content.ReadAsStringAsync().Result;
                Assert.Contains("filename=BufferSummaryReport-", FileName(export));
                Assert.Contains("BufferSummary Report From - 01/12/2026 To 31/12/2026", exported);
                Assert.Contains("Olga Operations", exported);
                // Every download, however often repeated, holds the table alone.
                Assert.All(Enumerable.Range(0, 25).SelectMany(i => new[] { PostRaw(site, BufferFilters(), P + "btn_Export"), site.Raw("Reports/Excel_Export.aspx?ReportName=BufferSummary&FrmDate=01/12/2026&toDate=31/12/2026&rptoption=0&reportType=0") }),
                    r => Assert.EndsWith("</BODY></HTML>", r.Content.ReadAsStringAsync().Result));
            }
        }

        [Fact]
        public void BufferSummaryGridKeepsItsOwnRowsWhileAnotherSessionShowsAGrid()
        {
            using (Site site = Site.SignIn("admin"))
            using (Site other = Site.SignIn("admin"))
            {
                Dictionary<string, string> operations = BufferFilters();
                // The first session shows level 2 only while the second shows all levels; the
                // first's regroup must still hold only its own rows.
                operations[P + "ucOrgLevel$ddlOrgLevel"] = "2";
                site.Get(Buffer);
                site.PostBack(operations, P + "lnkbtnGrid");
                other.Get(Buffer);
                other.PostBack(BufferFilters(), P + "lnkbtnGrid");
                Assert.Contains("Farid Finance", other.Text);
                site.PostBack(operations, P + "gvData", "CB:1");
                Assert.Contains("Olga Operations", site.Text);
                Assert.DoesNotContain("Farid Finance", site.Text);
            }
        }

        [Fact]
        public void BufferSummarySchedulerSavesTheFiltersAndReopensWithThem()
        {
            using (Site site = Site.SignIn("admin"))
            {
                site.Get(Buffer + "?Source=Email");
                Dictionary<string, string> filters = BufferFilters();
                // In scheduler mode the date controls are not shown, so they are left out of the
                // post.
                foreach (string hidden in new[] { "DateFilter", "txtFromDate", "txtToDate" })
                    filters.Remove(P + hidden);
                filters[P + "ddlGender"] = "M";
                filters[P + "txtEmpId"] = "E002";
                site.PostBack(filters, P + "btnSave");
                // The saved filter string holds the employee code and the gender as @name=value
                // pairs.
                Assert.Contains("@empId=E002,", site.Html);
                Assert.Contains(",@Gender=M", site.Html);
                site.Get(Buffer + "?Source=Email");
                // Reopening prefills the code in the txtEmpId box and selects the saved gender.
                Assert.Matches("value=\"E002\"[^>]*txtEmpId", site.Html);
                Assert.Matches("<option selected=\"selected\" value=\"M\"", site.Html);
            }
        }

        [Fact]
        public void ExcelExportWithNoDataInTheSessionWritesNoFile()
        {
            using (Site site = Site.SignIn("admin"))
            {
                // No grid was shown in this session, so there is no data: no file name, a plain
                // html answer and a message.
                HttpResponseMessage response = site.Raw("Reports/Excel_Export.aspx?ReportName=BufferSummary&FrmDate=01/12/2026&toDate=31/12/2026");
                Assert.Null(FileName(response));
                Assert.Equal("text/html", response.Content.Headers.ContentType.MediaType);
                Assert.Contains("There is no report data to export", response.Content.ReadAsStringAsync().Result);
            }
        }

        [Theory]
        [InlineData("E003", "0", 0, "", "E003")]
        [InlineData("", "M", 0, "", "E002,E004")]
        [InlineData("", "0", 2, "", "E004")]
        [InlineData("E001,E005", "0", 0, "", "E001,E005")]
        [InlineData("", "0", 0, "Olga", "E005")]
        public void MonthlyDataFollowsTheFilters(string empId, string gender, int shift, string name, string expectedIds)
        {
            // Calls the procedure as SuperAdmin at org level 1, varying one filter per case:
            // employee codes (one or a comma list), gender, shift or name. The distinct ids,
            // sorted and joined, must equal the expected list.
            DataTable table = new GetReports().SelectElletixMonthlyAttendanceReport("Proc_TA_RptElletixMonthlyAttendance", "",
                From.ToString("yyyy/MM/dd"), Today.ToString("yyyy/MM/dd"), name, "1,2,3", empId, 0, 0, "SuperAdmin", "1", "", 1, 0, gender,
                shift, 0, 0, 0).Tables["Table"];
            Assert.Equal(expectedIds, string.Join(",", table.Rows.Cast<DataRow>().Select(r => (string)r["EMPLOYEE_ID"]).Distinct().OrderBy(x => x)));
            // One employee with no shift filter has one row per day: seven days from From to Today
            // give seven rows.
            if (shift == 0 && empId == "E003")
                Assert.Equal((Today - From).Days + 1, table.Rows.Count);
        }

        [Fact]
        public void MinimumWorkHoursKeepsTheDaysWorkedLessAndNoShiftKeepsTheDaysOff()
        {
            GetReports reports = new GetReports();
            // A minimum of 8.75 hours must keep only days under 525 minutes worked, 8.75 × 60.
            DataTable shortDays = reports.SelectElletixMonthlyAttendanceReport("Proc_TA_RptElletixMonthlyAttendance", "8.75",
                From.ToString("yyyy/MM/dd"), Today.ToString("yyyy/MM/dd"), "", "", "", 0, 0, "SuperAdmin", "1", "", 1, 0, "0", 0, 0, 0, 0).Tables[0];
            Assert.NotEmpty(shortDays.Rows);
            Assert.All(shortDays.Rows.Cast<DataRow>(), r => Assert.True(Convert.ToInt32(r["TOTALMINSWORKED"]) < 525));
            DataTable daysOff = reports.SelectElletixMonthlyAttendanceReport("Proc_TA_RptElletixMonthlyAttendance", "",
                From.ToString("yyyy/MM/dd"), Today.ToString("yyyy/MM/dd"), "", "", "", 0, 0, "SuperAdmin", "1", "", 1, 0, "0", -1, 0, 0, 0).Tables[0];
            Assert.All(daysOff.Rows.Cast<DataRow>(), r => Assert.Contains((string)r["StatusCode"], new[] { "WO", "H" }));
        }

        [Fact]
        public void BufferSummaryCountsTheDaysAndMinutesOfEachMonth()
        {
            // The summary for code E005 this month is compared with counts taken straight from
            // ProcessedAttendance for employee id 5.
            DataTable summary = new GetReports().SelectBufferSummary(new DateTime(Today.Year, Today.Month, 1).ToString("yyyy/MM/dd"),
                Today.ToString("yyyy/MM/dd"), "E005", "", "", "SuperAdmin", "1", "", 1, 0, "0", 0, 0, 1).Tables[0];
            DataTable days = DataAccess.Select("SELECT StatusCode, LateInMins FROM ProcessedAttendance WHERE Employee_Id = 5 AND AttendanceDate >= @p0",
                new DateTime(Today.Year, Today.Month, 1)).Tables[0];
            // Single fails unless exactly one summary row comes back.
            DataRow row = summary.Rows.Cast<DataRow>().Single();
            Assert.Equal(days.Rows.Cast<DataRow>().Count(r => (string)r["StatusCode"] == "P"), Convert.ToInt32(row["Present"]));
            Assert.Equal(days.Rows.Cast<DataRow>().Count(r => (string)r["StatusCode"] == "A"), Convert.ToInt32(row["Absent"]));
            // The buffer minutes must equal the sum of LateInMins over the same days.
            Assert.Equal(days.Rows.Cast<DataRow>().Sum(r => Convert.ToInt32(r["LateInMins"])), Convert.ToInt32(row["Total_BufferHoursInMins"]));
        }
    }
}
