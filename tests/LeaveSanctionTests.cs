/*
 * Tests the leave sanction lists, the permission search, the leave CSV import and the encashment
 * edit against a running site and its database. The tests go through the Site and DataAccess
 * helpers and LeaveApplicationEventData. Each test seeds its own employees under random codes,
 * plus leave rows tied to the active year setting. It then drives pages as a signed-in user or
 * calls the data class directly. Checks cover both the rendered page text and the stored rows, so
 * a page that reports success without writing, or writes without reporting, is caught.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

namespace TimeAttendance.Tests
{
    // The leave sanction and permission tests each move the active year's end for a while: one collection, so they do
    // not run at the same time (both beside the other classes, before the compressed-work-hours tests restart the site).
    [CollectionDefinition("YearSettings")]
    public class YearSettingsCollection { }

    /// <summary>
    /// This attribute joins the class to the collection defined above, so xUnit runs it serially
    /// with the other members of that collection.
    /// </summary>
    [Collection("YearSettings")]
    public class LeaveSanctionTests
    {
        /// <summary>
        /// Captured once when the class loads; every seeded date and every expected date string in
        /// these tests is built from this value.
        /// </summary>
        static readonly int Year = DateTime.Today.Year;

        /// <summary>
        /// xUnit makes a new instance for each test, so Site.Configure runs before every test of
        /// this class.
        /// </summary>
        public LeaveSanctionTests()
        {
            Site.Configure();
        }

        /// <summary>A new employee of its own (login = code in lower case, password ta123).</summary>
        static int NewEmployee(int levelId, int userGroupId, int? reportingTo, out string code)
        {
            // The code is "L" plus the first ten hex digits of a fresh GUID in upper case, so
            // employees never share a code across tests or runs.
            code = "L" + Guid.NewGuid().ToString("N").Substring(0, 10).ToUpper();
            // The password is hashed by the database's SHA2 with 256 bits; the login is the code
            // in lower case. A null reportingTo is passed through as a parameter.
            DataAccess.Execute("INSERT INTO Employee (Employee_Code_Id, EmployeeName, CompanyId, Level_Id, UserGroup_Id, ReportingTo, LoginId, PasswordHash) " +
                "VALUES (@p0, @p1, 1, @p2, @p3, @p4, @p5, SHA2('ta123', 256))", code, "Leaver " + code, levelId, userGroupId, reportingTo, code.ToLower());
            // The new id is read back by the unique code rather than taken from the insert.
            return Convert.ToInt32(DataAccess.Scalar("SELECT Employee_Id FROM Employee WHERE Employee_Code_Id = @p0", code));
        }

        static void NewLeave(int employeeId, string status, DateTime from)
        {
            // The row takes its YearSettings_Id from the active year; with no active row the
            // SELECT yields nothing and no leave is inserted. Each leave is one day of type 1,
            // from and to on the same date.
            DataAccess.Execute("INSERT INTO LeaveApplication (Employee_Id, LeaveType_Id, YearSettings_Id, ApplicationDate, FromDate, ToDate, NumberOfDays, Reason, Status) " +
                "SELECT @p0, 1, YearSettings_Id, NOW(), @p1, @p1, 1, 'Test', @p2 FROM YearSettings WHERE IsActive = 1", employeeId, from, status);
        }

        [Fact]
        public void SanctionListShowsThePendingLeaveUnderTheApproversLevelAndBackClearsTheFilters()
        {
            string manager, inLevel, outside;
            // The manager is level 2, group 2, reporting to employee 1. The two employees below
            // report to the manager but sit at levels 2 and 3, so the LevelId filter must split
            // them.
            int managerId = NewEmployee(2, 2, 1, out manager);
            NewLeave(NewEmployee(2, 3, managerId, out inLevel), "Pending", new DateTime(Year, 3, 10));
            NewLeave(NewEmployee(3, 3, managerId, out outside), "Pending", new DateTime(Year, 3, 10));
            using (Site site = Site.SignIn(manager.ToLower()))
            {
                site.Get("Transactions/TA_UI_Transactions_View.aspx?LevelId=2&Status=Pending");
                Assert.Contains("Leaver " + inLevel, site.Text);
                // The leave date of 10 March appears day first, as 10/03/year.
                Assert.Contains("10/03/" + Year, site.Text);
                Assert.DoesNotContain("Leaver " + outside, site.Text);

                // Posting btnBack with no fields must land on the leave sanctions page. The
                // explicit LevelId=3 request after it must then show only the level-3 employee.
                site.PostBack(new Dictionary<string, string>(), "btnBack");
                Assert.Contains("TA_UI_Transaction_Sanctions.aspx?Type=Leave", site.Url);
                site.Get("Transactions/TA_UI_Transactions_View.aspx?LevelId=3&Status=Pending");
                Assert.Contains("Leaver " + outside, site.Text);
                Assert.DoesNotContain("Leaver " + inLevel, site.Text);
            }
            // The seeded login esha is sent to the landing page instead of the list.
            using (Site site = Site.SignIn("esha"))
            {
                site.Get("Transactions/TA_UI_Transactions_View.aspx?LevelId=2&Status=Pending");
                Assert.Contains("TransactionLandingPage.aspx", site.Url);
            }
        }

        [Fact]
        public void SanctionListOfAnApproverWithoutToDateEndsOnTheLastDayOfAShortEndMonth()
        {
            string manager, employee;
            int managerId = NewEmployee(2, 2, 1, out manager);
            NewLeave(NewEmployee(2, 3, managerId, out employee), "Pending", new DateTime(Year, 3, 10));
            // While the lambda runs, the active year ends on 30 June of next year, a 30-day month.
            // The list is opened with no to date and must still include the March leave.
            Site.WithYearEnd(new DateTime(Year + 1, 6, 30, 23, 59, 59), () =>
            {
                using (Site site = Site.SignIn(manager.ToLower()))
                {
                    site.Get("Transactions/TA_UI_Transactions_View.aspx?LevelId=2&Status=Pending");
                    Assert.Contains("Leaver " + employee, site.Text);
                }
            });
        }

        /// <summary>
        /// Pending shows only the pending row and Approved only the approved one; "All" and a null
        /// status both show every row.
        /// </summary>
        [Theory]
        [InlineData("Pending", true, false)]
        [InlineData("Approved", false, true)]
        [InlineData("All", true, true)]
        [InlineData(null, true, true)]
        public void SanctionListFiltersByStatusAndTheApproversOwnEmployees(string status, bool pendingShown, bool approvedShown)
        {
            string manager, pending, approved, other;
            int managerId = NewEmployee(2, 2, 1, out manager);
            NewLeave(NewEmployee(2, 3, managerId, out pending), "Pending", new DateTime(Year, 4, 1));
            NewLeave(NewEmployee(2, 3, managerId, out approved), "Approved", new DateTime(Year, 4, 1));
            // This employee reports to employee 1 rather than the manager, so it must never be in
            // the manager's own list whatever the status.
            NewLeave(NewEmployee(2, 3, 1, out other), "Pending", new DateTime(Year, 4, 1));
            LeaveApplicationEventData data = new LeaveApplicationEventData();
            // The call takes the manager's id and level "2" over the whole calendar year; each row
            // is reduced to its employee code for the checks.
            string[] own = data.GetLeaveSanctionDetails(managerId, "2", status, new DateTime(Year, 1, 1), new DateTime(Year, 12, 31), "", "Leaver", "", "Manager", 2, 0, 0)
                .Rows.Cast<DataRow>().Select(r => (string)r["Employee_Code_Id"]).ToArray();
            Assert.Equal(pendingShown, own.Contains(pending));
            Assert.Equal(approvedShown, own.Contains(approved));
            Assert.DoesNotContain(other, own);
            // The super-admin variant takes its dates as month-first strings and is given the
            // other employee's code. That leave is pending, so it is listed unless the status is
            // Approved.
            DataTable all = data.GetLeaveSanctionDetailsForSuperAdmin(1, null, status, "1/1/" + Year, "12/31/" + Year, "", "", other, "SuperAdmin", 1, 0, 0);
            // For example, status "Approved" expects false, and null expects true.
            Assert.Equal(status != "Approved", all.Rows.Cast<DataRow>().Any(r => (string)r["Employee_Code_Id"] == other));
        }

        [Fact]
        public void PermissionSearchRefusesToBeforeFromAndFindsByNameAndDates()
        {
            string code;
            int id = NewEmployee(2, 3, 2, out code);
            // One permission on 6 May from 09:00 to 10:00, reason Dentist.
            DataAccess.Execute("INSERT INTO Permission (Employee_Id, Permission_AppliedDate, Permission_Date, Permission_FromTime, Permission_ToTime, Permission_Hours, Permission_Reason) " +
                "VALUES (@p0, NOW(), @p1, @p2, @p3, '01:00', 'Dentist')", id, new DateTime(Year, 5, 6), new DateTime(Year, 5, 6, 9, 0, 0), new DateTime(Year, 5, 6, 10, 0, 0));
            using (Site site = Site.SignIn("admin"))
            {
                site.Get("Transactions/TA_UI_Transactions_LeavePermission.aspx");
                // The dates are day first: from 10 May to 1 May, so the from date is after the to
                // date and the search is refused with an empty grid.
                site.PostBack(new Dictionary<string, string> { { "txtPermissionStartDate", "10/05/" + Year }, { "txtPermissionEndDate", "01/05/" + Year } }, "btn_Search");
                Assert.Contains("alert('The from date should be earlier than or the same as the to date')", site.Html);
                Assert.DoesNotContain("Dentist", site.Text);
                Assert.Contains("No data to display", site.Text);

                // 1 to 10 May covers 6 May, so the permission is found by code.
                site.PostBack(new Dictionary<string, string> { { "txt_EmpName", code }, { "txtPermissionStartDate", "01/05/" + Year }, { "txtPermissionEndDate", "10/05/" + Year } }, "btn_Search");
                Assert.Contains("Leaver " + code, site.Text);
                // The date and the time range are separated by a non-breaking space in the page
                // text.
                Assert.Contains("06/05/" + Year + "\u00a009:00 To 10:00", site.Text);

                // 7 to 10 May starts after 6 May, so the same search now finds nothing.
                site.PostBack(new Dictionary<string, string> { { "txt_EmpName", code }, { "txtPermissionStartDate", "07/05/" + Year }, { "txtPermissionEndDate", "10/05/" + Year } }, "btn_Search");
                Assert.DoesNotContain("Leaver " + code, site.Text);
            }
            // Signed in as the employee, the page lists that employee's own permission and does
            // not contain the text "School meeting".
            using (Site site = Site.SignIn(code.ToLower()))
            {
                site.Get("Transactions/TA_UI_Transactions_LeavePermission.aspx");
                Assert.Contains("Dentist", site.Text);
                Assert.DoesNotContain("School meeting", site.Text);
            }
        }

        /// <summary>Signs in and posts the leave import page with a file (multipart), returning the page.</summary>
        static string Upload(string fileName, string content)
        {
            // A separate client with its own cookie container, so the session cookie from the
            // login post goes with the later requests of this method only.
            using (HttpClient client = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer() }) { BaseAddress = new Uri(Site.BaseUrl) })
            {
                string html = client.GetStringAsync("Index.aspx").Result;
                // The hidden fields of the login page are posted back with the credentials; the
                // import page's own hidden fields are read again below.
                Dictionary<string, string> form = Site.HiddenFields(html);
                form["txtLoginId"] = "admin"; form["txtPassword"] = "ta123"; form["btnLogin"] = "Sign in";
                client.PostAsync("Index.aspx", new FormUrlEncodedContent(form)).Wait();
                html = client.GetStringAsync("Transactions/TA_UI_Transactions_LeaveImport.aspx").Result;
                MultipartFormDataContent post = new MultipartFormDataContent();
                form = Site.HiddenFields(html);
                // Setting __EVENTTARGET to btn_Upload makes the postback count as a click on the
                // upload button.
                form["__EVENTTARGET"] = "btn_Upload";
                foreach (KeyValuePair<string, string> f in form)
                    post.Add(new StringContent(f.Value), f.Key);
                // The file goes in the part named fuleave, with the given file name and the
                // content encoded as UTF-8.
                post.Add(new ByteArrayContent(Encoding.UTF8.GetBytes(content)), "fuleave", fileName);
                return client.PostAsync("Transactions/TA_UI_Transactions_LeaveImport.aspx", post).Result.Content.ReadAsStringAsync().Result;
            }
        }

        /// <summary>
        /// The seven-column header with CRLF; the template test compares the downloaded template
        /// against it, trimmed.
        /// </summary>
        const string Header = "Sl.no,Employee_Code_Id,FromDate,ToDate,LeaveType,NumberOfDays,Reason\r\n";

        [Fact]
        public void ImportStoresNothingOfAFileWithAnUnknownEmployeeAndAllOfTheCorrectedFile()
        {
            string code, other;
            int id = NewEmployee(2, 3, 2, out code);
            int otherId = NewEmployee(2, 3, 2, out other);
            // A valid row: 2 to 3 February, type CL, 2 days.
            string good = "1," + code + ",02/02/" + Year + ",03/02/" + Year + ",CL,2,Trip\r\n";
            // The second row's code has "NOBODY" prefixed, so no employee matches it.
            string html = Upload("leave.csv", Header + good + "2,NOBODY" + code + ",02/02/" + Year + ",03/02/" + Year + ",CL,2,Trip\r\n");
            Assert.Contains("Leave data is not imported Successfully. Invalid data found", html);
            Assert.Contains("NOBODY" + code, html);
            Assert.Contains("Unknown employee", html);
            // No row exists for the valid row's employee, so one bad row stops the whole file from
            // being stored.
            Assert.Equal(0L, Convert.ToInt64(DataAccess.Scalar("SELECT COUNT(*) FROM LeaveApplication WHERE Employee_Id = @p0", id)));

            // The corrected file names the second employee, a leave type given by name, and a
            // reason with a comma inside it.
            Assert.Contains("alert('Leave data imported successfully')", Upload("leave.csv", Header + good + "2," + other + ",02/02/" + Year + ",02/02/" + Year + ",Sick Leave,1,Fever, cough\r\n"));
            // Single requires exactly one stored row for the first employee after the two uploads.
            DataRow stored = DataAccess.Select("SELECT * FROM LeaveApplication WHERE Employee_Id = @p0", id).Tables[0].Rows.Cast<DataRow>().Single();
            Assert.Equal(new DateTime(Year, 2, 2), stored["FromDate"]);
            Assert.Equal(2m, stored["NumberOfDays"]);
            // Imported leave is stored as Approved without going through sanction.
            Assert.Equal("Approved", stored["Status"]);
            Assert.Equal(1L, Convert.ToInt64(DataAccess.Scalar("SELECT COUNT(*) FROM LeaveApplication WHERE Employee_Id = @p0", otherId)));
            // "Fever, cough" is stored whole, so the comma in the last field does not split it.
            Assert.Equal("Fever, cough", DataAccess.Scalar("SELECT Reason FROM LeaveApplication WHERE Employee_Id = @p0", otherId));
        }

        [Theory]
        [InlineData("leave.txt", Header, "alert('The uploaded file is not a .csv file')")]
        [InlineData("leave.csv", "Employee_Code_Id,FromDate\r\nE001,01/01/2020\r\n", "alert('Import the valid CSV file')")]
        public void ImportRefusesAWrongFile(string fileName, string content, string alert)
        {
            Assert.Contains(alert, Upload(fileName, content));
        }

        /// <summary>
        /// Each row is wrong for one reason. The year is appended to day/month, and 31/02 is not a
        /// real date. Three days does not fit 1–2 June, and 0 days is refused. 10 June clashes with
        /// the pending leave seeded below. A Manager importer is refused because the employee
        /// reports to employee 1, not to importer 2.
        /// </summary>
        [Theory]
        [InlineData("XX", "01/06", "01/06", "1", "SuperAdmin", "Unknown leave type")]
        [InlineData("CL", "31/02", "01/03", "1", "SuperAdmin", "Invalid date")]
        [InlineData("CL", "05/06", "04/06", "1", "SuperAdmin", "To date before from date")]
        [InlineData("CL", "01/06", "02/06", "3", "SuperAdmin", "Invalid number of days")]
        [InlineData("CL", "01/06", "01/06", "0", "SuperAdmin", "Invalid number of days")]
        [InlineData("CL", "10/06", "10/06", "1", "SuperAdmin", "Leave already applied for these dates")]
        [InlineData("CL", "01/06", "01/06", "1", "Manager", "Employee not under the importer")]
        public void ImportAnswersAnInvalidRowWithItsReason(string type, string from, string to, string days, string group, string error)
        {
            string code;
            int id = NewEmployee(2, 3, 1, out code);
            NewLeave(id, "Pending", new DateTime(Year, 6, 10));
            // The rows are passed as dataset XML: a dsLeave root with one dtLeave row whose
            // elements match the CSV header.
            string xml = "<dsLeave><dtLeave><Sl.no>1</Sl.no><Employee_Code_Id>" + code + "</Employee_Code_Id><FromDate>" + from + "/" + Year + "</FromDate><ToDate>" +
                to + "/" + Year + "</ToDate><LeaveType>" + type + "</LeaveType><NumberOfDays>" + days + "</NumberOfDays><Reason>r</Reason></dtLeave></dsLeave>";
            DataTable answer = new LeaveApplicationEventData().ImportLeaveApplication(xml, 2, group).Tables[0];
            Assert.Equal(error, answer.Rows.Cast<DataRow>().Single()["Error"]);
            // Only the seeded pending leave exists afterwards, so an invalid row stores nothing.
            Assert.Equal(1L, Convert.ToInt64(DataAccess.Scalar("SELECT COUNT(*) FROM LeaveApplication WHERE Employee_Id = @p0", id)));
        }

        [Fact]
        public void TemplateIsTheSevenColumnCsvHeader()
        {
            using (Site site = Site.SignIn("admin"))
            {
                site.Get("Transactions/TA_UI_Transactions_LeaveImport.aspx");
                // btnTemplate answers with the bare CSV header as the response body.
                site.PostBack(new Dictionary<string, string>(), "btnTemplate");
                Assert.Equal(Header.Trim(), site.Html.Trim());
            }
        }

        /// <summary>From the landing page to the encashment list, then the Modify link of the encashment given.</summary>
        static void OpenEncashment(Site site, int encashmentId)
        {
            site.Get("Transactions/TransactionLandingPage.aspx");
            // The encashment list link is taken from the landing page's HTML rather than typed in.
            site.Get("Transactions/" + Regex.Match(site.Html, "href=\"(TA_UI_Transaction_Encashment.aspx)\"").Groups[1].Value);
            // The Modify link is found by EncashmentId= followed by &. HtmlDecode turns &amp; back
            // into & before the request.
            site.Get("Transactions/" + WebUtility.HtmlDecode(Regex.Match(site.Html, "href='([^']*EncashmentId=" + encashmentId + "&[^']*)'").Groups[1].Value));
        }

        [Fact]
        public void EncashmentEditFromTheListIsStoredAndMovesTheBalance()
        {
            string code;
            int id = NewEmployee(2, 3, 2, out code);
            // A quota of 10 days of type 3 with 3 already encashed, plus the matching 3-day
            // encashment below.
            DataAccess.Execute("INSERT INTO LeaveQuota (Employee_Id, LeaveType_Id, YearSettings_Id, NoOfDays, EncashedDays) SELECT @p0, 3, YearSettings_Id, 10, 3 FROM YearSettings WHERE IsActive = 1", id);
            DataAccess.Execute("INSERT INTO LeaveEncashment (Employee_Id, LeaveType_Id, YearSettings_Id, ApplicationDate, NoOfDays, Reason) SELECT @p0, 3, YearSettings_Id, NOW(), 3, 'Old' FROM YearSettings WHERE IsActive = 1", id);
            int encashmentId = Convert.ToInt32(DataAccess.Scalar("SELECT Encashment_Id FROM LeaveEncashment WHERE Employee_Id = @p0", id));
            using (Site site = Site.SignIn("admin"))
            {
                OpenEncashment(site, encashmentId);
                // Remaining days shows 10 while this encashment is being edited: 10 quota, less 3
                // encashed, plus this encashment's own 3.
                Assert.Contains("Remaining days 10", site.Text);
                // The edit page is kept so it can be posted again after the save.
                string form = site.Html;
                site.PostBack(new Dictionary<string, string> { { "txt_Numberofdays", "11" }, { "txtReason", "More" } }, "btn_Save");
                Assert.Contains("alert('The number of days applied should not be more than the remaining leaves')", site.Html);
                site.PostBack(new Dictionary<string, string> { { "txt_Numberofdays", "0" }, { "txtReason", "More" } }, "btn_Save");
                Assert.Contains("alert('The number of days applied should be greater than zero')", site.Html);
                // A reason of 100 lines of "Family trip" is refused: no success alert appears.
                site.PostBack(new Dictionary<string, string> { { "txt_Numberofdays", "5" }, { "txtReason", string.Join("\r\n", Enumerable.Repeat("Family trip", 100)) } }, "btn_Save");
                Assert.DoesNotContain("alert('Encashment application updated successfully')", site.Html);
                site.PostBack(new Dictionary<string, string> { { "txt_Numberofdays", "5" }, { "txtReason", "More" } }, "btn_Save");
                Assert.Contains("alert('Encashment application updated successfully')", site.Html);
                Assert.Contains("location.replace('TA_UI_Transaction_Encashment.aspx')", site.Html);
                // Re-posting the kept page must leave the encashment at 5 days, as the reopened
                // form checks below.
                site.PostBackRaw(new Dictionary<string, string> { { "txt_Numberofdays", "5" }, { "txtReason", "More" } }, "btn_Save", null, form);

                OpenEncashment(site, encashmentId);
                // After the saved 5 days, remaining still shows 10: 10 − 5 + 5.
                Assert.Contains("Remaining days 10", site.Text);
                Assert.Contains("value=\"5\"", site.Html);
                site.PostBack(new Dictionary<string, string> { { "txt_Numberofdays", "4" }, { "txtReason", "Less" } }, "btn_Save");
                site.Get("Transactions/TA_UI_Transaction_Encashment.aspx");
                // The list row reads code, name, type, days to two decimals, reason and the Modify
                // link.
                Assert.Contains(code + " Leaver " + code + " Earned Leave 4.00 Less Modify", site.Text);
            }
            Assert.Equal(4m, DataAccess.Scalar("SELECT NoOfDays FROM LeaveEncashment WHERE Encashment_Id = @p0", encashmentId));
            Assert.Equal(4m, DataAccess.Scalar("SELECT EncashedDays FROM LeaveQuota WHERE Employee_Id = @p0 AND LeaveType_Id = 3", id));
            // Both tables now hold 4, so the remaining balance is 10 − 4 = 6.
            Assert.Equal(6d, Convert.ToDouble(new LeaveApplicationEventData().GetRemainingNumberOfLeave(id.ToString(), 3).Tables[0].Rows[0]["RemainingNoOfLeaves"]));
        }
    }
}
