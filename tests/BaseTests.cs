/*
 * Checks sign-in and shared helpers: the seeded administrator's landing page, refusal of a wrong
 * password or an empty login id, the redirect of a visitor who has not signed in, the date forms
 * that DateConvertion returns, and which rights checkRights grants.
 */
using System.Collections.Generic;
using Xunit;

namespace TimeAttendance.Tests
{
    public class BaseTests
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so Site.Configure runs before every test in
        /// this class.
        /// </summary>
        public BaseTests()
        {
            Site.Configure();
        }

        [Fact]
        public void SeededAdministratorSignsInAndSeesTheLandingPage()
        {
            using (Site site = Site.SignIn("admin"))
            {
                // The landing page is recognised by its links to the compressed work hours
                // application list and the manual time entry list.
                Assert.Contains("TA_UI_Transactions_CompressedWorkHoursApplication.aspx", site.Html);
                Assert.Contains("TA_UI_Transactions_ManualTimeEntryList.aspx", site.Html);
            }
        }

        [Theory]
        [InlineData("admin", "wrong", "The login id or the password is wrong.")]
        [InlineData("", "ta123", "Enter the login id and the password.")]
        public void WrongPasswordOrEmptyLoginIdIsRefused(string loginId, string password, string message)
        {
            using (Site site = new Site())
            {
                site.Get("Index.aspx");
                site.PostBack(new Dictionary<string, string> { { "txtLoginId", loginId }, { "txtPassword", password }, { "btnLogin", "Sign in" } });
                // A refused sign-in leaves the visitor on Index.aspx with the message. The later
                // request for a protected page also ends on Index.aspx, so no signed-in session
                // was created.
                Assert.Contains("Index.aspx", site.Url);
                Assert.Contains(message, site.Text);
                site.Get("Transactions/NonProcessedData.aspx");
                Assert.EndsWith("/Index.aspx", site.Url);
            }
        }

        [Fact]
        public void BasePageWithoutSignInGoesToIndex()
        {
            using (Site site = new Site())
            {
                site.Get("Transactions/NonProcessedData.aspx");
                Assert.EndsWith("/Index.aspx", site.Url);
            }
        }

        [Theory]
        [InlineData("dd/MM/yyyy", "13/12/2026", "2026/12/13")]
        [InlineData("MM/dd/yyyy", "12/13/2026 10:30:00 AM", "2026/12/13")]
        [InlineData("dd-MMM-yyyy", "13-Dec-2026", "13/Dec/2026")]
        [InlineData("dd/MM/yyyy", "", "")]
        public void DateConvertionGivesTheFormTheDataLayerTakes(string format, string text, string expected)
        {
            // Worked cases: with "dd/MM/yyyy", "13/12/2026" becomes year/month/day "2026/12/13".
            // With "MM/dd/yyyy" the time of day is dropped. With "dd-MMM-yyyy" the dashes become
            // slashes but the order is kept ("13/Dec/2026"). Empty text gives empty text.
            Assert.Equal(expected, new cls_Common().DateConvertion(format, text));
        }

        [Fact]
        public void CheckRightsAnswersOnlyGrantedRights()
        {
            Cls_CheckUser check = new Cls_CheckUser();
            // The first call reads the first row of the first table, so it throws instead of
            // failing if the right is not granted. The other two calls expect no rows at all.
            Assert.True((bool)check.checkRights(335, 3, "addPrv").Tables[0].Rows[0]["deletePrv"]);
            Assert.Equal(0, check.checkRights(261, 3, "").Tables[0].Rows.Count);
            Assert.Equal(0, check.checkRights(23, 3, "modifyPrv").Tables[0].Rows.Count);
        }
    }
}
