/*
 * Lets a user download a leave import template and upload a comma-separated file of leave
 * applications to be imported in bulk. The uploaded file is saved under a name prefixed with the
 * session id, and ImportLeaveData parses it into a seven-column DataSet. That DataSet is sent as
 * XML, with the session's employee id and group name, to
 * LeaveApplicationEventData.ImportLeaveApplication. The returned DataSet sets the outcome: a table
 * with an Employee_Id column is bound to the grid as rejected rows, otherwise the last table's
 * Message decides the alert. Page_Load must set rm and ci before any handler runs, and the saved
 * upload is deleted in a finally block whatever the result.
 */
using System;
using System.IO;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Resources;
using System.Threading;
using System.Globalization;
using DevExpress.Web;
using System.Security.Cryptography;
using System.Reflection;
using System.Text;

public partial class Transactions_TA_UI_Transactions_LeaveImport : Base.BasePage
{
    Cls_CheckUser objCheckUser = new Cls_CheckUser();
    string gstrDateFormat = "dd-MMM-yyyy";
    ResourceManager rm;
    CultureInfo ci;
    string strScript = "";
    cls_Common objCommon = new cls_Common();
    char chrImportDelimiter = ',';
    DataSet ds_Checkuser = new DataSet();
    LeaveApplicationEventData objLeaveApp = new LeaveApplicationEventData();
    string gstrUserGroupName = string.Empty;

    /// <summary>
    /// Stream over the saved upload, opened in ImportLeaveData; the StreamReader wrapping it closes
    /// it when its using block ends, including on the early null return.
    /// </summary>
    FileStream aFile;

    int gintUserId;

    protected override void Page_Load(object sender, EventArgs e)
    {
        // To get the language for changing labels 
        base.Page_Load(sender, e);
        String strLanguageCookieValue = string.Empty;
        strLanguageCookieValue = Convert.ToString(Session["Session_ActiveLanguage"]);
        // The active language in session names the resource set; rm and ci are rebuilt on every
        // request, postbacks included, because the click handlers read alert texts through them.
        rm = new ResourceManager(strLanguageCookieValue, Assembly.Load("App_GlobalResources"));
        ci = Thread.CurrentThread.CurrentCulture;
        site.SiteMapProvider = Convert.ToString(Session["SiteMapProvider"]);
        // Permission check, menu, labels and grid style are applied only on the first request.
        if (!IsPostBack)
        {
            //To check whether the logged in user has permission to the page
            CheckPages(220);
            objCommon.menu("LeaveTransaction", "22");
            LoadStrings(ci);
            // Redirects away when the user group lacks the add privilege for module 22.
            UserRights();

            // int.Parse throws if the session has no EmpAutoID.
            gintUserId = int.Parse(Session["EmpAutoID"].ToString());
            gstrUserGroupName = System.Convert.ToString(Session["UserGroupName"]);

            grvImportDetails.Styles.CssFilePath = Convert.ToString(Session["GridCSS"]);
        }
    }


    protected void btnTemplate_Click(object sender, EventArgs e)
    {
        try
        {
            // The template is read from the Uploads folder beside this page and sent as a download
            // named LeaveImport.csv.
            string path = Server.MapPath("Uploads/LeaveImport.xls");
            if (System.IO.File.Exists(path))
            {
                byte[] Bytes = System.IO.File.ReadAllBytes(path);

                Response.Clear();
                Response.AddHeader("Content-Type", "application/Excel");
                Response.AddHeader("Content-Disposition", "attachment;filename=LeaveImport.csv");
                Response.BinaryWrite(Bytes);
                // Ends the response right after the file bytes so no page markup is appended to
                // the download.
                Response.End();
            }
            else
            {
                Message("Template file is not available in the source file");
            }
        }

        catch (System.Exception ex)
        {
            Message(ex.ToString());
        }

    }

    protected void btn_Upload_Click(object sender, EventArgs e)
    {
        try
        {
            try
            {
                if (fuleave.HasFile)
                {
                    // GetFileName drops any client-side folder part, keeping only the bare file
                    // name.
                    string strFileName = System.IO.Path.GetFileName(fuleave.FileName);
                    string strFileType = System.IO.Path.GetExtension(strFileName).ToLower();
                    if (strFileType == ".csv")
                    {
                        string folderPath = Server.MapPath("Uploads");
                        // The session id prefix keeps uploads with the same file name from
                        // different sessions apart; the finally block rebuilds this exact path to
                        // delete it.
                        System.IO.FileInfo objFileInfo = new System.IO.FileInfo(System.IO.Path.Combine(folderPath, Session.SessionID + "_" + strFileName));
                        fuleave.SaveAs(objFileInfo.FullName);
                        // Comparing the posted length with the saved file's length confirms the
                        // whole upload reached disk; a mismatch shows the import-error alert
                        // instead.
                        if (fuleave.PostedFile.ContentLength == objFileInfo.Length)
                        {
                            if (strFileType == ".csv")
                            {
                                // importing data in csv file format 
                                DataSet ds = ImportLeaveData(objFileInfo);
                                string strScript = "";
                                // A null result means the header check failed, and ImportLeaveData
                                // has already registered its own alert, so nothing more is shown
                                // here.
                                if (ds != null && ds.Tables.Count > 0)
                                {
                                    // An Employee_Id column marks the returned rows as records
                                    // that failed validation; they are bound to the grid for the
                                    // user to correct, and the method returns, with the finally
                                    // block still deleting the file.
                                    if (ds.Tables[0].Columns.Contains("Employee_Id"))
                                    {
                                        grvImportDetails.DataSource = ds;
                                        grvImportDetails.DataBind();
                                        strScript = "<script language='javascript'>";
                                        strScript += "alert('Leave data is not imported Successfully. Invalid data found in excel sheet, please correct it first and then import the file.');";
                                        strScript += "</script>";
                                        Page.RegisterStartupScript("Alert", strScript);
                                        return;
                                    }
                                    else
                                    {
                                        grvImportDetails.DataSource = null;
                                        grvImportDetails.DataBind();

                                        int intTableCount = ds.Tables.Count;
                                        if (intTableCount > 0)
                                        {
                                            // The last table's first row carries the outcome text;
                                            // any text containing "Msg:" counts as success, so
                                            // "Msg: 5 rows imported" shows the success alert and
                                            // anything else the failure alert.
                                            string strmsgnew = Convert.ToString(ds.Tables[intTableCount - 1].Rows[0]["Message"]);
                                            strScript = "<script language='javascript'>";
                                            strScript += "alert('" + (strmsgnew.Contains("Msg:") ? "Leave data imported successfully" : "Leave data not imported successfully") + "');";
                                            strScript += "</script>";
                                            Page.RegisterStartupScript("Alert", strScript);
                                        }
                                        else
                                        {
                                            strScript = "<script language='javascript'>";
                                            strScript += "alert('Leave data imported successfully');";
                                            strScript += "</script>";
                                            Page.RegisterStartupScript("Alert", strScript);
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            commonAlertMessage(rm.GetString("Alert_ErrorinImportingEmployee", ci));
                        }
                    }
                    else
                    {
                        commonAlertMessage(rm.GetString("Alert_TheUploadedfileisnotExcelfile", ci));
                    }
                }
                else
                {
                    commonAlertMessage(rm.GetString("Alert_Youhavenotspecifiedafile", ci));
                }
            }
            catch (System.Exception exp)
            {
                string strException = Convert.ToString(exp.Message);
                // Carriage returns and line feeds are removed so the exception text is passed to
                // the alert as a single line.
                commonAlertMessage(strException.Replace("\r", "").Replace("\n", ""));
            }
        }
        finally //It will delete some of the uploaded files which ideally not supposed to be there.
        {
            try
            {
                // Errors while deleting are swallowed so cleanup never replaces the message
                // already shown.
                if (fuleave.HasFile)
                {
                    String strpath = System.IO.Path.Combine(Convert.ToString(Server.MapPath("Uploads")), Session.SessionID + "_" + System.IO.Path.GetFileName(fuleave.FileName));
                    System.IO.File.Delete(strpath);
                }
            }
            catch { }
        }
    }

    private void commonAlertMessage(string alertmsg)
    {
        Message(alertmsg);
    }

    protected void btn_Cancel_Click(object sender, EventArgs e)
    {
        try
        {
            Response.Redirect("Transactions_TA_UI_Transactions_LeaveApplication.aspx");
        }
        catch (System.Exception exp)
        {
            Message(exp.ToString());

        }
    }

    private void LoadStrings(CultureInfo ci)
    {
        // The header caption is a fixed English string rather than a resource lookup.
        lbl_ImportEmployeeHeader.Text = "Import - Leave Application";
        btn_Upload.Text = "&nbsp;&nbsp;" + rm.GetString("btn_Upload", ci);
        lbl_ImportFilePath.Text = rm.GetString("SelectFileImport", ci);
        btnTemplate.Text = "&nbsp;&nbsp;" + rm.GetString("strDownloadTemplate", ci);
        lbl_IndicatesMandatoryFields.Text = rm.GetString("IndicatesMandatoryFields", ci);
        lblImportNote.Text = rm.GetString("lblChangepassImportant", ci);
        btn_back.Text = "&nbsp;&nbsp;" + rm.GetString("btn_Back", ci);
    }

    //To check whether the logged in user has permission to the page
    private void UserRights()
    {
        ds_Checkuser = objCheckUser.checkRights(22, Convert.ToInt32(Session["userGroup_Id"]), "addPrv");
        if (ds_Checkuser.Tables[0].Rows.Count == 0)
        {
            Response.Redirect("TransactionLandingPage.aspx");
        }
    }

    protected void btn_back_Click(object sender, EventArgs e)
    {
        Response.Redirect("TA_UI_Transactions_LeaveApplication.aspx");
    }

    /// <summary>
    /// Clears the grid of rejected rows from an earlier import.
    /// </summary>
    protected void btnClear_Click(object sender, EventArgs e)
    {
        grvImportDetails.DataSource = null;
        grvImportDetails.DataBind();
    }

    /// <summary>
    /// Parses the saved CSV into the dtLeave table and returns whatever the import call gives back,
    /// or null when the header has the wrong number of fields.
    /// </summary>
    private DataSet ImportLeaveData(FileInfo fileInfo)
    {
        string strReadAhead;
        string[] strColumns;
        char[] chrDelimiter = { ',' };
        string[] strColumnNames;
        DataSet ds = new DataSet("dsLeave");
        DataTable dt = ds.Tables.Add("dtLeave");
        // The header must split into exactly seven fields; only the count is checked, not the
        // names.
        strColumnNames = new string[] { "Sl.no",
                                 "Employee_Code_Id",
                                 "FromDate",
                                 "ToDate",
                                 "LeaveType",
                                 "NumberOfDays",
                                 "Reason"
                                                                 };
        foreach (string strCurCol in strColumnNames)
        {
            dt.Columns.Add(strCurCol);
        }
        aFile = new System.IO.FileStream(fileInfo.FullName.ToString(), System.IO.FileMode.Open);
        using (StreamReader aReader = new StreamReader(aFile))
        {
            strReadAhead = aReader.ReadLine();
            // An empty file gives a null first line, which becomes one empty field and fails the
            // seven-field check.
            strColumns = (strReadAhead ?? "").Split(chrDelimiter);
            if (strColumns.Length != dt.Columns.Count)
            {
                // To Display message "Unable to Import" when importing invalid CSV File.
                string Startupscriptdup = "";
                Startupscriptdup = "<script language='javascript'>";
                Startupscriptdup += "alert('Import the valid CSV file');";
                Startupscriptdup += "</script>";
                Page.RegisterStartupScript("Alert", Startupscriptdup);
                return null;
            }

            // The header line is discarded; data starts on the second line.
            strReadAhead = aReader.ReadLine();
            strColumns = null;

            while (strReadAhead != null)
            {
                // Splitting into at most seven parts keeps extra commas inside the last field, so
                // "1,E01,a,b,CL,2,sick, fever" puts "sick, fever" into Reason; a line with fewer
                // fields leaves the remaining columns empty.
                strColumns = strReadAhead.Split(chrDelimiter, dt.Columns.Count);
                dt.Rows.Add(strColumns);
                strReadAhead = aReader.ReadLine();
            }
            using (System.IO.StringWriter objStringWriter = new System.IO.StringWriter())
            {
                // The DataSet is serialized as XML with dsLeave as the root and one dtLeave
                // element per row, and that string is what the import receives.
                ds.WriteXml(objStringWriter);
                string strDataSetXml = Convert.ToString(objStringWriter);
                // Closes the file before the import call, so the handle is not held during it.
                aFile.Dispose();
                return objLeaveApp.ImportLeaveApplication(strDataSetXml, Convert.ToInt64(Session["EmpAutoID"]), Convert.ToString(Session["UserGroupName"]));
            }
        }
    }
}
