/*
 * Works out how much monthly permission time an employee has left as of a given date and writes it
 * as plain text for an AJAX caller. The load handler checks the query values and converts the date
 * with the session's date format, then CheckRemainingHours reads the leave-policy limits and the
 * time and instances already taken. The reply is "Fail", "MaxInstancesMonthExceed", or
 * "remaining,maximum" in HH:MM form, and each reply ends the response.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Resources;

public partial class Transactions_NumberofRemainingHoursCount : Base.BasePage
{
    #region Declaration

    PermissionEventData objPermissionEventData = new PermissionEventData();
    cls_Common objClassCommon = new cls_Common();
    DataSet ds_MaxNoOfHours = new DataSet();
    DataSet ds_HoursAlreadyTaken = new DataSet();
    int EmployeeId;
    string MaxPermitHours;
    string strApplicationDate;
    string gstrDateFormat;
    DateTime permissionDate;
    bool CheckPermissionHours = true;


    #endregion

    #region "Page Load Event"
    protected override void Page_Load(object sender, EventArgs e)
    {
        base.Page_Load(sender, e);

        // Convert.ToString of a missing query value gives an empty string, so absent and blank
        // values both reply "Fail".
        if (Convert.ToString(Request.QueryString["EmpId"]) != "" && Convert.ToString(Request.QueryString["permissionDate"]) != "")
        {

            EmployeeId = Convert.ToInt32(Request.QueryString["EmpId"]);
            gstrDateFormat = System.Convert.ToString(Session["MDateFormat"]);
            strApplicationDate = objClassCommon.DateConvertion(gstrDateFormat, Request.QueryString["permissionDate"]);
            permissionDate = Convert.ToDateTime(strApplicationDate);

            CheckRemainingHours();

        }
        else
        {
            Response.Clear();
            Response.Write("Fail");
            Response.End();
        }
    }

    #endregion

    #region CheckRemainingHours

    public void CheckRemainingHours()
    {

        ds_MaxNoOfHours = objPermissionEventData.GetMaxNoOfHours_ByLeavePolicy(EmployeeId);

        if (ds_MaxNoOfHours.Tables[0].Rows.Count != 0)
        {   
            // Every policy row is visited, but each pass overwrites the flag, so the last row
            // decides whether a monthly hour cap exists.
            foreach (DataRow row in ds_MaxNoOfHours.Tables[0].Rows)
            {
                if (row["Permission_MaxHrs_Month"] != null)
                {
                    if (Convert.ToString(row["Permission_MaxHrs_Month"]) == "")
                    {
                        CheckPermissionHours = false;
                    }
                    else
                    {
                        MaxPermitHours = row["Permission_MaxHrs_Month"].ToString();
                        CheckPermissionHours = true;
                    }
                }
                else
                {
                    CheckPermissionHours = false;
                }
            }
            // Response.End stops the request, so the code below runs only when a cap was found.
            if (CheckPermissionHours == false)
            {
                Response.Write("Fail");
                Response.End();
            }

            ds_HoursAlreadyTaken = objPermissionEventData.GetHoursAlreadyTaken(EmployeeId, permissionDate);

            // Reaching the monthly instance limit ends the request before any hours are computed;
            // for example, 3 taken against a limit of 3 replies MaxInstancesMonthExceed.
            if (Convert.ToInt32(ds_HoursAlreadyTaken.Tables[0].Rows[0]["InstancesTaken"]) >= Convert.ToInt32(ds_MaxNoOfHours.Tables[0].Rows[0]["Permission_MaxInstances_Month"]))
            {
                Response.Clear();
                Response.Write("MaxInstancesMonthExceed");
                Response.End();
            }

            double TotalHours = ConvertHoursMinsToMinutes(MaxPermitHours);
            double HoursAlreadyTaken = ConvertHoursMinsToMinutes(ds_HoursAlreadyTaken.Tables[0].Rows[0]["HoursTakenInMinutes"].ToString());
            // Both values are minutes parsed from hours:minutes text: a cap of "08:00" is 480 and
            // a taken "08:20" is 500, which leaves -20 and is written as -00:20.
            double NumberOfHours = TotalHours - HoursAlreadyTaken;
            string strNumberOfHours = (NumberOfHours < 0 ? "-" : "") + ConvertMinutesToHoursMins(Math.Abs(NumberOfHours));
            Response.Clear();
            Response.Write(strNumberOfHours + "," + MaxPermitHours);
            Response.End();
        }
        else
        {
            Response.Clear();
            Response.Write("Fail");
            Response.End();
        }
    }

    /// <summary>
    /// Parses hours:minutes text into total minutes, e.g. "02:30" gives 2*60+30 = 150. Each part
    /// must parse as a short; text without a colon or with non-numeric parts throws, and the
    /// exception goes back to the caller.
    /// </summary>
    public int ConvertHoursMinsToMinutes(string inHoursMins)
    {
        int outTotalMinutes = 0;
        int Hours = 0;
        int Minutes = 0;
        string[] StringHoursMins;
        try
        {
            StringHoursMins = inHoursMins.Split(':');
            Hours = short.Parse(StringHoursMins[0]);
            Minutes = short.Parse(StringHoursMins[1]);
            outTotalMinutes = (Hours * 60) + Minutes;

        }
        catch (Exception ex)
        {
            throw ex;
        }

        return outTotalMinutes;
    }

    /// <summary>
    /// Formats minutes as zero-padded HH:MM, e.g. 125 gives 2 hours and 5 minutes, "02:05"; hours
    /// above 99 still print in full.
    /// </summary>
    public string ConvertMinutesToHoursMins(double inTotalMinutes)
    {
        string outHoursMins = "00:00";
        try
        {
            double Hours = Math.Floor(inTotalMinutes / 60);
            double Minutes = inTotalMinutes % 60;
            int HH = Convert.ToInt32(Hours);
            int NN = Convert.ToInt32(Minutes);
            // Convert.ToInt32 rounds fractional minutes, so 119.6 gives 1 hour and 60 minutes;
            // this step carries that into 2 hours and 0 minutes, "02:00".
            if (Convert.ToInt32(Minutes) >= 60)
            {
                NN = Convert.ToInt32(Minutes) % 60;
                HH = HH + (Convert.ToInt32(Minutes) / 60);
            }
            outHoursMins = HH.ToString("00") + ":" + NN.ToString("00");

        }
        catch (Exception ex)
        {
            throw ex;
        }

        return outHoursMins;

    }

    #endregion

}
