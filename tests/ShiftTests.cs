/*
 * Integration tests that drive the running site through signed-in Site sessions and also call
 * ShiftAllocationEvendata directly to read back what the pages stored. Most selection tests create
 * a fresh Manager user first, so that user's selection list starts empty and no other test touches
 * it. Pages are requested with EmpId and Mode query values, and the list is then compared in row
 * order. Other tests check a day's shift name, the single-employee page, lookup by code for each
 * user group, and which filters the year-closure page renders.
 */
using System;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace TimeAttendance.Tests
{
    public class ShiftTests
    {
        public ShiftTests()
        {
            // Site.Configure has an empty body, but calling it runs Site's static constructor,
            // which registers the site's connection string for the direct DataAccess and App_Code
            // calls.
            Site.Configure();
        }

        /// <summary>A new Manager-group user of its own (password ta123), so that its selection list is its own.</summary>
        static int NewManager(out string loginId)
        {
            // The code is "S" plus ten uppercase hex digits, eleven characters in all, and the
            // login is the same code in lowercase. The name keeps an apostrophe, and the first
            // theory expects it back unchanged.
            string code = "S" + Guid.NewGuid().ToString("N").Substring(0, 10).ToUpper();
            loginId = code.ToLower();
            DataAccess.Execute("INSERT INTO Employee (Employee_Code_Id, EmployeeName, CompanyId, Level_Id, UserGroup_Id, LoginId, PasswordHash) " +
                "VALUES (@p0, @p1, 1, 2, 2, @p2, SHA2('ta123', 256))", code, "Shift O'Tester " + code, loginId);
            // The employee is read back by its unique code to get the Employee_Id that the
            // selection list reports as EmpID.
            return Convert.ToInt32(DataAccess.Scalar("SELECT Employee_Id FROM Employee WHERE Employee_Code_Id = @p0", code));
        }

        /// <summary>
        /// Returns the EmpID column of the first table in row order, so the array comparisons below
        /// also check the order of insertion.
        /// </summary>
        static int[] Selection(int loginEmpAutoId)
        {
            return new ShiftAllocationEvendata().SelectEmployeeDetails(loginEmpAutoId).Tables[0].Rows.Cast<DataRow>()
                .Select(r => Convert.ToInt32(r["EmpID"])).ToArray();
        }

        [Theory]
        [InlineData("Transactions/AjaxShiftAllocation.aspx")]
        [InlineData("Transactions/TA_UI_Transactions_ShiftExchange_PopUp.aspx")]
        public void AddingThenRemovingAnEmployeeChangesTheSelectionList(string page)
        {
            string loginId;
            string otherLogin;
            // The other manager is created only to serve as a second employee to add. It must
            // exist before its id goes into the query string.
            int other = NewManager(out otherLogin);
            int me = NewManager(out loginId);
            using (Site site = Site.SignIn(loginId))
            {
                site.Get(page + "?EmpId=3&Mode=Insert");
                site.Get(page + "?EmpId=" + other + "&Mode=Insert");
                // Rows come back in the order they were inserted: 3 first, then the new employee.
                Assert.Equal(new[] { 3, other }, Selection(me));
                // Row 1 is the second insert. The login in uppercase equals the generated code, so
                // this rebuilds the stored name.
                Assert.Equal("Shift O'Tester " + otherLogin.ToUpper(), new ShiftAllocationEvendata().SelectEmployeeDetails(me).Tables[0].Rows[1]["EmployeeName"]);
                // Deleting 3 must leave only the other employee.
                site.Get(page + "?EmpId=3&Mode=Delete");
                Assert.Equal(new[] { other }, Selection(me));
            }
        }

        [Fact]
        public void AddingAnEmployeeThatIsNotThereAnswersFail()
        {
            string loginId;
            int me = NewManager(out loginId);
            using (Site site = Site.SignIn(loginId))
            {
                // An id with no employee answers "Fail" and adds nothing to the list.
                Assert.Equal("Fail", site.Get("Transactions/AjaxShiftAllocation.aspx?EmpId=999999&Mode=Insert").Trim());
                Assert.Empty(Selection(me));
            }
        }

        [Theory]
        [InlineData("E002", 0, "Night")]
        [InlineData("E001", 0, "General")]
        [InlineData("E002", -1, "NotAllocated")]
        [InlineData("", 0, "Fail")]
        public void ShiftOfADayIsTheAllocatedShiftName(string code, int yearsFromNow, string expected)
        {
            // The date is sent as dd/MM/yyyy. The case with -1 asks about the same day a year
            // back, and it expects NotAllocated. The case with an empty code expects "Fail".
            string date = DateTime.Today.AddYears(yearsFromNow).ToString("dd/MM/yyyy");
            using (Site site = Site.SignIn("admin"))
            {
                site.Get("Transactions/AjaxShiftExchange.aspx?EDate=" + date + "&EmpId=" + code);
                Assert.Equal(expected, site.Html.Trim());
            }
        }

        [Fact]
        public void SingleEmployeeByCodeBecomesTheWholeSelectionAndAnUnknownCodeEmptiesIt()
        {
            string loginId;
            int me = NewManager(out loginId);
            using (Site site = Site.SignIn(loginId))
            {
                site.Get("Transactions/AjaxShiftAllocation.aspx?EmpId=3&Mode=Insert");
                // The page answers with a session id of at least 20 letters or digits.
                string sessionId = site.Get("Transactions/TA_UI_Transaction_EmpShiftSingle.aspx?EmployeeCodeID=E005").Trim();
                Assert.Matches(new Regex("^[A-Za-z0-9]{20,}$"), sessionId);
                // The single employee replaces the list, so employee 3 from the insert above is
                // gone.
                Assert.Equal(new[] { 5 }, Selection(me));
                // A second code keeps the same session id and again replaces the list.
                Assert.Equal(sessionId, site.Get("Transactions/TA_UI_Transaction_EmpShiftSingle.aspx?EmployeeCodeID=E004").Trim());
                Assert.Equal(new[] { 4 }, Selection(me));

                Assert.Equal("Invalid EmployeeCode", site.Get("Transactions/TA_UI_Transaction_EmpShiftSingle.aspx?EmployeeCodeID=NOSUCH").Trim());
                Assert.Empty(Selection(me));
            }
        }

        [Theory]
        [InlineData("E004", "Manager", 2, 1)]
        [InlineData("E003", "Employee", 3, 1)]
        [InlineData("E004", "Employee", 3, 0)]
        [InlineData("NOSUCH", "SuperAdmin", 1, 0)]
        public void SelfServiceUserCanPickOnlyHimselfByCode(string code, string group, int login, int rows)
        {
            // An Employee-group login of 3 finds its own code E003 but not E004. An unknown code
            // finds nothing, even for SuperAdmin.
            DataSet ds = new ShiftAllocationEvendata().GetEmployeeUsingCode(code, group, login);
            Assert.Equal(rows, ds.Tables[0].Rows.Count);
        }

        [Fact]
        public void YearClosureModifyListsCategoriesAndTypesForAnAdministrator()
        {
            using (Site site = Site.SignIn("admin"))
            {
                site.Get("Transactions/TA_UI_Transaction_YearClosure_Modify.aspx");
                // The options must render in this order: Select (0), Contract (2), Permanent (1).
                Assert.Matches(new Regex("<select name=\"ddlEmpCatagory\"[^>]*>\\s*<option value=\"0\" title=\"Select\">Select</option>\\s*<option value=\"2\" title=\"Contract\">Contract</option>\\s*<option value=\"1\" title=\"Permanent\">"), site.Html);
                Assert.Matches(new Regex("<select name=\"ddlEmpType\"[^>]*>\\s*<option value=\"0\" title=\"Select\">Select</option>\\s*<option value=\"1\" title=\"Full Time\">Full Time</option>\\s*<option value=\"2\" title=\"Part Time\">"), site.Html);
                Assert.Contains("ddlOrgLevel", site.Html);
                // A level chosen on the filter leaves the next page listing the user's own level and those under it.
                site.PostBack(new System.Collections.Generic.Dictionary<string, string> { { "TA_uc_OrgLevel_Filter1$ddlOrgLevel", "2" } });
                // After level 2 is posted on the filter, the next GET must list Finance with value
                // 3.
                Assert.Contains("<option value=\"3\">Finance</option>", site.Get("Transactions/TA_UI_Transaction_YearClosure_Modify.aspx"));
            }
        }

        [Fact]
        public void YearClosureModifyHidesTheEmployeeFiltersFromASelfServiceUser()
        {
            using (Site site = Site.SignIn("esha"))
            {
                site.Get("Transactions/TA_UI_Transaction_YearClosure_Modify.aspx");
                Assert.Contains("Modify year closure", site.Text);
                Assert.DoesNotContain("ddlEmpCatagory", site.Html);
                Assert.DoesNotContain("ddlEmpType", site.Html);
                Assert.DoesNotContain("ddlOrgLevel", site.Html);
                // Posting View must still leave the organisation-level filter hidden.
                site.PostBack(new System.Collections.Generic.Dictionary<string, string> { { "btn_View", "View" } });
                Assert.Contains("Modify year closure", site.Text);
                Assert.DoesNotContain("ddlOrgLevel", site.Html);
            }
        }
    }
}
