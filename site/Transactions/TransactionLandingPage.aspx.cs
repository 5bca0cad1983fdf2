#region NameSpaces
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Resources;
using System.Net.Mail;
using System.Web.SessionState;
using System.Web.Profile;
#endregion

/// <summary>
/// Title  : Transaction Menu
/// Date   : 29-Nov-09
/// </summary>

public partial class Transactions_TransactionLandingPage : System.Web.UI.Page, IRequiresSessionState
{
    #region"To create profile"
    protected DefaultProfile Profile
    {
        get
        {
            return (DefaultProfile)Context.Profile;
        }
    }
    protected ASP.global_asax ApplicationInstance
    {
        get
        {
            return (ASP.global_asax)Context.ApplicationInstance;
        }
    }
    #endregion

    #region "Page_Load Event"
    /// <summary>
    /// Date        : 11-Nov-09
    /// <remarks> 
    /// This procedure is executed on page loading.
    /// </remarks>
    /// <retruns>None</retruns>
    /// <params>object sender,EventArgs e</params>
    /// </summary>

    protected void Page_Load(object sender, EventArgs e)
    {
       
    }
    #endregion
}
