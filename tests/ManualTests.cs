/*
 * Integration tests for the manual time entry and comp-off pages of a time-attendance web
 * application. Each test drives the pages through a signed-in Site session that gets pages and
 * posts back form fields, then checks the rendered HTML (alert and redirect scripts, list rows)
 * and the database through DataAccess. Helpers seed a fresh inactive employee with a shift, build
 * the fields of a single entry, read back stored entries and punch counts, and find list rows and
 * mails by the employee's unique code. Some tests call ManualEntryEventData directly for duplicate
 * checks, permission filtering and group sanction. The tests rely on seeded users (admin, manager,
 * esha) and seeded employees with ids 2 to 5.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using Xunit;

namespace TimeAttendance.Tests
{
    public class ManualTests
    {
        /// <summary>
        /// Add page path, relative to the site root, used by several tests.
        /// </summary>
        const string AddPage = "Transactions/TA_UI_Transactions_ManualTimeEntryAdd.aspx";

        public ManualTests()
        {
            // xUnit builds a new instance for each test, so Configure runs before every test,
            // ahead of any sign-in.
            Site.Configure();
        }

        /// <summary>A day of the active (current) year before today, for entries that must lie in the past.</summary>
        static DateTime Day(int daysBack)
        {
            // Going back may cross into the previous year.
            DateTime day = DateTime.Today.AddDays(-daysBack);
            // In that case the first day of the current year is returned. For example, with today
            // the second day of the year, Day(3) lands in the previous year, so the first day of
            // this year comes back instead.
            return day.Year == DateTime.Today.Year ? day : new DateTime(DateTime.Today.Year, 1, 1);
        }

        /// <summary>
        /// A new employee of Operations reporting to the manager (sanctioned by admin), with a shift on the day; inactive, so that
        /// the employee lists of other tests stay as seeded.
        /// </summary>
        static int NewEmployee(DateTime shiftDay, out string code)
        {
            // "M" plus ten uppercase hex digits of a new GUID gives an 11-character code unique to
            // the test. Rows, list entries and mails are later found by this code.
            code = "M" + Guid.NewGuid().ToString("N").Substring(0, 10).ToUpper();
            // Parameters bind by position to @p0..@p2. The email is the lowercased code, so mails
            // to this employee also carry the code.
            DataAccess.Execute("INSERT INTO Employee (Employee_Code_Id, EmployeeName, Email, DateOfJoining, CompanyId, Level_Id, ReportingTo, SanctioningAuthority, " +
                "UserGroup_Id, IsActive) VALUES (@p0, @p1, @p2, '2020-01-01', 1, 2, 2, 1, 3, 0)", code, "Manual Tester " + code, code.ToLower() + "@example.com");
            // The generated id is read back through the unique code.
            int id = Convert.ToInt32(DataAccess.Scalar("SELECT Employee_Id FROM Employee WHERE Employee_Code_Id = @p0", code));
            // Only this one day gets a shift, with shift id 1.
            DataAccess.Execute("INSERT INTO ShiftAllocation (Employee_Id, ShiftDate, ShiftId) VALUES (@p0, @p1, 1)", id, shiftDay);
            return id;
        }

        static DataTable Entries(int employeeId)
        {
            // Dates come back as dd/mm/yyyy and times as HH:mm text, so they compare directly with
            // the strings the tests post. Ordering by id keeps insertion order, which later tests
            // index into.
            return DataAccess.Select("SELECT ManualTimeEntry_Id, DATE_FORMAT(InDate, '%d/%m/%Y') AS InDate, TIME_FORMAT(InTime, '%H:%i') AS InTime, " +
                "TIME_FORMAT(OutTime, '%H:%i') AS OutTime, Status, Reason, CreatedBy, Route_Id FROM ManualTimeEntry WHERE Employee_Id = @p0 ORDER BY ManualTimeEntry_Id", employeeId).Tables[0];
        }

        static int Punches(int employeeId)
        {
            // Counts every punch of the employee on any day, not just one day's.
            return Convert.ToInt32(DataAccess.Scalar("SELECT COUNT(*) FROM Punches WHERE Employee_Id = @p0", employeeId));
        }

        /// <summary>The fields of a single entry (as the page's script leaves them) for the in and out date and time.</summary>
        static Dictionary<string, string> Entry(string code, string inDate, string inTime, string outDate, string outTime)
        {
            // An empty in or out date and time leaves that side of the entry blank. Terminals 1
            // and 2 and the IN and OUT punch types are set both in the dropdowns and in the hidden
            // fields.
            return new Dictionary<string, string> {
                { "EntryType", "rbtSingle" }, { "GroupEntryType", "rbtOnDuty" }, { "WeeklyOff", "rbExcludingWeeklyOff" }, { "txt_EmployeeId", code },
                { "ddlEntranceName", "1" }, { "txt_InDate", inDate }, { "txt_ShiftIn", inTime }, { "ddlInTerminals", "1" }, { "ddlInPunchTypes", "IN" },
                { "hdn_InPunchType", "IN" }, { "txt_OutDate", outDate }, { "txt_ShiftOut", outTime }, { "ddlOutTerminals", "2" }, { "ddlOutPunchTypes", "OUT" },
                { "hdn_OutPunchType", "OUT" }, { "txt_Reason", "Forgot the card's punch" }, { "ddlRouteName", "0" }, { "ddl_Reason", "" } };
        }

        /// <summary>Whether a row of the list page holds every one of the texts.</summary>
        static bool Listed(string html, params string[] texts)
        {
            // The lazy match with Singleline takes each tr element, even one spread over lines.
            // Each row is HTML-decoded before the check, so encoded characters in a row still
            // match plain text.
            return Regex.Matches(html, "<tr.*?</tr>", RegexOptions.Singleline).Cast<Match>().Any(r => texts.All(WebUtility.HtmlDecode(r.Value).Contains));
        }

        /// <summary>A date and time as the manual time entry list shows it.</summary>
        static string Shown(DateTime day, string time)
        {
            // Shown(day, "18:20") gives the day as yyyy-MM-dd, then " - 06:20 PM". The invariant
            // culture fixes the AM/PM text.
            return day.ToString("yyyy-MM-dd") + " - " + DateTime.ParseExact(time, "HH:mm", CultureInfo.InvariantCulture).ToString("hh:mm tt", CultureInfo.InvariantCulture);
        }

        static string MailsOf(string code)
        {
            // Yields an empty string when no captured mail mentions the code, which the first test
            // relies on.
            return string.Join("\n", Site.Mails().Where(m => m.Contains(code)));
        }

        [Fact]
        public void SingleEntryIsStoredApprovedWithoutTheLicenceWithItsPunchesAndNoMail()
        {
            DateTime day = Day(1);
            string code;
            int id = NewEmployee(day, out code);
            using (Site site = Site.SignIn("admin"))
            {
                site.Get(AddPage);
                // Posts the entry form through the btn_Add button, with the in and out on the same
                // day.
                site.PostBack(Entry(code, day.ToString("dd/MM/yyyy"), "09:10", day.ToString("dd/MM/yyyy"), "18:20"), "btn_Add");
                Assert.Contains("alert('The manual time entry is saved.')", site.Html);
                // After saving, the page redirects to the list by script.
                Assert.Contains("location.replace('TA_UI_Transactions_ManualTimeEntry.aspx')", site.Html);
                site.Get("Transactions/TA_UI_Transactions_ManualTimeEntry.aspx");
                // The list row must carry the code, the name, both formatted times, the punch
                // types and the status.
                Assert.True(Listed(site.Html, code, "Manual Tester " + code, Shown(day, "09:10"), Shown(day, "18:20"), "IN / OUT", "Approved"));
            }
            DataRow row = Entries(id).Rows.Cast<DataRow>().Single();
            Assert.Equal(new object[] { day.ToString("dd/MM/yyyy"), "09:10", "18:20", "Approved", "Forgot the card's punch", 1 },
                new[] { row["InDate"], row["InTime"], row["OutTime"], row["Status"], row["Reason"], row["CreatedBy"] });
            // One punch for the in time and one for the out time.
            Assert.Equal(2, Punches(id));
            // Only Pending and Forwarded entries are mailed; with no licence for page 98 every entry is Approved.
            Assert.Equal("", MailsOf(code));
        }

        [Fact]
        public void SelfServiceUserEntersOnlyForHimself()
        {
            DateTime day = Day(2);
            // Next's upper bound is exclusive, so the minute is two digits from 10 to 58. The in
            // time stays valid HH:mm and is likely new for the seeded employee on each run.
            string minute = new Random().Next(10, 59).ToString();
            using (Site site = Site.SignIn("esha"))
            {
                site.Get(AddPage);
                // The employee box of a self-service user is matched by its name attribute.
                string box = Regex.Match(site.Html, "<input[^>]*name=\"txt_EmployeeId\"[^>]*>").Value;
                // The box must be prefilled with the user's own code and disabled.
                Assert.Contains("value=\"E003\"", box);
                Assert.Contains("disabled", box);
                // E004 is posted anyway, with only an in date and time.
                site.PostBack(Entry("E004", day.ToString("dd/MM/yyyy"), "07:" + minute, "", ""), "btn_Add");
            }
            // Ids 3 and 4 are taken here as the seeded E003 and E004. The entry lands on the
            // signed-in user, not on the posted code.
            Assert.Contains(Entries(3).Rows.Cast<DataRow>(), r => Convert.ToString(r["InTime"]) == "07:" + minute);
            Assert.DoesNotContain(Entries(4).Rows.Cast<DataRow>(), r => Convert.ToString(r["InTime"]) == "07:" + minute);
        }

        /// <summary>
        /// Inputs are an empty form, an out time with no in time, an out before the in, and today
        /// at 23:59 as the in. "D" stands for the test day and "T" for today.
        /// </summary>
        [Theory]
        [InlineData("", "", "", "", "Enter the in date and time or the out date and time.")]
        [InlineData("D", "", "D", "17:00", "Enter the in time.")]
        [InlineData("D", "18:00", "D", "08:00", "The out date and time must be after the in date and time.")]
        [InlineData("T", "23:59", "", "", "The in date and time may not be in the future.")]
        public void EmptyFutureOrInvertedDatesAndTimesAreRefused(string inDate, string inTime, string outDate, string outTime, string message)
        {
            DateTime day = Day(3);
            // Any other value, here only the empty string, is passed through unchanged.
            Func<string, string> date = d => d == "D" ? day.ToString("dd/MM/yyyy") : d == "T" ? DateTime.Today.ToString("dd/MM/yyyy") : d;
            string code;
            int id = NewEmployee(day, out code);
            using (Site site = Site.SignIn("admin"))
            {
                site.Get(AddPage);
                site.PostBack(Entry(code, date(inDate), inTime, date(outDate), outTime), "btn_Add");
                // The refusal shows as a script alert with the case's message.
                Assert.Contains("alert('" + message + "')", site.Html);
            }
            // A refused entry stores nothing.
            Assert.Empty(Entries(id).Rows);
        }

        [Fact]
        public void DuplicateEntryIsRefused()
        {
            DateTime day = Day(4);
            string code;
            int id = NewEmployee(day, out code);
            using (Site site = Site.SignIn("admin"))
            {
                site.Get(AddPage);
                // The first post stores an in-only entry at 08:30.
                site.PostBack(Entry(code, day.ToString("dd/MM/yyyy"), "08:30", "", ""), "btn_Add");
                site.Get(AddPage);
                // The second post repeats the same in time, now with an out time, and is refused.
                site.PostBack(Entry(code, day.ToString("dd/MM/yyyy"), "08:30", day.ToString("dd/MM/yyyy"), "16:00"), "btn_Add");
                Assert.Contains("alert('A manual entry with this in or out date and time already exists.')", site.Html);
            }
            Assert.Single(Entries(id).Rows);
            // CheckManualEntry takes the date as yyyy/MM/dd. It returns 0 for 08:31, one minute
            // after the stored entry.
            Assert.Equal(0, new ManualEntryEventData().CheckManualEntry(code, day.ToString("yyyy/MM/dd"), "08:31", "", ""));
        }

        /// <summary>
        /// An on-duty entry with in and out at the test minute and route 0, and a bus-late entry
        /// with only an out time and route 2.
        /// </summary>
        [Theory]
        [InlineData("rbtOnDuty", "05:", "20:", "0")]
        [InlineData("rbtBusLate", "", "21:", "2")]
        public void GroupEntryStoresOneRowPerPickedEmployeeLeavingOutDuplicates(string groupType, string inHour, string outHour, string route)
        {
            // The seeded employees E002, E004 and E005 (shifts all year), at a minute of their own; E005 already has that entry.
            DateTime day = Day(5);
            // The out time is always set. The in time is empty when the case gives no in hour.
            string minute = new Random().Next(10, 59).ToString(), inTime = inHour == "" ? "" : inHour + minute, outTime = outHour + minute;
            // Seeds a Pending entry for E005 with in at 05 and the run's out time. In both cases
            // E005 already holds an entry with this out time.
            new ManualEntryEventData().InsertManualEntry("E005", DateTime.Today, day.ToString("yyyy/MM/dd"), "05:" + minute, "IN", day.ToString("yyyy/MM/dd"),
                outTime, "OUT", 1, 2, "Earlier", 0, "Pending", DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss"), 1, "1", 0, 0);
            using (Site site = Site.SignIn("admin"))
            {
                site.Get("Transactions/TA_UI_Transactions_ManualTimeEntryGroupSelect.aspx");
                // Finds the checkbox names (cblEmployees$n) whose values are employee ids 2, 4 and
                // 5. The names become the posted keys and the ids their values.
                Dictionary<string, string> picked = new[] { 2, 4, 5 }.ToDictionary(
                    i => Regex.Match(site.Html, "name=\"(cblEmployees\\$\\d+)\" value=\"" + i + "\"").Groups[1].Value, i => i.ToString());
                // btnAdd is posted as a field here, not as the button argument.
                picked["btnAdd"] = "Add";
                site.PostBack(picked);
                Assert.Contains("Olga Operations", site.Html);
                // The code is left empty because the employees come from the group selection.
                Dictionary<string, string> fields = Entry("", inTime == "" ? "" : day.ToString("dd/MM/yyyy"), inTime, day.ToString("dd/MM/yyyy"), outTime);
                fields["EntryType"] = "rbtGroup";
                fields["GroupEntryType"] = groupType;
                fields["txt_Reason"] = "Stock count " + minute;
                fields["ddlRouteName"] = route;
                site.PostBack(fields, "btn_Add");
                // The save ends on the list page.
                Assert.EndsWith("TA_UI_Transactions_ManualTimeEntry.aspx", site.Url);
                Assert.True(Listed(site.Html, "E004", "Farid Finance", Shown(day, outTime), "Approved"));
            }
            // Filtering by the run's out time keeps only this run's rows. Each row becomes
            // Status|InTime|Reason|Route_Id.
            Func<int, string[]> stored = id => Entries(id).Rows.Cast<DataRow>().Where(r => Convert.ToString(r["OutTime"]) == outTime)
                .Select(r => r["Status"] + "|" + r["InTime"] + "|" + r["Reason"] + "|" + r["Route_Id"]).ToArray();
            Assert.Equal(new[] { "Approved|" + inTime + "|Stock count " + minute + "|" + route }, stored(2));
            Assert.Equal(new[] { "Approved|" + inTime + "|Stock count " + minute + "|" + route }, stored(4));
            // E005 keeps only its earlier Pending row; no second row was added for it.
            Assert.Equal(new[] { "Pending|05:" + minute + "|Earlier|0" }, stored(5));
        }

        [Fact]
        public void GroupEntryLeavesOutEmployeesOnAPermissionThen()
        {
            DateTime day = Day(6);
            string code;
            int id = NewEmployee(day, out code);
            // An Approved permission on the test day from 08:00 to 10:00, two hours long.
            DataAccess.Execute("INSERT INTO Permission (Employee_Id, Permission_AppliedDate, Permission_Date, Permission_FromTime, Permission_ToTime, Permission_Hours, " +
                "Permission_Status) VALUES (@p0, NOW(), @p1, @p2, @p3, '02:00', 'Approved')", id, day, day.AddHours(8), day.AddHours(10));
            // Group list in the XML form the method takes: the new employee and employee 2.
            string xml = "<DocumentElement><Table><EmpID>" + id + "</EmpID></Table><Table><EmpID>2</EmpID></Table></DocumentElement>";
            string date = day.ToString("yyyy/MM/dd");
            ManualEntryEventData data = new ManualEntryEventData();
            // An in time of 09:00 falls inside the new employee's permission, so only that id
            // comes back, as a long in EmployeeAutoId.
            Assert.Equal(new[] { (long)id }, data.CheckPermissionForManualEntry_Group(date, "09:00", "", "", xml).Tables[0].Rows.Cast<DataRow>().Select(r => (long)r["EmployeeAutoId"]));
            // An in at 07:00 and out at 17:00 yield no rows for either employee.
            Assert.Empty(data.CheckPermissionForManualEntry_Group(date, "07:00", date, "17:00", xml).Tables[0].Rows);
        }

        [Fact]
        public void ApprovalPopupWithoutTheLicenceCloses()
        {
            using (Site site = Site.SignIn("manager"))
            {
                // Opens the approval popup with Pending status and category and type 0.
                site.Get("Transactions/TA_UI_Transactions_PopUpManualTimeApproval.aspx?Status=Pending&EmpCategory=0&EmpType=0");
                // Without the licence the page only emits the script that hides the modal, and no
                // entry reason is rendered.
                Assert.Contains("parent.$('#myModal').modal('hide');", site.Html);
                Assert.DoesNotContain("Card left at home", site.Html);
            }
        }

        [Fact]
        public void SanctionOfSelectedEntriesChangesTheirStatusAndPunches()
        {
            // Same day offset as another test, but with a fresh employee, so their rows do not
            // meet.
            DateTime day = Day(6);
            string code;
            int id = NewEmployee(day, out code);
            ManualEntryEventData data = new ManualEntryEventData();
            // Two in-only Pending entries at 07:00 and 08:00.
            foreach (string time in new[] { "07:00", "08:00" })
                data.InsertManualEntry(code, DateTime.Today, day.ToString("yyyy/MM/dd"), time, "IN", "", "", "", 1, 0, "Missed", 0, "Pending",
                    DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss"), 1, "1", 0, 0);
            // Pending entries add no punches.
            Assert.Equal(0, Punches(id));

            // The reporting-to person (manager, 2) sees both; the page sends the selected rows without the shown columns.
            DataTable list = data.GetManualEntrySanctionDetails(2, null, "Pending", code, "", 0, 0, day, day, "", "Manager", 2);
            Assert.Equal(2, list.Rows.Count);
            // Employee 5 viewing as "Employee" sees none of them.
            Assert.Empty(data.GetManualEntrySanctionDetails(5, null, "Pending", code, "", 0, 0, day, day, "", "Employee", 2).Rows);
            // Marks only the first listed row as selected, as the page does.
            list.Rows[0]["SelectedRecords"] = "1";
            list.DefaultView.RowFilter = "SelectedRecords = 1";
            // The row filter copies just the selected rows into a new table.
            DataTable selected = list.DefaultView.ToTable();
            // Drops the display columns, so the XML holds only what the page sends.
            foreach (string column in new[] { "name", "Employee_Code_Id", "Employee_FirstName", "ManualTimeEntry_Date", "InDateTime", "OutDateTime",
                "ManualTimeEntry_Status", "ManualTimeEntry_Reason", "SelectedRecords" })
                selected.Columns.Remove(column);
            StringWriter xml = new StringWriter();
            // WriteXml wraps the rows in a document element, the form the sanction method reads.
            selected.WriteXml(xml);

            // One row updated and no processed days hit.
            DataRow result = data.UpdateManualTimeEntrySanction_Group("Approved", "Checked", 2, xml.ToString()).Tables[0].Rows[0];
            Assert.Equal(new object[] { 1, 0 }, new[] { result["UpdateCount"], result["ProcessedDataCount"] });
            Assert.Equal(new[] { "Approved", "Pending" }, Entries(id).Rows.Cast<DataRow>().Select(r => (string)r["Status"]));
            // Approving the in-only entry creates one punch.
            Assert.Equal(1, Punches(id));

            // Rejecting the same selection turns it to Rejected.
            data.UpdateManualTimeEntrySanction_Group("Rejected", "Wrong day", 2, xml.ToString());
            Assert.Equal(new[] { "Rejected", "Pending" }, Entries(id).Rows.Cast<DataRow>().Select(r => (string)r["Status"]));
            // The rejection removes the punch the approval created.
            Assert.Equal(0, Punches(id));

            // Once the day's attendance is processed the status stays.
            DataAccess.Execute("INSERT INTO ProcessedData (Employee_Id, ProcessDate, IsProcessed) VALUES (@p0, @p1, 1)", id, day);
            // With the day marked processed, the same approval updates nothing and reports one
            // processed day.
            result = data.UpdateManualTimeEntrySanction_Group("Approved", "Again", 2, xml.ToString()).Tables[0].Rows[0];
            Assert.Equal(new object[] { 0, 1 }, new[] { result["UpdateCount"], result["ProcessedDataCount"] });
            // The status stays Rejected.
            Assert.Equal("Rejected", Entries(id).Rows[0]["Status"]);
        }

        static int NewCompOff(out string code)
        {
            // The employee's shift lies on Day(1); the comp-off itself is for nine days back.
            int employeeId = NewEmployee(Day(1), out code);
            // Duty nine days back from 09:00 to 17:00, eight worked hours, no extra minutes,
            // status Eligible.
            DataAccess.Execute("INSERT INTO CompOff (Employee_Id, ApplicationDate, DutyDate, DayWorked, InTime, OutTime, WorkedHours, ExtraMins, OverTimeStatus, Reason) " +
                "VALUES (@p0, CURDATE(), CURDATE() - INTERVAL 9 DAY, 'Full Day', CURDATE() - INTERVAL 9 DAY + INTERVAL 9 HOUR, CURDATE() - INTERVAL 9 DAY + INTERVAL 17 HOUR, " +
                "'08:00', 0, 'Eligible', 'Inventory')", employeeId);
            return Convert.ToInt32(DataAccess.Scalar("SELECT Compensation_Id FROM CompOff WHERE Employee_Id = @p0", employeeId));
        }

        /// <summary>
        /// Opens the comp-off edit page from the landing page's comp-off list and saves it with the work data its script puts
        /// into the hidden fields.
        /// </summary>
        static void SaveCompOff(Site site, int compOffId, string dutyDate, string reason)
        {
            // Reaches the edit page through the landing page's links, as a user would.
            site.Get("Transactions/TransactionLandingPage.aspx");
            site.Get("Transactions/" + Regex.Match(site.Html, "href=\"(TA_UI_Transactions_ManualCompensationEntry.aspx)\"").Groups[1].Value);
            // The edit link is matched by the comp-off id in its query string.
            site.Get("Transactions/" + Regex.Match(site.Html, "href=\"(TA_UI_Transactions_ManualCompensationEntry_Edit.aspx\\?CoffId=" + compOffId + ")\"").Groups[1].Value);
            // Parses the compOffWork script object's key:'value' pairs into a dictionary. The
            // posted hidden fields below read their values from it.
            Dictionary<string, string> work = Regex.Matches(Regex.Match(site.Html, "var compOffWork = ([^;]*);").Groups[1].Value, "(\\w+):'([^']*)'")
                .Cast<Match>().ToDictionary(m => m.Groups[1].Value, m => m.Groups[2].Value);
            // Posts the new duty date and reason with the work data unchanged, through btnAdd.
            site.PostBack(new Dictionary<string, string> {
                { "txtFromDate", dutyDate }, { "txtReason", reason }, { "Txt_OTType", work["dayWorked"] }, { "hdfTopLevelID", work["topLevelId"] },
                { "hdfExtraMins", work["extraMins"] }, { "hdfOverTimeStatus", work["overTimeStatus"] }, { "hdfDayWorked", work["dayWorked"] },
                { "hdfInPunchTime", work["inPunch"] }, { "hdfoutPunchTime", work["outPunch"] }, { "hdnDayCompStatus", work["dayCompStatus"] } }, "btnAdd");
        }

        [Fact]
        public void CompOffEditStoresTheChangeAndMailsIt()
        {
            string code;
            int compOffId = NewCompOff(out code);
            // Eight days back, one day after the stored duty date.
            string dutyDate = DateTime.Today.AddDays(-8).ToString("dd/MM/yyyy");
            using (Site site = Site.SignIn("admin"))
            {
                SaveCompOff(site, compOffId, dutyDate, "Inventory and audit");
                Assert.Contains("alert('The comp-off request is saved and mailed.')", site.Html);
                Assert.Contains("location.replace('TA_UI_Transactions_ManualCompensationEntry.aspx')", site.Html);
                site.Get("Transactions/TA_UI_Transactions_ManualCompensationEntry.aspx");
                Assert.True(Listed(site.Html, code, dutyDate, "Inventory and audit"));
            }
            DataRow row = DataAccess.Select("SELECT DATE_FORMAT(DutyDate, '%d/%m/%Y') AS DutyDate, DATE_FORMAT(InTime, '%d/%m/%Y %H:%i') AS InTime, Reason " +
                "FROM CompOff WHERE Compensation_Id = @p0", compOffId).Tables[0].Rows[0];
            // The in time moves to the new duty date and keeps its 09:00 time.
            Assert.Equal(new object[] { dutyDate, dutyDate + " 09:00", "Inventory and audit" }, new[] { row["DutyDate"], row["InTime"], row["Reason"] });
            string mail = MailsOf(code);
            // The mail subject names the modify action and the new duty date.
            Assert.Contains("Subject: Compensation Off Request - Modify - " + dutyDate, mail);
            // The mail goes to the manager.
            Assert.Contains("To: manager@example.com", mail);
        }

        [Fact]
        public void CompOffEditOfASelfServiceUserRefusesAPastDutyDate()
        {
            string code;
            int compOffId = NewCompOff(out code);
            // Moves the comp-off to employee 3, the seeded E003 that esha enters for.
            DataAccess.Execute("UPDATE CompOff SET Employee_Id = 3 WHERE Compensation_Id = @p0", compOffId);
            using (Site site = Site.SignIn("esha"))
            {
                // A duty date three days back counts as past for a self-service user.
                SaveCompOff(site, compOffId, DateTime.Today.AddDays(-3).ToString("dd/MM/yyyy"), "Changed");
                Assert.Contains("alert('Past dates are not allowed.')", site.Html);
            }
            // The unchanged reason shows nothing was saved.
            Assert.Equal("Inventory", DataAccess.Scalar("SELECT Reason FROM CompOff WHERE Compensation_Id = @p0", compOffId));
        }

        [Fact]
        public void CompOffEditRefusesADutyDateThatIsNoDate()
        {
            string code;
            int compOffId = NewCompOff(out code);
            using (Site site = Site.SignIn("admin"))
            {
                // The thirtieth of February never exists, in any year.
                SaveCompOff(site, compOffId, "30/02/" + DateTime.Today.Year, "Changed");
                Assert.Contains("alert('Invalid date.')", site.Html);
            }
            Assert.Equal("Inventory", DataAccess.Scalar("SELECT Reason FROM CompOff WHERE Compensation_Id = @p0", compOffId));
        }

        [Fact]
        public void ManualEntriesHubShowsImportAndExport()
        {
            using (Site site = Site.SignIn("manager"))
            {
                site.Get("Transactions/TA_UI_Transactions_ManualTimeEntryList.aspx");
                // The hub links to the add page with fl=1 and shows the Import and Export
                // controls.
                Assert.Contains("TA_UI_Transactions_ManualTimeEntryAdd.aspx?fl=1", site.Html);
                Assert.Contains("id=\"Import\"", site.Html);
                Assert.Contains("id=\"Export\"", site.Html);
            }
        }
    }
}
