/*
 * Lets a signed-in user pick a GO number from the distinct values in receipt_details, see its GO
 * date, and upload a PDF for it. Page_Load opens the pooled database helper, then fills the
 * dropdown and stores the query result in ViewState so later postbacks can look up the date by
 * dropdown position. The save handler writes the uploaded file under a name built from the GO
 * number and the IST time, then records that name on every receipt_details row with the same
 * go_no. Menu anchors are shown or hidden from the session role.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.OleDb;

using System.Collections.Generic;
using MySql.Data.MySqlClient;

namespace evberex
{
public partial class receiptulbgoupload : System.Web.UI.Page
{
    public string strGpId;
    public string strFileNm;
    public string strCurVaccin = "";
    public string strCurCode = "";

    public string strChildId;
    public string strChldCatg;
    public string strCategory;
    public string strChildNew;
    private int intFlag = 0;
    /// <summary>
    /// Created once per page instance; createDbConnections must run in Page_Load before LoadGO or
    /// any handler issues a query.
    /// </summary>
    private DbTransactionUsingPooling objDataTransaction = new DbTransactionUsingPooling();
    protected void Page_Load(object sender, EventArgs e)
    {
        if (Session["name"] == null)
        {
            // With endResponse true the request ends here, so the later Session["name"] read is
            // reached only for signed-in users.
            Response.Redirect("~/Account/Login.aspx", true);
        }
        objDataTransaction.createDbConnections();
        lblUser.Text = Session["name"].ToString();
        if (!IsPostBack)
        {
            HttpContext currContext = HttpContext.Current;

            clsContant.intTempSlNo = 1;
            LoadGO();
            loadGODetails();
            // Only the first load sets anchor visibility; postbacks keep it through view state.
            // Roles other than these two keep the markup's defaults.
            if (Session["role"].ToString() == "Administrator")
            {
                A555.Visible = true;
                A556.Visible = true;
                A557.Visible = true;
                A558.Visible = true;

                A1.Visible = true;
                A2.Visible = true;
                A3.Visible = true;
                A4.Visible = true;

            }
            else if (Session["role"].ToString() == "ULB")
            {
                A555.Visible = false;
                A556.Visible = false;
                A558.Visible = false;
                A557.Visible = true;

                A1.Visible = false;
                A2.Visible = false;
                A3.Visible = false;
                A4.Visible = true;

            }
        }


    }
    private void LoadGO()
    {
        try
        {
            // A go_no with several distinct go_date values yields several rows, so it appears more
            // than once in the dropdown.
            DataTable dt = objDataTransaction.SelectDataTable("select distinct go_no,go_date from receipt_details order by go_date");
            List<System.Web.UI.WebControls.ListItem> list = new List<System.Web.UI.WebControls.ListItem>();
            if (dt.Rows.Count > 0)
            {
                // Existing items are cleared only when rows come back; with no rows the dropdown
                // and ViewState are left as they were.
                ddlGO.Items.Clear();
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    list.Add(new System.Web.UI.WebControls.ListItem(dt.Rows[i]["go_no"].ToString(), dt.Rows[i]["go_no"].ToString()));
                }
                ddlGO.Items.AddRange(list.ToArray());
                ddlGO.SelectedIndex = 0;
                // Row i of this table matches dropdown item i, which loadGODetails relies on to
                // find the date by SelectedIndex.
                ViewState["dtGO"] = dt;

            }
            loadGODetails();
        }
        catch (Exception ex)
        {
            clsLogWriter.writeEx(ex, this);
        }

    }
    private void loadGODetails()
    {
        try
        {
            if (ddlGO.Items.Count > 0)
            {
                // A missing ViewState entry gives null here; the resulting exception is caught and
                // logged below.
                DataTable dtTemp = (DataTable)ViewState["dtGO"];
                txtGODate.Text = clsContant.convertDate(dtTemp.Rows[ddlGO.SelectedIndex]["go_date"].ToString());

            }
            else
            {
                txtGODate.Text = "";

            }
        }
        catch (Exception ex)
        {
            clsLogWriter.writeEx(ex, this);
        }
    }

    /// <summary>
    /// Refreshes the GO date shown whenever the user picks another GO number.
    /// </summary>
    protected void ddlGO_SelectedIndexChanged(object sender, EventArgs e)
    {
        try
        {
            loadGODetails();
        }
        catch (Exception ex)
        {
            clsLogWriter.writeEx(ex, this);
        }
    }
    protected void linkLogout_Click(object sender, EventArgs e)
    {
        try
        {
            FormsAuthentication.SignOut();//Sign Out user properly

            Session["user_id"] = null;
            Session["name"] = null;
            Session["role"] = null;

            // Keys are nulled first so they read as empty for the rest of this request, before the
            // abandoned session is discarded.
            Session.Abandon();
            Response.Redirect("~/Account/Login.aspx", true);
        }
        catch (Exception ex)
        {
            clsLogWriter.writeEx(ex, this);
        }
    }

    protected void linkPreviousPage_Click(object sender, EventArgs e)
    {
        try
        {
            HttpContext currContext = HttpContext.Current;
            // Passing false lets the page lifecycle finish instead of aborting the request.
            Response.Redirect("~/default.aspx", false);
        }
        catch (Exception ex)
        {
            clsLogWriter.writeEx(ex, this);
        }
    }
    public string ConvertDateValue_MM_DD_YYYY(string strValue)
    {
        try
        {
            // Reorders a fixed-position dd/MM/yyyy string; for example "25/12/2023" becomes
            // "2023/12/25". Input shorter than ten characters throws and is returned unchanged.
            strValue = strValue.Substring(6, 4) + "/" + strValue.Substring(3, 2) + "/" + strValue.Substring(0, 2);
            return strValue;
        }
        catch (Exception ex)
        {
            clsLogWriter.writeEx(ex, this);
            return strValue;
        }
    }

    protected string LocalDateTime(object strDateTime)
    {
        string strRetDateTime = strDateTime.ToString();
        try
        {
            // Convert database date "MM/dd/yyyy" format to local time "dd/MM/yyyy" format
            string[] strArr = strRetDateTime.Split('/');
            if (strArr[0].Length == 1)
            {
                strArr[0] = "0" + strArr[0];
            }
            if (strArr[1].Length == 1)
            {
                strArr[1] = "0" + strArr[1];
            }
            strArr[2] = strArr[2].Substring(0, 4);
            strRetDateTime = strArr[1] + "/" + strArr[0] + "/" + strArr[2];
            return strRetDateTime;
        }
        catch (Exception)
        {

            return strRetDateTime;
        }
    }
    protected string DatabaseDateTime(object strDateTime)
    {
        string strRetDateTime = strDateTime.ToString();
        try
        {
            // Convert "MM/dd/yyyy" format to database date "yyyy-MM-dd" format
            string[] strArr = strRetDateTime.Split('/');
            if (strArr[0].Length == 1)
            {
                strArr[0] = "0" + strArr[0];
            }
            if (strArr[1].Length == 1)
            {
                strArr[1] = "0" + strArr[1];
            }
            strArr[2] = strArr[2].Substring(0, 4);
            strRetDateTime = strArr[2] + "-" + strArr[0] + "-" + strArr[1];
            return strRetDateTime;
        }
        catch (Exception)
        {

            return strRetDateTime;
        }
    }
    protected void btnSave_Click(object sender, EventArgs e)
    {

        try
        {
            if (FileUploadGO.HasFile)
            {

                int length = FileUploadGO.PostedFile.ContentLength;
            }

            //--------------To get Indian Local Time (IST Time)  start

            TimeZoneInfo indianZone = TimeZoneInfo.FindSystemTimeZoneById("India Standard Time");
            // The IST timestamp has the form yyyy-MM-dd HH:mm:ss and makes each upload name
            // distinct down to the second.
            string strCurrentDateTime = TimeZoneInfo.ConvertTimeFromUtc(DateTime.UtcNow, indianZone).ToString("yyyy-MM-dd HH:mm:ss");

            //--------------To get Indian Local Time (IST Time)  end
            String savePath;
            string strUploadFileName;

            savePath = "";
            strUploadFileName = "";

            if (FileUploadGO.HasFile)
            {
                try
                {
                    // Spaces, colons and hyphens become underscores, giving yyyy_MM_dd_HH_mm_ss
                    // for the file name.
                    string strDateTime = strCurrentDateTime.ToString().Replace(" ", "_");
                    strDateTime = strDateTime.Replace(":", "_");
                    strDateTime = strDateTime.Replace("-", "_");

                    HttpPostedFile myFile = FileUploadGO.PostedFile;
                    int nFileLen = myFile.ContentLength;
                    string strTestFilename = myFile.FileName;
                    String strFileNameNew = "";

                    strFileNameNew = "";
                    strFileNameNew = ddlGO.SelectedItem.Text.Trim();
                    // Turns the GO number into a file name: '/' becomes '#', characters Windows
                    // rejects and all whitespace are dropped, and parentheses become '^' and '!'.
                    // For example "12/AB (3)" becomes "12#AB^3!".
                    strFileNameNew=ddlGO.SelectedItem.Text.Trim().Replace('/', '#');

                    strFileNameNew = strFileNameNew.Replace("\\", "");
                    strFileNameNew = strFileNameNew.Replace("?", "");
                    strFileNameNew = strFileNameNew.Replace("*", "");
                    strFileNameNew = strFileNameNew.Replace("''", "");

                    strFileNameNew = strFileNameNew.Replace("\"", "");
                    strFileNameNew = strFileNameNew.Replace("<", "");
                    strFileNameNew = strFileNameNew.Replace(">", "");
                    strFileNameNew = strFileNameNew.Replace("|", "");

                    strFileNameNew = strFileNameNew.Replace(Environment.NewLine, "");
                    strFileNameNew = strFileNameNew.Replace("\n", "");
                    strFileNameNew = strFileNameNew.Replace("\r", "");
                    strFileNameNew = strFileNameNew.Replace("\r\n", "");
                    strFileNameNew = strFileNameNew.Replace("\t", "");
                    strFileNameNew = strFileNameNew.Replace(" ", "");
                    strFileNameNew = strFileNameNew.Replace('(', '^');
                    strFileNameNew = strFileNameNew.Replace(')', '!');

                    // The file is always stored with a .pdf extension, whatever the uploaded name
                    // was; the same GO number in the same second maps to the same path.
                    myFile.SaveAs(Server.MapPath("~/uploadfile") + "\\" + strFileNameNew + "_" + strDateTime + ".pdf");
                    savePath = myFile.FileName.ToString().Trim();

                    strUploadFileName = strFileNameNew+ "_"+strDateTime + ".pdf";
                    // The WHERE clause matches the trimmed GO text as displayed, not the altered
                    // file name, so every row sharing that go_no gets the new file name.
                    string qryString = "update receipt_details set go_uploadedfile_nm='" + MySqlHelper.EscapeString(strUploadFileName) + "' where go_no='" + MySqlHelper.EscapeString(ddlGO.SelectedItem.Text.Trim()) + "'";
                    int m = objDataTransaction.executeNonSelectSQL(qryString);
                    // The success alert is shown whatever row count the update returns.
                    ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "alertMessage", "alert('File Uploaded Successfully')", true);


                }
                catch (Exception ex)
                {
                    clsLogWriter.writeEx(ex, this);
                    // Any failure while saving the file or updating the table is logged and
                    // reported with this alert.
                    ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "alertMessage", "alert('File not uploaded')", true);

                }

            }
            else
            {
                ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "alertMessage", "alert('First upload the file')", true);

            }
        }
        catch (Exception ex)
        {
            clsLogWriter.writeEx(ex, this);

        }


    }

   

   
}
}
