using System;
using System.Web.UI;

namespace Base
{
    /// <summary>
    /// The page every signed-in page derives from: it sends a request without a signed-in user
    /// to the sign-in page and gives the pages their shared helpers.
    /// </summary>
    public class BasePage : Page
    {
        protected virtual void Page_Load(object sender, EventArgs e)
        {
            CheckPages(0);
        }

        /// <summary>No signed-in user: to the sign-in page.</summary>
        public void CheckPages(int pageId)
        {
            if (Session["EmpAutoId"] == null || Session["user"] == null)
                Response.Redirect("../Index.aspx", true);
        }

        public int GetCompanyId(int employeeAutoId)
        {
            return Convert.ToInt32(DataAccess.Scalar("SELECT CompanyId FROM Employee WHERE Employee_Id = @p0", employeeAutoId) ?? 0);
        }

        /// <summary>Shows the text in a script alert.</summary>
        public void Message(string text)
        {
            string js = Convert.ToString(text).Replace("\\", "\\\\").Replace("'", "\\'").Replace("\r", "\\r").Replace("\n", "\\n").Replace("</", "<\\/");
            ClientScript.RegisterStartupScript(GetType(), "setScript", "<script language='javascript'>alert('" + js + "');</script>");
        }
    }
}
