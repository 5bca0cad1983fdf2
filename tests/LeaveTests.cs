/*
 * Tests the AJAX answers behind the leave application form and the leave quota and leave availed
 * popups. The answers covered are the employee list, leave options, remaining leaves, remaining
 * LOP days and permission hours. Each test creates its own inactive employees on a leave policy
 * and seeds quota, leave, permission and comp-off rows in the active year. It then reads either
 * the XML Details elements of a page or a plain-text answer such as "Fail". Expected figures rest
 * on the seeded policies 1 and 2, the seeded employees E001–E005 and the seeded holidays.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Xunit;

namespace TimeAttendance.Tests
{
    /// <summary>The answers of the leave application form and the leave quota popups, on employees each test makes.</summary>
    public class LeaveTests
    {
        /// <summary>
        /// The LeaveType_Id values used by the seeded rows and queries.
        /// </summary>
        const int CL = 1, SL = 2, EL = 3, LOP = 4, CO = 5;
        static readonly int Year = DateTime.Today.Year;

        /// <summary>
        /// A static constructor, so Site.Configure runs once for the class rather than once per
        /// test.
        /// </summary>
        static LeaveTests()
        {
            Site.Configure();
        }

        /// <summary>
        /// A new employee of Operations (grade Staff) under a leave policy since the start of the year; inactive, so that
        /// the employee lists other tests read stay as seeded.
        /// </summary>
        static int NewEmployee(int policyId, int daysOfService = 1000)
        {
            // The code is "LV" plus the first twelve hex digits of a new GUID.
            string code = "LV" + Guid.NewGuid().ToString("N").Substring(0, 12);
            // DateOfJoining is today less daysOfService days; the default of 1000 gives a long
            // service, and the newcomer below uses 30.
            DataAccess.Execute("INSERT INTO Employee (Employee_Code_Id, EmployeeName, DateOfJoining, CompanyId, Level_Id, Grade_Id, UserGroup_Id, IsActive) " +
                "VALUES (@p0, @p1, CURDATE() - INTERVAL @p2 DAY, 1, 2, 2, 3, 0)", code, "Test " + code, daysOfService);
            int id = Convert.ToInt32(DataAccess.Scalar("SELECT Employee_Id FROM Employee WHERE Employee_Code_Id = @p0", code));
            // A policyId of 0 leaves the employee without any policy; the "Fail" cases use such
            // employees.
            if (policyId > 0)
                DataAccess.Execute("INSERT INTO EmployeeLeavePolicy (Employee_Id, LeavePolicy_Id, FromDate) VALUES (@p0, @p1, MAKEDATE(YEAR(CURDATE()), 1))", id, policyId);
            return id;
        }

        static void Quota(int employeeId, int leaveTypeId, decimal days)
        {
            DataAccess.Execute("INSERT INTO LeaveQuota (Employee_Id, LeaveType_Id, YearSettings_Id, NoOfDays) SELECT @p0, @p1, YearSettings_Id, @p2 " +
                "FROM YearSettings WHERE IsActive = 1", employeeId, leaveTypeId, days);
        }

        static void Leave(int employeeId, int? leaveTypeId, DateTime from, decimal days, string status, string source = "Leave", int? holidayId = null)
        {
            // ToDate is FromDate plus CEIL(days) − 1 days. For example, 2.5 days from 2 February
            // ends on 4 February, and 1 day ends on the same day.
            DataAccess.Execute("INSERT INTO LeaveApplication (Employee_Id, LeaveType_Id, LeaveSource, Holiday_Id, YearSettings_Id, ApplicationDate, FromDate, ToDate, NumberOfDays, Reason, Status) " +
                "SELECT @p0, @p1, @p2, @p3, YearSettings_Id, NOW(), @p4, @p4 + INTERVAL CEIL(@p5) - 1 DAY, @p5, 'test', @p6 FROM YearSettings WHERE IsActive = 1",
                employeeId, leaveTypeId, source, holidayId, from, days, status);
        }

        static void Permission(int employeeId, string hours, string status)
        {
            // The permission is dated today from 09:00, ending that many hours later; for example,
            // "01:15" runs from 09:00 to 10:15.
            DataAccess.Execute("INSERT INTO Permission (Employee_Id, Permission_AppliedDate, Permission_Date, Permission_FromTime, Permission_ToTime, Permission_Hours, Permission_Status) " +
                "VALUES (@p0, NOW(), CURDATE(), CURDATE() + INTERVAL 9 HOUR, CURDATE() + INTERVAL 9 HOUR + INTERVAL TIME_TO_SEC(@p1) SECOND, @p1, @p2)", employeeId, hours, status);
        }

        static string D(int month, int day)
        {
            // Day-first dates, the format the pages' query strings are given.
            return new DateTime(Year, month, day).ToString("dd/MM/yyyy");
        }

        static int ActiveYear
        {
            // Read anew on each use from the active YearSettings row.
            get { return Convert.ToInt32(DataAccess.Scalar("SELECT YearSettings_Id FROM YearSettings WHERE IsActive = 1")); }
        }

        static List<XElement> Details(string xml)
        {
            // Only the Details children directly under the root are returned.
            return XDocument.Parse(xml).Root.Elements("Details").ToList();
        }

        [Theory]
        [InlineData("manager", new[] { "E002", "E003", "E005" }, new[] { "E001", "E004" })]
        [InlineData("esha", new[] { "E003" }, new[] { "E001", "E002", "E004", "E005" })]
        [InlineData("admin", new[] { "E001", "E002", "E003", "E004", "E005" }, new string[0])]
        public void EmployeesForLeaveApplicationAreThoseUnderTheUsersLevelByGroup(string login, string[] shown, string[] hidden)
        {
            using (Site site = Site.SignIn(login))
            {
                string[] codes = Details(site.Get("Transactions/AjaxEmployeeForLeaveApplication.aspx")).Select(d => (string)d.Element("Employee_Code_Id")).ToArray();
                Assert.All(shown, c => Assert.Contains(c, codes));
                Assert.All(hidden, c => Assert.DoesNotContain(c, codes));
                if (login == "esha")
                    Assert.Single(codes);
            }
            // GetSuccessiveDaysCount(3) is expected to return 3.
            Assert.Equal(3, new LeaveApplicationEventData().GetSuccessiveDaysCount(3));
        }

        [Fact]
        public void LeaveOptionsGiveTheTypesOfThePolicyLOPDaysHolidaysAndEncashableTypes()
        {
            int emp = NewEmployee(2);
            Quota(emp, EL, 12);
            // 2.5 days of the 12-day EL quota are taken, so the encashment answer below is 12 −
            // 2.5 = 9.50.
            Leave(emp, EL, new DateTime(Year, 2, 2), 2.5m, "Approved");
            // Under policy 2, 2 LOP days leave 3.00; the LOP test below shows 3.5 taken leaving
            // 1.50, so both imply a maximum of 5.
            Leave(emp, LOP, new DateTime(Year, 3, 2), 2, "Approved", "LOP");
            Leave(emp, CL, new DateTime(Year, 3, 9), 1, "Pending");
            // A restricted holiday leave has no leave type and carries Holiday_Id 3 instead.
            Leave(emp, null, new DateTime(Year, 9, 15), 1, "Approved", "Restricted Holiday", 3);
            // The query covers 10 to 11 March; only leaveSource changes between the calls below.
            string q = "Transactions/AjaxLeaveOptions.aspx?EmpId=" + emp + "&ApplicationYearsetting=" + ActiveYear + "&LeaveFromDate=" + D(3, 10) + "&LeaveToDate=" + D(3, 11) + "&leaveSource=";
            using (Site site = Site.SignIn("manager"))
            {
                List<XElement> types = Details(site.Get(q + "Leave"));
                // The policy's types come back in id order, with 1 instance in the month and 10.00
                // days for the first.
                Assert.Equal(new[] { "Casual Leave", "Sick Leave", "Earned Leave" }, types.Select(t => (string)t.Element("LeaveTypeName")));
                Assert.Equal("1", (string)types[0].Element("InstancesInMonth"));
                Assert.Equal("10.00", (string)types[0].Element("NoOfDays"));

                XElement lop = Details(site.Get(q + "LOP")).Single();
                Assert.Equal("3.00", (string)lop.Element("RemainingNoOfLOPDays"));

                // The restricted holiday list must lack Harvest Festival and include Founders Day.
                Assert.DoesNotContain("Harvest Festival", site.Get(q + "Restricted%20Holiday"));
                Assert.Contains("Founders Day", site.Html);

                XElement el = Details(site.Get(q + "Encashment")).Single();
                Assert.Equal("9.50", (string)el.Element("RemainingNoOfLeaves"));

                // For employee 4, a range from 29 June to 2 July is answered with
                // CrossLeavePolicy.
                Assert.Equal("CrossLeavePolicy", site.Get(q.Replace("EmpId=" + emp, "EmpId=4").Replace(D(3, 10), D(6, 29)).Replace(D(3, 11), D(7, 2)) + "Leave"));
                // An employee with no policy gets "Fail".
                Assert.Equal("Fail", site.Get(q.Replace("EmpId=" + emp, "EmpId=" + NewEmployee(0)) + "Leave"));
            }
        }

        [Fact]
        public void RemainingLeavesAreTheQuotaLessTheDaysTakenAndAUsedUpQuotaAsksForBorrow()
        {
            int emp = NewEmployee(1), newcomer = NewEmployee(1, 30);
            Quota(emp, CL, 4); Quota(emp, SL, 1); Quota(emp, EL, 1);
            // CL taken counts approved and pending but not rejected: 1.5 + 1 = 2.5, so 4 − 2.5 =
            // 1.50 remains.
            Leave(emp, CL, new DateTime(Year, 1, 12), 1.5m, "Approved");
            Leave(emp, CL, new DateTime(Year, 2, 12), 1, "Pending");
            Leave(emp, CL, new DateTime(Year, 2, 20), 1, "Rejected");
            Leave(emp, SL, new DateTime(Year, 4, 1), 1, "Approved");
            Leave(emp, EL, new DateTime(Year, 5, 4), 1, "Forwarded");
            // Two approved comp-offs and one pending; with the 0.5-day CO leave, 2 − 0.5 = 1.50
            // remains, so the pending one is not counted.
            DataAccess.Execute("INSERT INTO CompOff (Employee_Id, ApplicationDate, DutyDate, CompOffDays, Comp_Status) VALUES (@p0, NOW(), @p1, 1, 'Approved'), " +
                "(@p0, NOW(), @p1, 1, 'Approved'), (@p0, NOW(), @p1, 1, 'Pending')", emp, new DateTime(Year, 1, 3));
            Leave(emp, CO, new DateTime(Year, 1, 8), 0.5m, "Approved");
            string q = "&LeaveFromDate=" + D(6, 1) + "&LeaveToDate=" + D(6, 2) + "&ApplicationYear=" + ActiveYear;
            using (Site site = Site.SignIn("manager"))
            {
                XElement cl = Details(site.Get("Transactions/AjaxRemainingNoOfLeaves.aspx?EmpId=" + emp + "&leaveTypeId=1" + q)).Single();
                Assert.Equal("2.50", (string)cl.Element("LeavesTaken"));
                Assert.Equal("1.50", (string)cl.Element("RemainingNoOfLeaves"));
                Assert.Equal("1.50", (string)Details(site.Get("Transactions/AjaxRemainingNoOfLeaves.aspx?EmpId=" + emp + "&leaveTypeId=5" + q)).Single().Element("RemainingNoOfLeaves"));
                // Both SL and EL have 1-day quotas that are fully used, yet SL answers
                // BorrowNotExist and EL answers BorrowExist.
                Assert.Equal("BorrowNotExist", site.Get("Transactions/AjaxRemainingNoOfLeaves.aspx?EmpId=" + emp + "&leaveTypeId=2" + q));
                Assert.Equal("BorrowExist", site.Get("Transactions/AjaxRemainingNoOfLeaves.aspx?EmpId=" + emp + "&leaveTypeId=3" + q));
                // With 30 days of service, EL answers RequiredPeriodNotCompleted in the Details
                // element rather than a number.
                Assert.Equal("RequiredPeriodNotCompleted", (string)Details(site.Get("Transactions/AjaxRemainingNoOfLeaves.aspx?EmpId=" + newcomer + "&leaveTypeId=3" + q)).Single().Element("RemainingNoOfLeaves"));
                Assert.Equal("Fail", site.Get("Transactions/AjaxRemainingNoOfLeaves.aspx?EmpId=" + emp + "&leaveTypeId=-Select-" + q));
                // The newcomer has no CL quota seeded and gets "Fail".
                Assert.Equal("Fail", site.Get("Transactions/AjaxRemainingNoOfLeaves.aspx?EmpId=" + newcomer + "&leaveTypeId=1" + q));
            }
        }

        [Theory]
        [InlineData(1, "6.50")]
        [InlineData(2, "1.50")]
        public void RemainingLOPDaysAreThePolicyMaximumLessLOPTaken(int policyId, string remaining)
        {
            int emp = NewEmployee(policyId);
            // The cancelled LOP below is not counted. 6.50 under policy 1 and 1.50 under policy 2
            // are each 3.5 days below that policy's maximum.
            Leave(emp, LOP, new DateTime(Year, 2, 2), 3.5m, "Approved", "LOP");
            Leave(emp, LOP, new DateTime(Year, 3, 2), 2, "Cancelled", "LOP");
            string q = "Transactions/RemaininNoOfLOPDays.aspx?EmpId=" + emp + "&LeaveFromDate=" + D(4, 1) + "&LeaveToDate=" + D(4, 1) + "&ApplicationYear=" + ActiveYear + "&leaveTypeId=";
            using (Site site = Site.SignIn("manager"))
            {
                Assert.Equal(remaining, (string)Details(site.Get(q + LOP)).Single().Element("RemainingNoOfLOPDays"));
                // Any type other than LOP, including an empty one, gets "Fail".
                Assert.Equal("Fail", site.Get(q + CL));
                Assert.Equal("Fail", site.Get(q));
            }
        }

        [Theory]
        [InlineData(1, new[] { "01:15" }, "02:45,04:00")]
        [InlineData(2, new[] { "00:20", "00:10" }, "MaxInstancesMonthExceed")]
        [InlineData(0, new string[0], "Fail")]
        public void PermissionHoursLeftAreThePolicyMaximumLessHoursTakenThisMonth(int policyId, string[] taken, string answer)
        {
            int emp = NewEmployee(policyId);
            foreach (string hours in taken)
                Permission(emp, hours, "Approved");
            Permission(emp, "02:00", "Rejected");
            using (Site site = Site.SignIn("esha"))
                Assert.Equal(answer, site.Get("Transactions/NumberofRemainingHoursCount.aspx?EmpId=" + emp + "&permissionDate=" + DateTime.Today.ToString("dd/MM/yyyy")));
        }

        [Fact]
        public void LeaveQuotaPopupShowsTheBalancesLOPRestrictedHolidaysAndCompOff()
        {
            int emp = NewEmployee(1);
            Quota(emp, CL, 12); Quota(emp, SL, 6);
            Leave(emp, CL, new DateTime(Year, 1, 20), 3, "Approved");
            Leave(emp, LOP, new DateTime(Year, 2, 2), 1, "Approved", "LOP");
            Leave(emp, null, new DateTime(Year, 5, 1), 1, "Approved", "Restricted Holiday", 2);
            DataAccess.Execute("INSERT INTO CompOff (Employee_Id, ApplicationDate, DutyDate, CompOffDays, Comp_Status) VALUES (@p0, NOW(), @p1, 1, 'Approved'), (@p0, NOW(), @p1, 0.5, 'Approved')", emp, new DateTime(Year, 1, 10));
            Leave(emp, CO, new DateTime(Year, 1, 15), 1, "Approved");
            using (Site site = Site.SignIn("manager"))
            {
                site.Get("Transactions/TA_UI_EmployeeLeaveQuota.aspx?EmpId=" + emp + "&ToDate=" + D(12, 31) + "&ApplicationYearsetting=" + ActiveYear);
                // Casual is 12 − 3 = 9.00 and Sick stays at 6.00. Loss of Pay is 9.00, which is 1
                // below the 10 that policy 1's LOP figures above imply.
                Assert.Contains("Casual Leave 9.00", site.Text);
                Assert.Contains("Sick Leave 6.00", site.Text);
                Assert.Contains("Loss of Pay 9.00", site.Text);
                Assert.Contains("Restricted holidays taken 1", site.Text);
                // Comp-off is 1 + 0.5 approved less 1 day taken, which gives 0.50.
                Assert.Contains("Comp-off days 0.50", site.Text);

                // Sorting the grid by LeaveTypeName is expected to put Sick Leave before Casual
                // Leave.
                site.PostBack(new Dictionary<string, string>(), "grvLeaveQuota", "Sort$LeaveTypeName");
                Assert.True(site.Text.IndexOf("Sick Leave 6.00") < site.Text.IndexOf("Casual Leave 9.00"));
            }
        }

        [Fact]
        public void LeaveAvailedPopupListsTheApprovedLeaveOfTheYearWithTheirTotal()
        {
            int emp = NewEmployee(1);
            Leave(emp, CL, new DateTime(Year, 1, 20), 3, "Approved");
            Leave(emp, SL, new DateTime(Year, 2, 20), 0.5m, "Approved");
            Leave(emp, SL, new DateTime(Year, 3, 20), 2, "Pending");
            // Only approved leave of this year counts: the pending 2 days and last December's 2
            // days are left out.
            Leave(emp, CL, new DateTime(Year - 1, 12, 1), 2, "Approved");
            string code = (string)DataAccess.Scalar("SELECT Employee_Code_Id FROM Employee WHERE Employee_Id = @p0", emp);
            using (Site site = Site.SignIn("manager"))
            {
                // The page is opened once by numeric id and once by employee code, and both must
                // give the same list.
                foreach (string id in new[] { emp.ToString(), code })
                {
                    site.Get("Transactions/LeaveAvailedQuota.aspx?EmployeeId=" + id);
                    // The 3-day CL from 20 January ends on 22 January.
                    Assert.Contains("Casual Leave 20/01/" + Year + " 22/01/" + Year + " 3.00 Approved", site.Text);
                    Assert.Contains("Sick Leave 20/02/" + Year, site.Text);
                    Assert.DoesNotContain("Pending", site.Text);
                    // The year's total read from the label is 3 + 0.5 = 3.5.
                    Assert.Equal("3.5", Regex.Match(site.Html, "lblNumeberofDaysinYear[^>]*>([^<]*)<").Groups[1].Value);
                }
                site.PostBack(new Dictionary<string, string>(), "grv_LeaveAvailed", "Sort$LeaveTypeName");
                Assert.True(site.Text.IndexOf("Sick Leave") < site.Text.IndexOf("Casual Leave"));
            }
        }
    }
}
