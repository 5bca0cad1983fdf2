/*
 * Drives the permission bulk-sanction page and the mail-address picker through signed-in Site
 * sessions, seeding rows straight into the database with DataAccess and then checking page text,
 * stored Permission columns and the mails Site.Mails returns. Each test puts a fresh random tag in
 * its permission reasons, so MailsAbout keeps only that test's mails even though every test's
 * mails share one store. Act posts the three fields the sanction page reads (selected ids,
 * remarks, approval CC) with a button as the event target, so a test must Get the page first to
 * have a form to post back. The YearSettings collection keeps xUnit from running this class in
 * parallel with other classes of that collection, which matters for the test that runs a request
 * under Site.WithYearEnd.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace TimeAttendance.Tests
{
    [Collection("YearSettings")]
    public class PermissionTests
    {
        const string Page = "Transactions/TA_UI_Transactions_PermissionBulkSanction_Angler.aspx";
        /// <summary>
        /// The prefix the page gives its body controls' posted names; Act and the tests put it
        /// before every field and button name.
        /// </summary>
        const string Field = "ctl00$BodyContentPH$";

        /// <summary>
        /// A static constructor runs before the first test or helper of the class touches Site, so
        /// Site.Configure is always done first.
        /// </summary>
        static PermissionTests()
        {
            Site.Configure();
        }

        // A permission of today for the employee, with a reason no other test uses; returns its id.
        static int NewPermission(int employeeId, string status, string reason)
        {
            // The insert and SELECT LAST_INSERT_ID() go in one Scalar call, so the id read back
            // belongs to this insert. The arguments fill @p0, @p1 and @p2 in order: employee,
            // reason, status. The permission runs from 14:00 to 15:00 today, with one hour
            // recorded.
            return Convert.ToInt32(DataAccess.Scalar(
                "INSERT INTO Permission (Employee_Id, Permission_AppliedDate, Permission_Date, Permission_FromTime, Permission_ToTime, " +
                "Permission_Hours, Permission_Reason, Permission_Status) VALUES (@p0, NOW(), CURDATE(), CURDATE() + INTERVAL 14 HOUR, " +
                "CURDATE() + INTERVAL 15 HOUR, '01:00', @p1, @p2); SELECT LAST_INSERT_ID();", employeeId, reason, status));
        }

        /// <summary>
        /// Reads the status straight from the table, so assertions check what was stored rather
        /// than what the page showed; Convert.ToString turns a null or DBNull result into an empty
        /// string.
        /// </summary>
        static string StatusOf(int permissionId)
        {
            return Convert.ToString(DataAccess.Scalar("SELECT Permission_Status FROM Permission WHERE Permission_Id = @p0", permissionId));
        }

        // A new employee of Operations with these approvers; inactive, so that the employee lists of other tests stay as seeded.
        static int NewEmployee(int? reportingTo, int? sanctioningAuthority)
        {
            // P plus ten upper-case hex digits from a new Guid, unlikely to repeat across calls,
            // so the row can be found again by its code.
            string code = "P" + Guid.NewGuid().ToString("N").Substring(0, 10).ToUpper();
            // The code doubles as name and, lower-cased, as the mail's local part; the nullable
            // approvers are passed as given, so a test can leave either one out.
            DataAccess.Execute("INSERT INTO Employee (Employee_Code_Id, EmployeeName, Email, CompanyId, Level_Id, ReportingTo, SanctioningAuthority, UserGroup_Id, IsActive) " +
                "VALUES (@p0, @p0, @p1, 1, 2, @p2, @p3, 3, 0)", code, code.ToLower() + "@example.com", reportingTo, sanctioningAuthority);
            // The id is read back by the code just generated, since the insert ran in a separate
            // Execute call.
            return Convert.ToInt32(DataAccess.Scalar("SELECT Employee_Id FROM Employee WHERE Employee_Code_Id = @p0", code));
        }

        /// <summary>
        /// T plus ten hex digits; tests add it to permission reasons and find their mails by it.
        /// </summary>
        static string Tag()
        {
            return "T" + Guid.NewGuid().ToString("N").Substring(0, 10);
        }

        /// <summary>
        /// Keeps counts like exactly two mails independent of mails other tests have sent.
        /// </summary>
        static string[] MailsAbout(string tag)
        {
            return Site.Mails().Where(m => m.Contains(tag)).ToArray();
        }

        /// <summary>
        /// The selected ids go as one comma-separated string in hdnSelectRow; an empty string means
        /// nothing ticked.
        /// </summary>
        static void Act(Site site, string ids, string remarks, string button, string cc = "")
        {
            site.PostBack(new Dictionary<string, string> { { Field + "hdnSelectRow", ids }, { Field + "txtRemarks", remarks }, { Field + "txtApprovalCC", cc } },
                Field + button);
        }

        [Fact]
        public void SanctioningAuthorityApprovesTwoSelectedPendingPermissionsAndMailsEachApplicant()
        {
            string tag = Tag();
            // Two pending items, for employees 3 and 5, approved together in one postback.
            int esha = NewPermission(3, "Pending", "Doctor " + tag), olga = NewPermission(5, "Pending", "School " + tag);
            // ON DUPLICATE KEY UPDATE lets the row already exist from the seed or an earlier run;
            // either way the flag starts at 1.
            DataAccess.Execute("INSERT INTO ProcessedData (Employee_Id, ProcessDate, IsProcessed) VALUES (3, CURDATE(), 1) ON DUPLICATE KEY UPDATE IsProcessed = 1");
            using (Site site = Site.SignIn("admin"))
            {
                site.Get(Page + "?LevelId=1&Status=Pending");
                Assert.Contains("Doctor " + tag, site.Text);
                Assert.Contains("School " + tag, site.Text);
                Act(site, esha + "," + olga, "Fine by me", "btnApprove");
                Assert.Contains("alert('Permission Application saved')", site.Html);
            }
            // A pending item approved by its sanctioning authority moves on as the code has it: to Forwarded.
            Assert.Equal("Forwarded", StatusOf(esha));
            Assert.Equal("Forwarded", StatusOf(olga));
            // The remark is stored as a conversation row of the first item, with CommentsBy read
            // back as 2.
            Assert.Equal("2", Convert.ToString(DataAccess.Scalar("SELECT CommentsBy FROM PermissionConversation WHERE Permission_Id = @p0 AND Comments = 'Fine by me'", esha)));
            // The test set the flag to 1 beforehand, so reading 0 shows the approval cleared it
            // for employee 3 today.
            Assert.Equal(0, Convert.ToInt32(DataAccess.Scalar("SELECT IsProcessed FROM ProcessedData WHERE Employee_Id = 3 AND ProcessDate = CURDATE()")));
            string[] mails = MailsAbout(tag);
            Assert.Equal(2, mails.Length);
            // Each applicant gets exactly one mail of their own, sent from the approver's address
            // and naming their reason.
            Assert.Single(mails, m => m.Contains("To: esha@example.com") && m.Contains("From: admin@example.com") && m.Contains("Doctor " + tag));
            Assert.Single(mails, m => m.Contains("To: olga@example.com") && m.Contains("From: admin@example.com") && m.Contains("School " + tag));
        }

        [Fact]
        public void BulkApprovalMailsEachItemWithItsOwnApproversAfterOneWithoutAMailableApprover()
        {
            string tag = Tag();
            // NewEmployee(2, null) reports to employee 2 with no sanctioning authority;
            // NewEmployee(null, 1) has only sanctioning authority 1 and reports to no one.
            int noSanctioner = NewPermission(NewEmployee(2, null), "Pending", "Bank " + tag), esha = NewPermission(3, "Pending", "Clinic " + tag),
                noReportingTo = NewPermission(NewEmployee(null, 1), "Pending", "Court " + tag);
            using (Site site = Site.SignIn("admin"))
            {
                site.Get(Page + "?LevelId=1&Status=Pending");
                Act(site, noSanctioner + "," + esha + "," + noReportingTo, "Seen", "btnApprove");
            }
            string[] mails = MailsAbout(tag);
            // Three items but two mails: none for the first. The third's mail lacks the manager's
            // address because that employee reports to no one, which shows each mail uses its own
            // item's approvers and not those left over from an earlier item.
            Assert.Equal(2, mails.Length);
            Assert.Single(mails, m => m.Contains("To: esha@example.com") && m.Contains("manager@example.com"));
            Assert.Single(mails, m => m.Contains("Court " + tag) && !m.Contains("manager@example.com"));
        }

        [Fact]
        public void ListOpensWithTheStatusKeptInTheSessionForAYearEndingInFebruary()
        {
            string tag = Tag();
            NewPermission(3, "Pending", "Optician " + tag);
            using (Site site = Site.SignIn("admin"))
            {
                site.Get(Page + "?LevelId=1&Status=Pending");
                Assert.Contains("Optician " + tag, site.Text);
                int next = DateTime.Today.Year + 1;
                // DaysInMonth gives 29 when next year is a leap year and 28 otherwise, so the year
                // end is always a valid last moment of February. The reopening request has no
                // Status, so the pending item can only come back from the session.
                Site.WithYearEnd(new DateTime(next, 2, DateTime.DaysInMonth(next, 2), 23, 59, 59), () => site.Get(Page + "?LevelId=1"));
                Assert.Contains("Optician " + tag, site.Text);
                // The approve button shows, so the reopened list is still one a sanctioning
                // authority can act on.
                Assert.Contains(Field + "btnApprove", site.Html);
            }
        }

        [Fact]
        public void ApprovingAForwardedPermissionApprovesItAndCopiesTheApprovalGroup()
        {
            string tag = Tag();
            int farid = NewPermission(4, "Forwarded", "Train " + tag);
            using (Site site = Site.SignIn("admin"))
            {
                site.Get(Page + "?LevelId=1&Status=Forwarded");
                Act(site, farid.ToString(), "Approved", "btnApprove");
            }
            Assert.Equal("Approved", StatusOf(farid));
            // Besides the new status, the sanctioning user's id is stored in SanctionedBy.
            Assert.Equal(1, Convert.ToInt32(DataAccess.Scalar("SELECT SanctionedBy FROM Permission WHERE Permission_Id = @p0", farid)));
            string mail = Assert.Single(MailsAbout(tag));
            Assert.Contains("To: farid@example.com", mail);
            // Matches lets other addresses come before the payroll one on the Cc line.
            Assert.Matches("Cc: .*payroll@example.com", mail);
        }

        [Fact]
        public void ReportingToApproverForwardsAPermissionToTheSanctioningAuthority()
        {
            string tag = Tag();
            int olga = NewPermission(5, "Pending", "Dentist " + tag), farid = NewPermission(4, "Pending", "Not his " + tag);
            using (Site site = Site.SignIn("manager"))
            {
                site.Get(Page + "?LevelId=2&Status=Pending");
                Assert.Contains("Dentist " + tag, site.Text);
                // At level 2 the manager sign-in gets Forward and no Approve button.
                Assert.Contains(Field + "btnForward", site.Html);
                Assert.DoesNotContain(Field + "btnApprove", site.Html);
                // Both ids are posted, but the test expects only employee 5's item to change, so
                // ids outside the signer's list are left alone. The typed CC is the last argument.
                Act(site, olga + "," + farid, "Please approve", "btnForward", "hr@example.com");
                Assert.Contains("alert('Permission Application saved')", site.Html);
            }
            Assert.Equal("Forwarded", StatusOf(olga));
            Assert.Equal("Pending", StatusOf(farid));
            Assert.Equal(2, Convert.ToInt32(DataAccess.Scalar("SELECT ForwardedBy FROM Permission WHERE Permission_Id = @p0", olga)));
            // One mail for the one forwarded item: from the manager to the sanctioning authority,
            // copying both the typed CC and the applicant, with the approval link text.
            string mail = Assert.Single(MailsAbout(tag));
            Assert.Contains("From: manager@example.com", mail);
            Assert.Contains("To: admin@example.com", mail);
            Assert.Matches("Cc: .*hr@example.com", mail);
            Assert.Matches("Cc: .*olga@example.com", mail);
            Assert.Contains("Click here for approval", mail);
        }

        /// <summary>
        /// Both cases post no ids. With empty remarks the page alerts that remarks are required;
        /// with remarks no alert is checked. In both, nothing is saved, mailed or changed.
        /// </summary>
        [Theory]
        [InlineData("", "Remarks is required")]
        [InlineData("Nothing ticked", null)]
        public void ApprovingWithNothingSelectedChangesNothing(string remarks, string message)
        {
            string tag = Tag();
            int esha = NewPermission(3, "Pending", "Errand " + tag);
            using (Site site = Site.SignIn("admin"))
            {
                site.Get(Page + "?LevelId=1&Status=Pending");
                Act(site, "", remarks, "btnApprove");
                Assert.DoesNotContain("Permission Application saved", site.Html);
                // A null message skips the alert check.
                if (message != null) Assert.Contains("alert('" + message + "')", site.Html);
                Assert.Contains("Errand " + tag, site.Text);
            }
            Assert.Equal("Pending", StatusOf(esha));
            Assert.Empty(MailsAbout(tag));
        }

        [Fact]
        public void ApproverListsOnlyThePermissionsOfTheEmployeesHeApproves()
        {
            string tag = Tag();
            int olga = NewPermission(5, "Pending", "Own " + tag), farid = NewPermission(4, "Pending", "Other " + tag);
            // Calls the data class directly, with 2 and Manager as the caller, over yesterday to
            // tomorrow so today's permissions fall inside the range.
            System.Data.DataTable list = new PermissionEventData_Angler().GetPermissionSanctionDetails(2, null, "Pending",
                DateTime.Today.AddDays(-1), DateTime.Today.AddDays(1), "", "", "", "Manager", 2);
            List<int> ids = list.Rows.Cast<System.Data.DataRow>().Select(r => Convert.ToInt32(r["Permission_Id"])).ToList();
            Assert.Contains(olga, ids);
            Assert.DoesNotContain(farid, ids);
        }

        [Fact]
        public void EmployeeWithoutTheSanctionRightIsSentToTheLandingPage()
        {
            using (Site site = Site.SignIn("esha"))
            {
                site.Get(Page + "?LevelId=2&Status=Pending");
                // Url is read after the request, so the assertion sees where the redirect ended.
                Assert.Contains("TransactionLandingPage.aspx", site.Url);
            }
        }

        // The name of the row check box of the picker's grid row that shows the text.
        static string RowBox(string html, string text)
        {
            // Splitting at each <tr leaves one row's markup per piece; the first piece holding the
            // text as a whole cell (between > and <) is taken, and First throws if no row shows
            // it.
            string row = Regex.Split(html, "<tr").First(r => r.Contains(">" + text + "<"));
            // Takes the box name of the form grv_Employee$ctlNN$deletethis; Groups[1].Value is an
            // empty string if the row has none.
            return Regex.Match(row, "name=\"(grv_Employee\\$ctl\\d+\\$deletethis)\"").Groups[1].Value;
        }

        [Fact]
        public void PickerListsTheEmployeesOfTheLevelAndWritesTheChosenAddressesToTheCcBox()
        {
            using (Site site = Site.SignIn("manager"))
            {
                // The level drop-down of the org-level filter control is posted with every picker
                // postback so the list keeps level 2.
                const string level = "TA_uc_OrgLevel_Filter1$ddlOrgLevel";
                site.Get("Transactions/GetEmailIds.aspx?MailType=CC");
                site.PostBack(new Dictionary<string, string> { { level, "2" } }, "btn_Go");
                Assert.Contains("esha@example.com", site.Text);
                Assert.Contains("olga@example.com", site.Text);
                Assert.DoesNotContain("farid@example.com", site.Text);
                // Row boxes are found by employee code in the listed page.
                string esha = RowBox(site.Html, "E003"), olga = RowBox(site.Html, "E005");
                // Each tick is posted with its own box as the event target. The next postback
                // keeps the first box ticked, as a browser posts every ticked box with each
                // submit.
                site.PostBack(new Dictionary<string, string> { { level, "2" }, { esha, "on" } }, esha);
                Dictionary<string, string> ticked = new Dictionary<string, string> { { level, "2" }, { esha, "on" }, { olga, "on" } };
                site.PostBack(ticked, olga);
                site.PostBack(ticked, "btnAddCC");
                site.PostBack(ticked, "btn_Ok");
                // OK answers with script that writes both addresses, joined by ';', into the
                // approval CC box and hides the modal.
                Assert.Contains("getElementById('ctl00_BodyContentPH_txtApprovalCC').value='esha@example.com;olga@example.com'", site.Html);
                Assert.Contains("$('#myModal').modal('hide')", site.Html);
            }
        }

        // The form as the browser posts it: the level chosen and the check boxes ticked on the page shown.
        static Dictionary<string, string> Form(string html, string level)
        {
            // Every checkbox input rendered with checked="checked" is mapped from its name to
            // "on", as a browser would post it; ToDictionary throws on a repeated name.
            Dictionary<string, string> form = Regex.Matches(html, "<input[^>]*type=\"checkbox\"[^>]*>").Cast<Match>().Where(m => m.Value.Contains("checked=\"checked\""))
                .ToDictionary(m => Regex.Match(m.Value, "name=\"([^\"]*)\"").Groups[1].Value, m => "on");
            // The level is always added, so each postback keeps the chosen level.
            form["TA_uc_OrgLevel_Filter1$ddlOrgLevel"] = level;
            return form;
        }

        [Fact]
        public void PickerCollectsTheAddressesTickedOnAllPagesAndNoneUnticked()
        {
            // 21 employees of a level of their own, ten to a page, codes sorted 01..09, 1 | 10..19 | 2 after the tag.
            string tag = "K" + Guid.NewGuid().ToString("N").Substring(0, 8).ToUpper(), level = Convert.ToString(DataAccess.Scalar("SELECT MAX(Level_Id) + 1 FROM OrgLevel"));
            Func<string, string> mail = s => (tag + s).ToLower() + "@example.com";
            DataAccess.Execute("INSERT INTO OrgLevel VALUES (@p0, @p1, 0, 1)", level, tag);
            // Only the employee coded 2 gets a login, named by the lower-cased tag; the test signs
            // in as that employee.
            foreach (string s in "01 02 03 04 05 06 07 08 09 1 10 11 12 13 14 15 16 17 18 19 2".Split(' '))
                DataAccess.Execute("INSERT INTO Employee (Employee_Code_Id, EmployeeName, Email, CompanyId, Level_Id, UserGroup_Id, LoginId, PasswordHash) " +
                    "VALUES (@p0, @p0, @p1, 1, @p2, 2, @p3, SHA2('ta123', 256))", tag + s, mail(s), level, s == "2" ? tag.ToLower() : null);
            // The finally removes the employees and the level even when an assertion fails, so
            // later runs and other tests never list them.
            try
            {
                using (Site site = Site.SignIn(tag.ToLower()))
                {
                    // The form with rows ticked ("01") or unticked ("-01") by code, and the box of a row.
                    Func<string, Dictionary<string, string>> form = codes =>
                    {
                        Dictionary<string, string> f = Form(site.Html, level);
                        foreach (string c in codes.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
                            if (c[0] == '-') f.Remove(RowBox(site.Html, tag + c.Substring(1))); else f[RowBox(site.Html, tag + c)] = "on";
                        return f;
                    };
                    Func<string, string> box = c => RowBox(site.Html, tag + c);
                    site.Get("Transactions/GetEmailIds.aspx?MailType=CC");
                    // Go shows page 1 with nothing ticked.
                    site.PostBack(form(""), "btn_Go");
                    // 01 ticked on page 1, the header ticked on page 2, 01 unticked back on page 1; the box holds boss.<02's address>.
                    site.PostBack(form("01"), "grv_Employee", "Page$2");
                    // The header box's name comes from page 2's grid; posting it ticked as the
                    // event target covers rows 10 to 19 of that page.
                    string all = Regex.Match(site.Html, "name=\"(grv_Employee\\$ctl\\d+\\$checkall)\"").Groups[1].Value;
                    Dictionary<string, string> header = form("");
                    header[all] = "on";
                    site.PostBack(header, all);
                    // Back on page 1, Form posts 01 ticked since the page renders it checked; the
                    // next postback removes it with its own box as target.
                    site.PostBack(form(""), "grv_Employee", "Page$1");
                    site.PostBack(form("-01"), box("01"));
                    Dictionary<string, string> add = form("");
                    // A typed address is posted with Add next to the ticked rows.
                    add["txtAddCC"] = "boss." + mail("02");
                    site.PostBack(add, "btnAddCC");
                    // Reads the textarea's content and splits it at ';' into whole entries, so
                    // Contains compares full addresses.
                    List<string> list = Regex.Match(site.Html, "name=\"txtAddCC\"[^>]*>([^<]*)<").Groups[1].Value.Trim().Split(';').ToList();
                    Assert.Contains(mail("02"), list);
                    Assert.Contains(mail("19"), list);
                    Assert.DoesNotContain(mail("01"), list);
                    // A new search: 10 and 11 ticked on page 2, 1 on page 1, on to page 3 and back to page 1, 1 unticked.
                    site.PostBack(form(""), "btn_Go");
                    site.PostBack(form(""), "grv_Employee", "Page$2");
                    site.PostBack(form("10 11"), "grv_Employee", "Page$1");
                    // Ticks 1, the last row of page 1, and jumps to page 3, then returns to page 1
                    // to untick it, so a tick made and removed across pages leaves nothing.
                    site.PostBack(form("1"), "grv_Employee", "Page$3");
                    site.PostBack(form(""), "grv_Employee", "Page$1");
                    site.PostBack(form("-1"), box("1"));
                    add = form("");
                    // With the box posted empty, only the ticked rows count: 10 then 11, joined by
                    // ';' with nothing after the last.
                    add["txtAddCC"] = "";
                    site.PostBack(add, "btnAddCC");
                    Assert.Equal(mail("10") + ";" + mail("11"), Regex.Match(site.Html, "name=\"txtAddCC\"[^>]*>([^<]*)<").Groups[1].Value.Trim());
                }
            }
            finally
            {
                DataAccess.Execute("DELETE FROM Employee WHERE Level_Id = @p0; DELETE FROM OrgLevel WHERE Level_Id = @p0", level);
            }
        }

        /// <summary>
        /// For TO, the address is written with its trailing ';' dropped and the modal hides; for CC
        /// with a bad entry the page alerts that entry and the modal stays open.
        /// </summary>
        [Theory]
        [InlineData("TO", "ann@example.com;", "getElementById('ctl00_BodyContentPH_txtApprovalTO').value='ann@example.com'")]
        [InlineData("CC", "ann@example.com;not-an-address", "alert('Invalid mail address -  not-an-address')")]
        public void PickerChecksTheAddressesBeforeWritingThem(string mailType, string addresses, string expected)
        {
            using (Site site = Site.SignIn("manager"))
            {
                site.Get("Transactions/GetEmailIds.aspx?MailType=" + mailType);
                // Only the address box is posted with OK: no level and no ticks.
                site.PostBack(new Dictionary<string, string> { { "txtAddCC", addresses } }, "btn_Ok");
                Assert.Contains(expected, site.Html);
                Assert.Equal(mailType == "TO", site.Html.Contains("modal('hide')"));
            }
        }
    }
}
