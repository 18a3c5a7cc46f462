/*
 * Page where a signed-in user attaches an uploaded PDF to a GO number that has no file recorded
 * yet. On first load it lists those GO numbers in ddlGO, keeps the query result in ViewState and
 * shows the selected GO's date. Saving stores the file under ~/uploadfile with a name built from
 * the GO number and the current India time. It then writes that name into release_details, which
 * drops the GO from the list the next time it is built. The database link is opened on every load
 * before any query runs, and the date helpers only reshape strings.
 */
using evberex;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace evberex
{
    public partial class releaseulbgoupload : System.Web.UI.Page
    {
        public string strGpId;
        public string strFileNm;
        public string strChildId;
        public string strChldCatg;
        public string strCategory;
        public string strChildNew;
        /// <summary>
        /// One helper per page instance; Page_Load calls createDbConnections on it before LoadGO or
        /// btnSave_Click use it.
        /// </summary>
        DbTransactionUsingPooling objDataTransaction = new DbTransactionUsingPooling();
        public string strCurVaccin = "";
        public string strCurCode = "";
        int intFlag = 0;
        protected void Page_Load(object sender, EventArgs e)
        {
            // Without a session name the user is sent to the login page; passing true ends the
            // response, so the Session["name"] read below is not reached.
            if (Session["name"] == null)
            {
                System.Web.HttpContext.Current.Response.Redirect("~/Account/Login.aspx", true);
            }
            objDataTransaction.createDbConnections();
            lblUser.Text = Session["name"].ToString();
            if (!IsPostBack)
            {
                System.Web.HttpContext context = System.Web.HttpContext.Current;
                // Assigned through the class name, so this is a static member that is reset to 1
                // on each first load of the page.
                clsContant.intTempSlNo = 1;
                LoadGO();
                loadGODetails();
                // Administrator shows all eight anchors, and ULB shows only A557 and A4; any other
                // role leaves them as the markup sets them.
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
                // Only GOs whose go_uploadedfile_nm is still null are listed, oldest go_date
                // first; DISTINCT applies to the pair, so a go_no stored with two dates yields two
                // rows.
                DataTable dt= objDataTransaction.SelectDataTable("select distinct go_no,go_date from release_details where go_uploadedfile_nm is null order by go_date");
                List<ListItem> lstGo = new List<ListItem>();
                if (dt.Rows.Count > 0)
                {
                    ddlGO.Items.Clear();
                    // Item i is built from row i, so the dropdown's SelectedIndex can later index
                    // the same row in the stored table.
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        lstGo.Add(new ListItem(dt.Rows[i]["go_no"].ToString(), dt.Rows[i]["go_no"].ToString()));
                    }
                    ddlGO.Items.AddRange(lstGo.ToArray());
                    ddlGO.SelectedIndex = 0;
                    // The table is kept in ViewState because loadGODetails reads it again on
                    // postbacks, when no query runs.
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
                // ViewState["dtGO"] is written only when LoadGO found rows, so this branch relies
                // on the dropdown having been filled from that table.
                if(ddlGO.Items.Count > 0)
                {
                    DataTable dt = (DataTable)ViewState["dtGO"];
                    // Shows the date from the row at the selected index, passed through
                    // clsContant.convertDate.
                    txtGODate.Text = clsContant.convertDate(dt.Rows[ddlGO.SelectedIndex]["go_date"].ToString());
                }
                else{
                    txtGODate.Text = "";
                }
            }
            catch (Exception ex)
            {
                clsLogWriter.writeEx(ex, this);
            }
        }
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
                FormsAuthentication.SignOut();
                Session["user_id"] = null;
                Session["name"] = null;
                Session["role"] = null;
                Session.Abandon();
                System.Web.HttpContext.Current.Response.Redirect("~/Account/Login.aspx", true);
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
                System.Web.HttpContext context = System.Web.HttpContext.Current;
                System.Web.HttpContext.Current.Response.Redirect("~/default.aspx", false);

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
                // Reads fixed positions of a DD/MM/YYYY string and returns YYYY/MM/DD; a shorter
                // string makes Substring throw, which is logged and the input is returned
                // unchanged.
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
            // ToString runs before the try, so a null argument throws to the caller instead of
            // being returned.
            string strDtTime = strDateTime.ToString();
            try
            {
                // For an input such as "3/7/YYYY hh:mm" the parts are "3", "7" and "YYYY hh:mm";
                // each single digit is padded to "03" and "07", the third part is cut to its first
                // four characters, and the result is "07/03/YYYY".
                string[] splitDate = strDtTime.Split('/');
                if (splitDate[0].Length == 1)
                {
                    splitDate[0] = "0" + splitDate[0];
                }
                if (splitDate[1].Length == 1)
                {
                    splitDate[1] = "0" + splitDate[1];
                }
                splitDate[2] = splitDate[2].Substring(0, 4);
                strDtTime = splitDate[1] + "/" + splitDate[0] + "/" + splitDate[2];
                return strDtTime;
            }
            catch (Exception)
            {
                return strDtTime;
            }
        }
        protected string DatabaseDateTime(object strDateTime)
        {
            string strDtTime = strDateTime.ToString();
            try
            {
                // Same split and padding as LocalDateTime, but the parts are rejoined year first
                // with dashes, so "3/7/YYYY" becomes "YYYY-03-07".
                string[] splitDate = strDtTime.Split('/');
                if (splitDate[0].Length == 1)
                {
                    splitDate[0] = "0" + splitDate[0];
                }
                if (splitDate[1].Length == 1)
                {
                    splitDate[1] = "0" + splitDate[1];
                }
                splitDate[2] = splitDate[2].Substring(0, 4);
                strDtTime = splitDate[2] + "-" + splitDate[0] + "-" + splitDate[1];
                return strDtTime;
            }
            catch (Exception)
            {
                return strDtTime;
            }
        }
        /// <summary>
        /// Doubles each backslash and each single quote so the value can sit inside a quoted SQL
        /// literal, so a'b becomes a''b; null is returned as is.
        /// </summary>
        private static string EscapeSqlValue(string strValue)
        {
            if (strValue == null)
            {
                return strValue;
            }
            return strValue.Replace("\\", "\\\\").Replace("'", "''");
        }
        protected void btnSave_Click(object sender, EventArgs e)
        {
            try
            {
                if(FileUploadGO.HasFile)
                {
                    int flsize = FileUploadGO.PostedFile.ContentLength;
                }
                    System.TimeZoneInfo INDIAN_ZONE = System.TimeZoneInfo.FindSystemTimeZoneById("India Standard Time");
                    // The time is taken in India Standard Time; if that zone ID is not found on
                    // the host, the outer catch logs it and no alert is shown.
                    string strDateTime = System.TimeZoneInfo.ConvertTimeFromUtc(DateTime.UtcNow, INDIAN_ZONE).ToString("yyyy-MM-dd HH:mm:ss");
                    string strName = "";
                    if (FileUploadGO.HasFile)
                    {
                        try
                        {
                            // Turning spaces, colons and dashes into underscores gives a
                            // yyyy_MM_dd_HH_mm_ss stamp that can be used in a file name.
                            string strDate = strDateTime.ToString().Replace(" ", "_");
                            strDate = strDate.Replace(":", "_");
                            strDate = strDate.Replace("-", "_");

                            System.Web.HttpPostedFile postedFile = FileUploadGO.PostedFile;
                            int length = postedFile.ContentLength;
                            string filename = postedFile.FileName;
                            string strGONo = "";
                            strGONo = ddlGO.SelectedItem.Text.Trim();
                            // Turns the GO number into a file name part: '/' becomes '#', the
                            // listed characters and whitespace are dropped, and '(' and ')' become
                            // '^' and '!', so "A (B) 12/3" becomes "A^B!12#3".
                            strGONo = ddlGO.SelectedItem.Text.Trim().Replace('/', '#');
                            strGONo = strGONo.Replace("\\", "");
                            strGONo = strGONo.Replace("?", "");
                            strGONo = strGONo.Replace("*", "");
                            strGONo = strGONo.Replace("''", "");
                            strGONo = strGONo.Replace("\"", "");
                            strGONo = strGONo.Replace("<", "");
                            strGONo = strGONo.Replace(">", "");
                            strGONo = strGONo.Replace("|", "");
                            strGONo = strGONo.Replace(System.Environment.NewLine, "");
                            strGONo = strGONo.Replace("\n", "");
                            strGONo = strGONo.Replace("\r", "");
                            strGONo = strGONo.Replace("\r\n", "");
                            strGONo = strGONo.Replace("\t", "");
                            strGONo = strGONo.Replace(" ", "");
                            strGONo = strGONo.Replace('(', '^');
                            strGONo = strGONo.Replace(')', '!');
                            // The file is always saved with a .pdf extension, whatever the
                            // uploaded file's own name or type.
                            postedFile.SaveAs(Server.MapPath("~/uploadfile") + "\\" + strGONo + "_" + strDate + ".pdf");
                            strName = postedFile.FileName.ToString().Trim();
                            string strFnm = strGONo + "_" + strDate + ".pdf";
                            // The row is matched on the GO text before it was changed into a file
                            // name, and the saved name is stored; since LoadGO runs only on
                            // non-postback loads, the dropdown still shows this GO until the page
                            // is opened again.
                            string strSQL = "update release_details set go_uploadedfile_nm='" + EscapeSqlValue(strFnm) + "' where go_no='" + EscapeSqlValue(ddlGO.SelectedItem.Text.Trim()) + "'";
                            int rslt = objDataTransaction.executeNonSelectSQL(strSQL);
                            ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "alertMessage", "alert('File Uploaded Successfully')", true);

                        }
                        catch (Exception ex)
                        {
                            clsLogWriter.writeEx(ex, this);
                            // Any failure in the save or update is logged, and the user sees a
                            // failure alert in place of the success one.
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
