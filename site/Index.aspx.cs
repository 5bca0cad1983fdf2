/*
 * Rejects a blank login id or password, then matches the trimmed login id, the SHA-256 hash of the
 * password as typed and an active employee in one query. The first matching row fills the session
 * that the other pages read, and the user goes to the transaction landing page.
 */
using System;
using System.Data;

/// <summary>The sign-in page: checks the login id and password against the employees and fills the session the pages read.</summary>
public partial class Index : System.Web.UI.Page
{
    protected void btnLogin_Click(object sender, EventArgs e)
    {
        // Only the login id is trimmed, so a password of spaces passes this check and is hashed as
        // it stands.
        if (txtLoginId.Text.Trim() == "" || txtPassword.Text == "")
        {
            lblMessage.Text = "Enter the login id and the password.";
            return;
        }
        DataSet ds = DataAccess.Select(
            "SELECT e.Employee_Id, e.Employee_Code_Id, e.EmployeeName, e.Email, e.Level_Id, e.UserGroup_Id, g.UserGroupName, g.LevelId, " +
            "g.IsIndividual, g.HasSpecialRights, gr.GradeLevel FROM Employee e JOIN UserGroup g ON g.UserGroup_Id = e.UserGroup_Id " +
            "LEFT JOIN Grade gr ON gr.Grade_Id = e.Grade_Id WHERE e.LoginId = @p0 AND e.PasswordHash = SHA2(@p1, 256) AND e.IsActive = 1",
            txtLoginId.Text.Trim(), txtPassword.Text);
        if (ds.Tables[0].Rows.Count == 0)
        {
            lblMessage.Text = "The login id or the password is wrong.";
            return;
        }
        DataRow dr = ds.Tables[0].Rows[0];
        Session["EmpAutoId"] = Convert.ToInt32(dr["Employee_Id"]);
        Session["user"] = txtLoginId.Text.Trim();
        Session["UserGroupName"] = Convert.ToString(dr["UserGroupName"]);
        Session["userGroup_Id"] = Convert.ToInt32(dr["UserGroup_Id"]);
        Session["EmployeeCodeId"] = Convert.ToString(dr["Employee_Code_Id"]);
        Session["loginEmailId"] = Convert.ToString(dr["Email"]);
        // An employee with no grade gives DBNull through the LEFT JOIN, which Convert.ToString
        // turns into an empty string.
        Session["GradeLevel"] = Convert.ToString(dr["GradeLevel"]);
        // parentLevelId and LevelRights are what the transaction pages hand to getNodes to pick
        // the org levels whose employees the user sees.
        Session["parentLevelId"] = Convert.ToInt32(dr["Level_Id"]);
        Session["LevelRights"] = Convert.ToString(dr["LevelId"]);
        Session["IndividualUsers"] = Convert.ToBoolean(dr["IsIndividual"]);
        Session["HasSpecialRights"] = Convert.ToBoolean(dr["HasSpecialRights"]);
        Session["MDateFormat"] = "dd/MM/yyyy";
        Session["MTimeFormat"] = "HH:mm";
        Session["IDateFormat"] = "dd/mm/yyyy";
        Session["ITimeFormat"] = "HH:mm";
        Session["Session_ActiveLanguage"] = "Resources.Resource";
        Session["SiteMapProvider"] = "TimeAttendanceSiteMap";
        // The value is the scheme, host and port, then the application path without its trailing
        // slash, then one slash. An application at "/site" gives the authority plus "/site/", and
        // one at the root gives the authority plus "/".
        Session["HostServerURL"] = Request.Url.GetLeftPart(UriPartial.Authority) + Request.ApplicationPath.TrimEnd('/') + "/";
        Session["GridCSS"] = "~/Styles/Grid.css";
        Session["SelectAllStatus"] = false;
        // No licence is installed: the package and edition stay empty.
        Session["packageID"] = "";
        Session["Demo"] = "";
        Response.Redirect("Transactions/TransactionLandingPage.aspx");
    }
}
