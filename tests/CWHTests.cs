/*
 * End-to-end tests of compressed work hours applications. They apply through the add page, read
 * the list and approval pages, insert and sanction rows through the data classes, and check mails,
 * SMS and the status rules. CWHAllowedDays is a collection fixture: it rewrites
 * CWH_AllowedApprovalDays in the site's web.config, waits until the add page shows the new days,
 * and writes the file back when the collection ends. The collection does not run in parallel with
 * others, so no other test class runs while the setting is changed. A random month offset, a
 * random Monday of the calendar year and a GUID in each reason keep one run's rows apart from
 * earlier runs.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Xunit;

namespace TimeAttendance.Tests
{
    /// <summary>
    /// The weekdays on which compressed work hours may be applied for (appSetting CWH_AllowedApprovalDays) during the CWH
    /// tests: every day, whatever day the tests run on, and for one test every day but today. The setting is written into
    /// the site's web.config (the site restarts and reads it) and the file is put back as it was at the end.
    /// </summary>
    public class CWHAllowedDays : IDisposable
    {
        /// <summary>
        /// Day numbers as DayOfWeek gives them, Sunday 0 to Saturday 6, which is how the test of a
        /// refused day removes today's number.
        /// </summary>
        public const string EveryDay = "0,1,2,3,4,5,6";
        static readonly string ConfigPath = Path.Combine(Site.Root, "web.config");
        /// <summary>
        /// The text is read once, before any rewrite. Each Use call starts from it, so repeated
        /// calls replace the same value, and Dispose puts it back exactly.
        /// </summary>
        readonly string original = File.ReadAllText(ConfigPath);

        public CWHAllowedDays()
        {
            Use(EveryDay);
        }

        public void Use(string days)
        {
            // Group 1 keeps the key and the opening quote of the value, and everything up to the
            // closing quote is replaced by the new list. If the key is not in the file, the text
            // is unchanged and the wait below ends in the TimeoutException.
            File.WriteAllText(ConfigPath, Regex.Replace(original, "(key=\"CWH_AllowedApprovalDays\" value=\")[^\"]*", "${1}" + days));
            // Writing web.config restarts the site, so requests can fail for a while. Failures are
            // swallowed and the add page is polled once a second for up to three minutes. It stops
            // only when the page's script holds exactly the new list, e.g. "var CWH_AllowedDays =
            // [0,1,2,3,4,5,6];".
            DateTime deadline = DateTime.Now.AddMinutes(3);
            while (DateTime.Now < deadline)
            {
                try
                {
                    using (Site site = Site.SignIn("esha"))
                    {
                        site.Get("Transactions/TA_UI_Transactions_CompressedWorkHoursApplicationAdd.aspx");
                        if (site.Html.Contains("var CWH_AllowedDays = [" + days + "];"))
                            return;
                    }
                }
                catch (Exception) { }
                Thread.Sleep(1000);
            }
            throw new TimeoutException("The site did not take CWH_AllowedApprovalDays=" + days);
        }

        public void Dispose()
        {
            File.WriteAllText(ConfigPath, original);
        }
    }

    /// <summary>
    /// Every class in the "CWH" collection shares one CWHAllowedDays instance. The collection also
    /// runs apart from other collections, so no other test sees a changed setting.
    /// </summary>
    [CollectionDefinition("CWH", DisableParallelization = true)]
    public class CWHCollection : ICollectionFixture<CWHAllowedDays> { }

    [Collection("CWH")]
    public class CWHTests
    {
        const string AddPage = "Transactions/TA_UI_Transactions_CompressedWorkHoursApplicationAdd.aspx";
        const string ListPage = "Transactions/TA_UI_Transactions_CompressedWorkHoursApplication.aspx";
        const string ApprovalPage = "Transactions/TA_UI_Transactions_CompressedWorkHoursApproval.aspx";
        // Months ahead of this run's applications: the periods of one run differ from those of earlier runs.
        static readonly int Months = new Random().Next(24, 1200);
        readonly CWHAllowedDays days;

        /// <summary>
        /// xUnit passes in the collection's single fixture, so Use calls here change the setting
        /// for the whole collection until they are undone.
        /// </summary>
        public CWHTests(CWHAllowedDays days)
        {
            this.days = days;
        }

        /// <summary>
        /// (DayOfWeek + 6) % 7 counts the days since Monday: Sunday (0) gives 6, Monday gives 0,
        /// Wednesday gives 2. YearMonday tries the 107 Mondays from 53 weeks before this one to 53
        /// after. It keeps only Mondays whose Thursday is in the same calendar year, leaves out
        /// this week and the last, and picks one at random.
        /// </summary>
        static readonly DateTime ThisMonday = DateTime.Today.AddDays(-(((int)DateTime.Today.DayOfWeek + 6) % 7));
        // A Monday of the active year (the calendar year) for the applications made through the page, whose dates must lie
        // in it; not of this week or the last, which have the seed's applications.
        static readonly DateTime YearMonday = Enumerable.Range(-53, 107).Select(w => ThisMonday.AddDays(7 * w))
            .Where(d => d.Year == DateTime.Today.Year && d.AddDays(3).Year == d.Year && d != ThisMonday && d != ThisMonday.AddDays(-7))
            .OrderBy(d => Guid.NewGuid()).First();

        // Monday to Thursday of the week of the 8th of a month ahead (Monday the 2nd to 8th).
        static DateTime Monday(int monthsAhead)
        {
            // Months is at least 24 and monthsAhead is at least 2 in these tests, so each week
            // lies at least two calendar years ahead, outside this calendar year. Each monthsAhead
            // value gives a different week, so applications in one run don't share a period.
            // Example: if the shifted 8th is a Thursday, (4 + 6) % 7 = 3 days back gives Monday
            // the 5th.
            DateTime eighth = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 8).AddMonths(Months + monthsAhead);
            return eighth.AddDays(-(((int)eighth.DayOfWeek + 6) % 7));
        }

        static string Dmy(DateTime date)
        {
            // Day/month/year is what the pages' date fields are filled with.
            return date.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture);
        }

        static string Ymd(DateTime date)
        {
            // Year/month/day is the form passed straight to the data classes, the same form
            // DateConvertion produces in the base tests.
            return date.ToString("yyyy/MM/dd", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The application covers Monday to Thursday at 9.5 hours. The employee field is posted
        /// only when employeeId is not null, so an empty string posts an empty field, while null
        /// lets the page use the signed-in employee.
        /// </summary>
        static void Apply(Site site, string employeeId, DateTime monday, string reason)
        {
            site.Get(AddPage);
            Dictionary<string, string> fields = new Dictionary<string, string> {
                { "txt_FromDate", Dmy(monday) }, { "txt_ToDate", Dmy(monday.AddDays(3)) }, { "txt_CompressedHours", "9.5" }, { "txt_Reason", reason } };
            if (employeeId != null)
                fields["txt_EmployeeId"] = employeeId;
            site.PostBack(fields, "btn_Add");
        }

        // The text of the list row (or popup row) that shows the reason; null when none does.
        static string Row(Site site, string reason)
        {
            // Each row's tags become spaces, entities are decoded and whitespace runs shrink to
            // one space. Cells therefore come out separated by single spaces, e.g. "… 05/01/2026
            // 08/01/2026 Approved …", which is what the checks for "date date Approved" and " 8 "
            // rely on.
            return Regex.Matches(site.Html, "<tr[^>]*>.*?</tr>", RegexOptions.Singleline).Cast<Match>()
                .Select(m => Regex.Replace(WebUtility.HtmlDecode(Regex.Replace(m.Value, "<[^>]+>", " ")), @"\s+", " "))
                .FirstOrDefault(text => text.Contains(reason));
        }

        /// <summary>
        /// This writes through the data class, past the page's checks, with today as the
        /// application date and the status given. The returned number is used as the row's
        /// CWH_App_Id, and callers expect it to be above 0.
        /// </summary>
        static int Insert(string employeeCode, DateTime monday, string reason, string status)
        {
            Assert.NotNull(Site.Root);
            return new CompressedWorkHoursApplicationEventData().InsertCompressedWorkHoursApplication(employeeCode, DateTime.Today,
                Ymd(monday), Ymd(monday.AddDays(3)), reason, status, 1, "", 9.5f);
        }

        [Fact]
        public void AppliedApplicationIsListedWithItsStatusAndMailed()
        {
            // The GUID makes the reason unique, so Row finds only this application.
            string reason = "Family's event " + Guid.NewGuid().ToString("N");
            DateTime monday = YearMonday;
            using (Site site = Site.SignIn("esha"))
            {
                Apply(site, null, monday, reason);
                Assert.Contains("alert('Compressed work hours application saved'); location.replace('TA_UI_Transactions_CompressedWorkHoursApplication.aspx')", site.Html);

                // No licence of the approval modules: the application is approved at once.
                site.Get(ListPage);
                Assert.Contains(Dmy(monday) + " " + Dmy(monday.AddDays(3)) + " Approved", Row(site, reason));
                Assert.Contains(Site.Mails(), m => m.Contains(reason) && m.Contains("To: manager@example.com") && m.Contains("E003 - Esha Employee | Approved"));
                Assert.Contains(Site.Mails(), m => m.Contains(reason) && m.Contains(">" + Dmy(monday) + "<") && m.Contains(">" + Dmy(monday.AddDays(3)) + "<"));

                // Search by dates: from the 28th of the month before to the last day, then after the period.
                site.PostBack(new Dictionary<string, string> { { "txtStartDate", "28/" + monday.AddMonths(-1).ToString("MM/yyyy", CultureInfo.InvariantCulture) },
                    { "txtEndDate", Dmy(monday.AddDays(3)) } }, "btn_Search");
                Assert.NotNull(Row(site, reason));
                // A range starting on the Friday after the period does not reach it, so the row
                // disappears.
                site.PostBack(new Dictionary<string, string> { { "txtStartDate", Dmy(monday.AddDays(4)) }, { "txtEndDate", Dmy(monday.AddDays(30)) } }, "btn_Search");
                Assert.Null(Row(site, reason));
                // A range with no applications at all shows the grid's empty text.
                site.PostBack(new Dictionary<string, string> { { "txtStartDate", "01/01/2000" }, { "txtEndDate", "02/01/2000" } }, "btn_Search");
                Assert.Contains("No data to display", site.Text);
            }
        }

        [Fact]
        public void AdministratorAppliesForAnEmployeeWhoseManagerIsMailed()
        {
            string reason = "Course " + Guid.NewGuid().ToString("N");
            using (Site site = Site.SignIn("admin"))
                Apply(site, "E004", YearMonday, reason);
            Assert.Contains(Site.Mails(), m => m.Contains(reason) && m.Contains("To: admin@example.com") && m.Contains("E004 - Farid Finance | Approved"));
            using (Site site = Site.SignIn("farid"))
            {
                site.Get(ListPage);
                Assert.Contains("Approved", Row(site, reason));
            }
        }

        [Fact]
        public void SecondApplicationForTheSamePeriodIsRefused()
        {
            string first = "First " + Guid.NewGuid().ToString("N"), second = "Second " + Guid.NewGuid().ToString("N");
            using (Site site = Site.SignIn("olga"))
            {
                Apply(site, null, YearMonday, first);
                // The second period starts on the Tuesday inside the first one's Monday to
                // Thursday, so the overlap is refused and only the first is listed.
                Apply(site, null, YearMonday.AddDays(1), second);
                Assert.Contains("alert('A Compressed Work Hours application already exists for this period.", site.Html);
                site.Get(ListPage);
                Assert.NotNull(Row(site, first));
                Assert.Null(Row(site, second));
            }
        }

        [Theory]
        [InlineData("esha", null, "", "Please enter the Reason.")]
        [InlineData("admin", "", "Course", "Please enter the Employee ID.")]
        [InlineData("esha", null, "Course", "The date must be within the active year.")]
        public void ApplicationWithoutReasonOrEmployeeOrOutsideTheActiveYearIsRefused(string login, string employeeId, string reason, string message)
        {
            using (Site site = Site.SignIn(login))
            {
                // The first two cases are refused for the empty reason and the empty employee id.
                // The third has both but dates two or more years ahead, outside the active year.
                Apply(site, employeeId, Monday(2), reason);
                Assert.Contains("alert('" + message + "');", site.Html);
                // Nothing was saved when a refusal is shown.
                Assert.DoesNotContain("entry added", site.Html);
            }
        }

        [Fact]
        public void ApplicationOnADayThatIsNotAllowedIsRefused()
        {
            string reason = "Not today " + Guid.NewGuid().ToString("N");
            // This lists every day number except today's, e.g. on a Wednesday "0,1,2,4,5,6", so an
            // application made today falls on a day that is not allowed.
            days.Use(string.Join(",", CWHAllowedDays.EveryDay.Split(',').Where(d => d != ((int)DateTime.Today.DayOfWeek).ToString())));
            try
            {
                using (Site site = Site.SignIn("esha"))
                {
                    Apply(site, null, Monday(3), reason);
                    Assert.Contains("alert('Compressed work hours can be applied only on the allowed days.');", site.Html);
                    site.Get(ListPage);
                    Assert.Null(Row(site, reason));
                }
            }
            finally
            {
                // Runs even when an assertion fails, so the rest of the collection can apply on
                // any day again.
                days.Use(CWHAllowedDays.EveryDay);
            }
        }

        [Fact]
        public void DeleteRemovesAPendingApplicationButNotAnApprovedOne()
        {
            string pending = "Pending " + Guid.NewGuid().ToString("N"), approved = "Approved " + Guid.NewGuid().ToString("N");
            // Both rows are inserted directly, one per status, in weeks that no other test here
            // uses.
            Assert.True(Insert("E005", Monday(4), pending, "Pending") > 0);
            Assert.True(Insert("E005", Monday(5), approved, "Approved") > 0);
            using (Site site = Site.SignIn("olga"))
            {
                Delete(site, approved);
                Assert.Contains("Approved applications cannot be deleted.", site.Text);
                Delete(site, pending);
                site.Get(ListPage);
                Assert.NotNull(Row(site, approved));
                Assert.Null(Row(site, pending));
            }
        }

        // Clicks the delete button of the list row that shows the reason.
        static void Delete(Site site, string reason)
        {
            site.Get(ListPage);
            // First throws if no row shows the reason. The postback target is read from the row's
            // __doPostBack link, where the quotes are HTML-encoded as &#39;. It is the control
            // name ending in btn_Delete, posted with no other fields.
            Match row = Regex.Matches(site.Html, "<tr[^>]*>.*?</tr>", RegexOptions.Singleline).Cast<Match>().First(m => m.Value.Contains(reason));
            site.PostBack(new Dictionary<string, string>(), Regex.Match(row.Value, "__doPostBack\\(&#39;([^&]*btn_Delete)&#39;").Groups[1].Value);
        }

        [Theory]
        [InlineData("E005", "Pending", true)]
        [InlineData("E999", "All", false)]
        public void ApprovalFilterOpensThePopupWithTheFiltersWhichClosesWithoutLicence(string employeeId, string status, bool found)
        {
            using (Site site = Site.SignIn("admin"))
            {
                site.Get(ApprovalPage);
                site.PostBack(new Dictionary<string, string> { { "TA_UC_Organisation$ddlOrgLevel", "1" }, { "txtEmployeeId", employeeId },
                    { "ddlStatus", status }, { "ddlEmpCatagory", "0" }, { "ddlEmpType", "0" } }, "btn_View");
                // When applications match, the filter sends the browser to the sanction popup. The
                // query string holds the posted filters, and empty values stand for the fields
                // left out (name, dates, swipe card). The popup's script then hides the modal
                // without drawing the grid. When nothing matches, the page stays and alerts.
                if (found)
                {
                    Assert.EndsWith("/Transactions/PopUpCompressedWorkHoursSanction.aspx?EmpId=" + employeeId
                        + "&EmpName=&EmpCategory=0&EmpType=0&FromDate=&ToDate=&Status=" + status + "&SwipeCard=", site.Url);
                    Assert.Contains("parent.$('#myModal').modal('hide');", site.Html);
                    Assert.DoesNotContain("gdCompressedWorkHoursSanctionView", site.Html);
                }
                else
                {
                    Assert.EndsWith("/" + ApprovalPage, site.Url);
                    Assert.Contains("alert('There is no record');", site.Html);
                    // A From date with the To date left empty: no bound after it.
                    Assert.Contains("alert('There is no record');", site.PostBack(new Dictionary<string, string> { { "TA_UC_Organisation$ddlOrgLevel", "1" },
                        { "txtEmployeeId", employeeId }, { "ddlStatus", status }, { "ddlEmpCatagory", "0" }, { "ddlEmpType", "0" }, { "txtFromDate", "01/01/2000" } }, "btn_View"));
                }
            }
        }

        [Fact]
        public void ApprovalFilterWithoutDatesTakesTheActiveYearEndingInAShortMonth()
        {
            // The active year ends on the 30th of June of next year.
            Site.WithYearEnd(new DateTime(DateTime.Today.Year + 1, 6, 30, 23, 59, 59), () =>
            {
                using (Site site = Site.SignIn("admin"))
                {
                    // With no dates posted, the filter still finds E005's pending applications
                    // when the active year ends on a 30th.
                    site.Get(ApprovalPage);
                    site.PostBack(new Dictionary<string, string> { { "TA_UC_Organisation$ddlOrgLevel", "1" }, { "txtEmployeeId", "E005" },
                        { "ddlStatus", "Pending" }, { "ddlEmpCatagory", "0" }, { "ddlEmpType", "0" } }, "btn_View");
                    Assert.Contains("/Transactions/PopUpCompressedWorkHoursSanction.aspx?EmpId=E005&", site.Url);
                }
            });
        }

        // The XML the sanction popup sends: the selected rows without the columns it removes.
        static string SelectedXml(DataTable table, IEnumerable<int> ids, string hours)
        {
            // This marks each row selected or not and, when hours is given, overwrites
            // CompressedWorkHour on the selected rows. The table must have a SelectedRecords
            // column. The filter is cleared after the copy because the same table is reused for
            // each later call.
            foreach (DataRow row in table.Rows)
            {
                bool selected = ids.Contains(Convert.ToInt32(row["CWH_App_Id"]));
                row["SelectedRecords"] = selected ? "1" : "0";
                if (selected && hours != null)
                    row["CompressedWorkHour"] = hours;
            }
            table.DefaultView.RowFilter = "SelectedRecords=1";
            DataTable selection = table.DefaultView.ToTable();
            table.DefaultView.RowFilter = string.Empty;
            // Of the columns shown, CWH_App_Id and CompressedWorkHour stay in the XML.
            foreach (string column in new[] { "EmployeeID", "Employee_Name", "ApplicationDate", "FromDate", "ToDate", "Reason", "Status", "SelectedRecords" })
                selection.Columns.Remove(column);
            StringWriter writer = new StringWriter();
            selection.WriteXml(writer);
            return writer.ToString();
        }

        [Fact]
        public void SanctionApprovesTwoAndRejectsOneAndTheListShowsIt()
        {
            string tag = Guid.NewGuid().ToString("N");
            // k = 6, 7, 8 gives three pending applications for E004 in three different weeks, with
            // their ids in that order.
            int[] ids = Enumerable.Range(6, 3).Select(k => Insert("E004", Monday(k), "Sanction " + k + " " + tag, "Pending")).ToArray();
            CompressedWorkHoursApplicationEventData cwh = new CompressedWorkHoursApplicationEventData();
            // The date range runs from Monday(6) to the Thursday after Monday(8), so it covers all
            // three. Only rows whose reason ends with this run's tag are compared, in the order
            // returned.
            DataTable table = cwh.GetCWHSanctionDetailsForSuperAdmin(1, "1", "-Select Status-", "E004", "", 0, 0, Ymd(Monday(6)), Ymd(Monday(8).AddDays(3)), "", "SuperAdmin", 1);
            Assert.Equal(ids, table.Rows.Cast<DataRow>().Where(r => Convert.ToString(r["Reason"]).EndsWith(tag)).Select(r => Convert.ToInt32(r["CWH_App_Id"])));

            // Approving the first two with 8 hours updates 2 rows. Rejecting the third updates 1.
            DataRow result = cwh.UpdateCompressedWorkHoursSanction_Group("Approved", "Fine", 1, SelectedXml(table, ids.Take(2), "8")).Tables[0].Rows[0];
            Assert.Equal(new[] { 2, 0 }, new[] { Convert.ToInt32(result["UpdateCount"]), Convert.ToInt32(result["ProcessedDataCount"]) });
            result = cwh.UpdateCompressedWorkHoursSanction_Group("Rejected", "No", 1, SelectedXml(table, ids.Skip(2), null)).Tables[0].Rows[0];
            Assert.Equal(new[] { 1, 0 }, new[] { Convert.ToInt32(result["UpdateCount"]), Convert.ToInt32(result["ProcessedDataCount"]) });
            // A rejected application stays rejected.
            result = cwh.UpdateCompressedWorkHoursSanction_Group("Approved", "", 1, SelectedXml(table, ids.Skip(2), null)).Tables[0].Rows[0];
            // Approving the rejected row again updates nothing, and the row is counted in
            // ProcessedDataCount instead.
            Assert.Equal(new[] { 0, 1 }, new[] { Convert.ToInt32(result["UpdateCount"]), Convert.ToInt32(result["ProcessedDataCount"]) });

            using (Site site = Site.SignIn("farid"))
            {
                site.Get(ListPage);
                // The 8 hours given at approval show in the list as a cell of its own.
                Assert.Contains(" 8 ", Row(site, "Sanction 6 " + tag));
                Assert.Contains("Approved", Row(site, "Sanction 6 " + tag));
                Assert.Contains("Approved", Row(site, "Sanction 7 " + tag));
                Assert.Contains("Rejected", Row(site, "Sanction 8 " + tag));
            }
        }

        [Theory]
        [InlineData(2, "3", false, "Forwarded")]
        [InlineData(2, "3", true, "Approved")]
        [InlineData(1, "3", false, "Approved")]
        [InlineData(3, "3", false, "Pending")]
        public void StatusOfANewApplicationFollowsWhoEntersIt(int loggedIn, string applicant, bool reportsBasedOn, string status)
        {
            Assert.NotNull(Site.Root);
            // Worked cases: logged-in 2 entering for 3 gives Forwarded, or Approved when
            // reportsBasedOn is true. Logged-in 1 gives Approved. Logged-in 3 entering for 3 gives
            // Pending.
            Assert.Equal(status, new ShiftEvenData().GetApprovalStatus(loggedIn, applicant, reportsBasedOn));
        }

        [Fact]
        public void SmsGoesToTheGatewayWithTheNumberAndTheText()
        {
            Assert.NotNull(Site.Root);
            SMSNotification sms = new SMSNotification();
            DataSet receivers = sms.GetReceiversDetails("CompressedWorkHours - Apply", "E003", "Esha", "01/02/2027 To 04/02/2027", "", "");
            // Single throws unless exactly one receiver row, E003's manager, is in the second
            // table. The first table's first row holds the message text sent below.
            DataRow manager = receivers.Tables[1].Rows.Cast<DataRow>().Single();
            Assert.Equal("9000000002", manager["Mobile_Number"]);

            // Port 0 lets the operating system pick a free port. The probe is stopped at once so
            // the HttpListener below can take that port.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            using (HttpListener gateway = new HttpListener())
            {
                gateway.Prefixes.Add("http://127.0.0.1:" + port + "/sms/");
                gateway.Start();
                // The send runs on another task because it waits for the gateway's answer. "to"
                // and "text" are the query parameter names the number and the message are sent
                // under, as the last two checks read them.
                Task<bool> sent = Task.Run(() => sms.SendSMSNotifications("http://127.0.0.1:" + port + "/sms/", "to", "text", Convert.ToString(manager["Receivers"]),
                    Convert.ToString(receivers.Tables[0].Rows[0]["Message"]), Convert.ToString(manager["Mobile_Number"]), "E003", "CompressedWorkHours - Apply",
                    Convert.ToString(manager["SwipeCardNo"])));
                Task<HttpListenerContext> request = gateway.GetContextAsync();
                // The test waits up to 30 seconds for the request, then answers 200 and closes the
                // response. That lets the send finish and report true.
                Assert.True(request.Wait(TimeSpan.FromSeconds(30)));
                HttpListenerContext context = request.Result;
                context.Response.StatusCode = 200;
                context.Response.Close();
                Assert.True(sent.Result);
                Assert.Equal("9000000002", context.Request.QueryString["to"]);
                Assert.Equal("Dear Manoj Manager, Esha (E003) applied for compressed work hours for 01/02/2027 To 04/02/2027.", context.Request.QueryString["text"]);
            }
            // No gateway listens any more: not sent.
            Assert.False(sms.SendSMSNotifications("http://127.0.0.1:" + port + "/sms", "to", "text", "Manoj", "Hello", "9000000002", "E003", "CompressedWorkHours - Apply", "E002"));
        }
    }
}
