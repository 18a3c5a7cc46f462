/*
 * Code-behind for a page that records a GO release (GO type, number, date and amount) for a ULB as
 * one row of release_details. On first load it fills the dropdowns as a cascade: district, then
 * ULB, then FY, then annexure id, with each loader reading the selection of the list before it.
 * The district, ULB and FY change events re-run the cascade from that point down. The Session role
 * decides which menu anchors show and whether the district and ULB lists are locked to the user's
 * own ULB. The save handler cleans the inputs, rejects duplicates and incomplete entries, takes
 * the next zero-padded serial number, inserts the row and reports the outcome with a browser
 * alert.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using MySql.Data.MySqlClient;

namespace evberex
{
    public partial class releasetoulbentry : System.Web.UI.Page
    {
        public string strCurVaccin = "";
        public string strCurCode = "";
        public string strGpId;
        public string strFileNm;
        public string strChildId;
        public string strChldCatg;
        public string strCategory;
        public string strChildNew;

        private int intFlag = 0;
        /// <summary>
        /// One helper object per page instance, shared by every loader and handler; Page_Load opens
        /// its connections on each request before any of them runs.
        /// </summary>
        private DbTransactionUsingPooling objDataTransaction = new DbTransactionUsingPooling();
        protected void Page_Load(object sender, EventArgs e)
        {
            // Requests with no signed-in name go to the login page; passing true ends the response
            // there, so the code below never sees a null name.
            if (Session["name"] == null)
            {
                Response.Redirect("~/Account/Login.aspx", true);
            }
            // Opened on postbacks as well as on the first load, because the event handlers and the
            // loaders they call run queries too.
            objDataTransaction.createDbConnections();
            // A client-side keydown handler cancels any keystroke with code 220 in the GO number
            // box; btnSave_Click strips characters again on the server in any case.
            txtGONo.Attributes.Add("onkeydown", "return (event.keyCode!=220);");
            lblUser.Text = Session["name"].ToString();
            if (!IsPostBack)
            {
                HttpContext ctx = HttpContext.Current;
                clsContant.intTempSlNo = 1;
                // The order matters: each loader reads the selection that the previous one set.
                // LoadComponent then hides or shows the FY and annexure rows, and LockControls may
                // move the district and ULB for non-admin users.
                LoadDistrict();
                LoadULB();
                LoadFY();
                LoadProjectCode();
                LoadComponent();
                LockControls();
                SetZero();
                // Administrator sees all eight anchors and ULB sees only A557 and A4; any other
                // role keeps the visibility set in the markup.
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
        private void LoadDistrict()
        {
            try
            {
                DataTable dt = objDataTransaction.SelectDataTable("select distinct district from ulb_master order by district");
                List<ListItem> items = new List<ListItem>();
                // The list is cleared and refilled only when the query returns rows, and the first
                // district is selected so that LoadULB, called next, has a district to filter on.
                if (dt.Rows.Count > 0)
                {
                    ddlDistrict.Items.Clear();
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {

                        items.Add(new ListItem(dt.Rows[i]["district"].ToString(), dt.Rows[i]["district"].ToString()));



                    }

                    ddlDistrict.Items.AddRange(items.ToArray());
                    ddlDistrict.SelectedIndex = 0;
                }
            }
            catch (Exception ex)
            {
                clsLogWriter.writeEx(ex,this);
            }
        }

        private void LoadULB()
        {
            try
            {

                // Filters by the district text; the ULB list shows ulb_name as text and carries
                // ulb_code as value, which btnSave_Click later writes as the numeric ulb_code.
                DataTable dt = objDataTransaction.SelectDataTable("select * from ulb_master where district='" + ddlDistrict.SelectedItem.Text.Trim() + "' order by ulb_name");
                List<ListItem> items = new List<ListItem>();
                // If the district has no ULBs, the old items are not cleared and stay in the list.
                if (dt.Rows.Count > 0)
                {
                    ddlULB.Items.Clear();
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {

                        items.Add(new ListItem(dt.Rows[i]["ulb_name"].ToString(), dt.Rows[i]["ulb_code"].ToString()));



                    }

                    ddlULB.Items.AddRange(items.ToArray());
                    ddlULB.SelectedIndex = 0;
                }
                // Continues the cascade so that the FY and annexure lists match the newly selected
                // ULB.
                LoadFY();
                LoadProjectCode();
            }
            catch (Exception ex)
            {
                clsLogWriter.writeEx(ex, this);
            }
        }
        private void LoadFY()
        {
            try
            {
                DataTable dt;
                // Unlike the district and ULB lists, this list is cleared even when the query
                // returns nothing, so a ULB with no annexure rows leaves it empty.
                ddlFY.Items.Clear();
                // Administrator filters by the ULB picked in the dropdown; every other role
                // filters by its own session name, so that user only ever sees its own years.
                if (Session["role"].ToString() == "Administrator")
                {
                    dt = objDataTransaction.SelectDataTable("select distinct fy,slno from annexure_master where ulb_name='" + ddlULB.SelectedItem.ToString().Trim() + "' order by fy");
                }
                else
                {
                    dt = objDataTransaction.SelectDataTable("select distinct fy,slno from annexure_master where ulb_name=@ulb_name order by fy", new MySqlParameter("@ulb_name", Session["name"].ToString().Trim()));
                }
                if (dt.Rows.Count > 0)
                {
                    List<ListItem> items = new List<ListItem>();
                    if (dt.Rows.Count > 0)
                    {

                        for (int i = 0; i < dt.Rows.Count; i++)
                        {

                            // The text is the FY and the value is the annexure_master slno.
                            // Because the query selects distinct (fy, slno) pairs, the same FY can
                            // appear more than once.
                            items.Add(new ListItem(dt.Rows[i]["fy"].ToString(), dt.Rows[i]["slno"].ToString()));


                        }

                        ddlFY.Items.AddRange(items.ToArray());
                        ddlFY.SelectedIndex = 0;
                    }
                }
                LoadProjectCode();
            }
            catch (Exception ex)
            {
                clsLogWriter.writeEx(ex, this);
            }
        }
        private void LoadProjectCode()
        {
            try
            {
                DataTable dt;
                // If ddlFY is empty, SelectedItem below is null and the exception is caught and
                // logged, which leaves this list empty.
                ddlannexureid.Items.Clear();
                if (Session["role"].ToString() == "Administrator")
                {
                    dt = objDataTransaction.SelectDataTable("select distinct annexured_id,slno from annexure_master where ulb_name='" + ddlULB.SelectedItem.ToString().Trim() + "' and fy='" + ddlFY.SelectedItem.Text.Trim() + "' order by annexured_id");
                }
                else
                {
                    dt = objDataTransaction.SelectDataTable("select distinct annexured_id,slno from annexure_master where ulb_name=@ulb_name and fy=@fy order by annexured_id", new MySqlParameter("@ulb_name", Session["name"].ToString().Trim()), new MySqlParameter("@fy", ddlFY.SelectedItem.Text.Trim()));
                }
                if (dt.Rows.Count > 0)
                {
                    List<ListItem> items = new List<ListItem>();
                    if (dt.Rows.Count > 0)
                    {

                        for (int i = 0; i < dt.Rows.Count; i++)
                        {

                            // The text is annexured_id (saved as annexured_id) and the value is
                            // slno (saved as slno_anexmaster) when a DU or ID release is inserted.
                            items.Add(new ListItem(dt.Rows[i]["annexured_id"].ToString(), dt.Rows[i]["slno"].ToString()));


                        }

                        ddlannexureid.Items.AddRange(items.ToArray());
                        ddlannexureid.SelectedIndex = 0;
                    }
                }
            }
            catch (Exception ex)
            {
                clsLogWriter.writeEx(ex, this);
            }
        }
        private void LoadComponent()
        {
            try
            {
                // Only the DU and ID components use FY and annexure id. btnSave_Click checks the
                // same two texts to choose its duplicate query and its insert shape, so the three
                // checks must stay the same.
                if ((ddlComponent.SelectedItem.Text.Trim() == "DU") || (ddlComponent.SelectedItem.Text.Trim() == "ID"))
                {
                    ddlFY.Visible = true;
                    ddlannexureid.Visible = true;
                    lblFY.Visible = true;
                    lblannexureid.Visible = true;
                    rowprojectdetails.Visible = true;
                }
                else
                {
                    ddlFY.Visible = false;
                    ddlannexureid.Visible = false;
                    lblFY.Visible = false;
                    lblannexureid.Visible = false;
                    rowprojectdetails.Visible = false;
                }
            }
            catch (Exception ex)
            {
                clsLogWriter.writeEx(ex, this);
            }
        }
        private void LockControls()
        {
            try
            {
                // Re-enabled first so that an Administrator always gets an editable ULB list.
                ddlULB.Enabled = true;
                if (Session["role"].ToString() == "Administrator")
                {
                    return;
                }
                // The user's ULB row is found by matching ulb_name to the session name; if none
                // matches, both lists stay enabled with the defaults chosen by LoadDistrict.
                DataTable dt = objDataTransaction.SelectDataTable("select * from ulb_master where ulb_name='" + Session["name"].ToString().Trim() + "'");
                if (dt.Rows.Count > 0)
                {
                    // The ULB is listed only under its own district.
                    ddlDistrict.SelectedValue = dt.Rows[0]["district"].ToString();
                    // Reloads the ULBs (and, through the cascade, the FY and annexure lists) for
                    // that district before the user's own ULB is picked by its text.
                    LoadULB();
                    ListItem item = ddlULB.Items.FindByText(dt.Rows[0]["ulb_name"].ToString().Trim());
                    if (item != null)
                    {
                        ddlULB.ClearSelection();
                        item.Selected = true;
                    }
                    // Both lists are disabled only when the row was found, so a ULB user cannot
                    // change which ULB the release is saved against.
                    ddlULB.Enabled = false;
                    ddlDistrict.Enabled = false;
                }
            }
            catch (Exception ex)
            {
                clsLogWriter.writeEx(ex, this);
            }
        }
        /// <summary>
        /// Changing the district rebuilds the ULB, FY and annexure lists in turn.
        /// </summary>
        protected void ddlDistrict_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                LoadULB();
            }
            catch (Exception ex)
            {
                clsLogWriter.writeEx(ex, this);
            }
        }
        /// <summary>
        /// Rebuilds FY, and through it the annexure ids, for the newly selected ULB.
        /// </summary>
        protected void ddlULB_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {

                LoadFY();
            }
            catch (Exception ex)
            {
                clsLogWriter.writeEx(ex, this);
            }
        }
        protected void ddlFY_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {

                LoadProjectCode();
            }
            catch (Exception ex)
            {
                clsLogWriter.writeEx(ex, this);
            }
        }
        /// <summary>
        /// Only toggles visibility of the FY and annexure controls; their contents stay as they
        /// were.
        /// </summary>
        protected void ddlComponent_SelectedIndexChanged(object sender, EventArgs e)
        {
            LoadComponent();
        }
        /// <summary>
        /// Defaults the GO date to today in India Standard Time, so the day follows that zone
        /// rather than the server clock: at 20:00 UTC it is already 01:30 of the next day in IST
        /// (UTC+5:30). The amount is set to "0", which the save check rejects until it is changed.
        /// </summary>
        private void SetZero()
        {
            DateTime utc1 = DateTime.UtcNow;
            TimeZoneInfo cstZone = TimeZoneInfo.FindSystemTimeZoneById("India Standard Time");
            DateTime cstTime = TimeZoneInfo.ConvertTimeFromUtc(utc1, cstZone);
            string CurDate = cstTime.ToString("dd/MM/yyyy");
            txtGOdate.Text = CurDate;
            txtGOamt.Text = "0";
        }

        /// <summary>
        /// Signs out forms authentication, clears the three session keys, abandons the session and
        /// ends the response with a redirect to the login page.
        /// </summary>
        protected void linkLogout_Click(object sender, EventArgs e)
        {
            try
            {
                System.Web.Security.FormsAuthentication.SignOut();
                Session["user_id"] = null;
                Session["name"] = null;
                Session["role"] = null;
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
                HttpContext ctx = HttpContext.Current;
                // Passing false lets the rest of the page lifecycle finish instead of ending the
                // response at once.
                Response.Redirect("~/default.aspx", false);
            }
            catch (Exception ex)
            {
                clsLogWriter.writeEx(ex, this);
            }
        }
        /// <summary>
        /// Rearranges a dd/MM/yyyy string by fixed positions into yyyy/MM/dd, whatever the method
        /// name says. A string shorter than ten characters makes Substring throw; that is logged
        /// and the input comes back unchanged.
        /// </summary>
        public string ConvertDateValue_MM_DD_YYYY(string strValue)
        {
            try
            {
                strValue = strValue.Substring(6, 4) + "/" + strValue.Substring(3, 2) + "/" + strValue.Substring(0, 2);
                return strValue;
            }
            catch (Exception ex)
            {
                clsLogWriter.writeEx(ex, this);
                return strValue;
            }
        }
        /// <summary>
        /// Splits on '/', pads the first two parts to two digits, keeps the first four characters
        /// of the third (dropping any time that follows) and swaps the first two parts. So
        /// "1/2/yyyy hh:mm:ss" becomes "02/01/yyyy". Input with fewer than three parts, or a third
        /// part under four characters, comes back unchanged.
        /// </summary>
        protected string LocalDateTime(object strDateTime)
        {
            string strDateTimex = strDateTime.ToString();
            try
            {
                string[] strText = strDateTimex.Split('/');
                if (strText[0].Length == 1)
                {
                    strText[0] = "0" + strText[0];
                }
                if (strText[1].Length == 1)
                {
                    strText[1] = "0" + strText[1];
                }
                strText[2] = strText[2].Substring(0, 4);
                strDateTimex = strText[1] + "/" + strText[0] + "/" + strText[2];
                return strDateTimex;
            }
            catch (Exception)
            {
                return strDateTimex;

            }
        }
        /// <summary>
        /// Same splitting and padding as LocalDateTime, but reassembled as third-first-second with
        /// dashes: "1/2/yyyy hh:mm:ss" becomes "yyyy-01-02". Bad input comes back unchanged.
        /// </summary>
        protected string DatabaseDateTime(object strDateTime)
        {
            string strDateTimex = strDateTime.ToString();
            try
            {
                string[] strText = strDateTimex.Split('/');
                if (strText[0].Length == 1)
                {
                    strText[0] = "0" + strText[0];
                }
                if (strText[1].Length == 1)
                {
                    strText[1] = "0" + strText[1];
                }
                strText[2] = strText[2].Substring(0, 4);
                strDateTimex = strText[2] + "-" + strText[0] + "-" + strText[1];
                return strDateTimex;
            }
            catch (Exception)
            {
                return strDateTimex;

            }
        }
        protected void btnSave_Click(object sender, EventArgs e)
        {
            try
            {
                // Each Replace removes every occurrence of one character, including spaces, tabs
                // and line breaks. For example, "GO 12/A:3" becomes "GO12/A3"; '/' and '-' are
                // kept. The cleaned text is written back to the box, so the user sees it after the
                // postback.
                txtGONo.Text = txtGONo.Text.Replace("\\", "");
                txtGONo.Text = txtGONo.Text.Replace("?", "");
                txtGONo.Text = txtGONo.Text.Replace("*", "");
                txtGONo.Text = txtGONo.Text.Replace("''", "");
                txtGONo.Text = txtGONo.Text.Replace("\"", "");
                txtGONo.Text = txtGONo.Text.Replace("<", "");
                txtGONo.Text = txtGONo.Text.Replace(">", "");
                txtGONo.Text = txtGONo.Text.Replace("|", "");
                txtGONo.Text = txtGONo.Text.Replace(":", "");
                txtGONo.Text = txtGONo.Text.Replace(";", "");
                txtGONo.Text = txtGONo.Text.Replace(Environment.NewLine, "");
                txtGONo.Text = txtGONo.Text.Replace("\n", "");
                txtGONo.Text = txtGONo.Text.Replace("\r", "");
                txtGONo.Text = txtGONo.Text.Replace("\r\n", "");
                txtGONo.Text = txtGONo.Text.Replace("\t", "");
                txtGONo.Text = txtGONo.Text.Replace(" ", "");
                txtGONo.Text = txtGONo.Text.Replace("!", "");
                txtGONo.Text = txtGONo.Text.Replace("~", "");
                txtGONo.Text = txtGONo.Text.Replace("@", "");
                txtGONo.Text = txtGONo.Text.Replace("&", "");
                txtGONo.Text = txtGONo.Text.Replace("^", "");
                txtGONo.Text = txtGONo.Text.Replace("$", "");
                txtGONo.Text = txtGONo.Text.Replace("%", "");
                txtGONo.Text = txtGONo.Text.Replace("+", "");
                txtGONo.Text = txtGONo.Text.Replace("=", "");
                txtGONo.Text = txtGONo.Text.Replace(",", "");
                txtGONo.Text = txtGONo.Text.Replace("`", "");
                txtGONo.Text = txtGONo.Text.Replace("'", "");
                txtGOdate.Text = txtGOdate.Text.Replace("'", "").Replace("\\", "");
                decimal decGOAmt;

                DataTable dt = null;
                // The duplicate key is ULB code, component, GO number and GO date, plus the
                // annexure id for DU and ID releases. This check runs before the mandatory-field
                // check below, so a blank GO number can still match an earlier row.
                if ((ddlComponent.SelectedItem.Text.Trim() == "DU") || (ddlComponent.SelectedItem.Text.Trim() == "ID"))
                {
                    string Querry = "select * from release_details where ulb_code=" + ddlULB.SelectedValue.ToString().Trim() + " and component_nm='" + ddlComponent.SelectedItem.Text.Trim() + "' and annexured_id='" + ddlannexureid.SelectedItem.Text.Trim() + "' and (go_no='" + txtGONo.Text.Trim() + "' and go_date='" + clsContant.convDate_yyymmdd(txtGOdate.Text) + "')";
                    dt = objDataTransaction.SelectDataTable(Querry);
                }
                else
                {
                    string Querry = "select * from release_details where ulb_code=" + ddlULB.SelectedValue.ToString().Trim() + " and component_nm='" + ddlComponent.SelectedItem.Text.Trim() + "' and (go_no='" + txtGONo.Text.Trim() + "' and go_date='" + clsContant.convDate_yyymmdd(txtGOdate.Text) + "')";
                    dt = objDataTransaction.SelectDataTable(Querry);
                }
                if (dt.Rows.Count > 0)
                {

                    ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "alertMessage", "alert('Record already exist')", true);
                    return;
                }
                // The amount must parse with only a decimal point allowed under invariant culture.
                // So "1500.50" passes, but "1,500" and "-5" fail, and "0.00" passes because only
                // the literal "0" is rejected. decGOAmt is only used for this test; the insert
                // writes the cleaned text.
                if ((txtGOdate.Text.Trim() == "") || (txtGOdate.Text.Trim() == "dd/MM/yyyy") || (txtGOamt.Text.Trim() == "") || (txtGOamt.Text.Trim() == "0")|| (txtGONo.Text.Trim() == "") || !decimal.TryParse(txtGOamt.Text.Trim(), NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out decGOAmt))
                {
                    ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "alertMessage", "alert('GO No/GO Date/GO Amount - are mandetory')", true);
                    return;
                }
                else
                {
                    DataTable dt1 = new DataTable();
                    string strSerial = "";

                    // The next serial is the largest numeric slno plus one, padded to ten digits:
                    // a largest value of 41 gives "0000000042". An empty table gives NULL, which
                    // is treated as 0 and gives "0000000001". A serial longer than ten digits
                    // makes Substring throw, and the catch reports "Record not saved".
                    dt1 = objDataTransaction.SelectDataTable("SELECT MAX(CAST(slno AS UNSIGNED)) AS totrec FROM release_details");
                    if (dt1 != null)
                    {
                        if (dt1.Rows[0]["totrec"].ToString() == "")
                        {
                            dt1.Rows[0]["totrec"] = 0;
                        }
                        strSerial = (int.Parse(dt1.Rows[0]["totrec"].ToString()) + 1).ToString();
                        strSerial = "0000000000".Substring(0, "0000000000".Length - strSerial.Length) + strSerial;
                    }
                    // ins_dt is stamped with the current India Standard Time as yyyy-MM-dd
                    // HH:mm:ss, the same zone SetZero uses for the default GO date.
                    TimeZoneInfo cstZone = TimeZoneInfo.FindSystemTimeZoneById("India Standard Time");
                    string cstTime = TimeZoneInfo.ConvertTimeFromUtc(DateTime.UtcNow, cstZone).ToString("yyyy-MM-dd HH:mm:ss");
                    string strInsertQry = "";
                    if ((ddlComponent.SelectedItem.ToString().Trim() == "DU") || (ddlComponent.SelectedItem.ToString().Trim() == "ID"))
                    {
                        // For DU and ID, the row stores the FY text, the annexure slno
                        // (slno_anexmaster) and the annexure id text. For other components those
                        // three columns are written as NULL in the branch below.
                        strInsertQry = "Insert into release_details(slno,district,ulb_code,ulb_name,component_nm,fy,slno_anexmaster,annexured_id,go_type,go_no,go_date,go_amt,ins_dt) values(";
                        strInsertQry = strInsertQry + "'" + strSerial.ToString().Trim() + "',";
                        strInsertQry = strInsertQry + "'" + ddlDistrict.SelectedItem.ToString().Trim().Replace("'", "") + "',";
                        // ulb_code and go_amt are written without quotes as numbers, so they rely
                        // on the dropdown value and on the amount having passed the parse check
                        // above.
                        strInsertQry = strInsertQry + ddlULB.SelectedValue.ToString().Trim() + ",";
                        strInsertQry = strInsertQry + "'" + ddlULB.SelectedItem.ToString().Trim().Replace("'", "") + "',";
                        strInsertQry = strInsertQry + "'" + ddlComponent.SelectedItem.ToString().Trim() + "',";
                        strInsertQry = strInsertQry + "'" + ddlFY.SelectedItem.ToString().Trim().Replace("'", "") + "',";
                        strInsertQry = strInsertQry + "'" + ddlannexureid.SelectedValue.ToString().Trim() + "',";
                        strInsertQry = strInsertQry + "'" + ddlannexureid.SelectedItem.ToString().Trim().Replace("'", "") + "',";
                        strInsertQry = strInsertQry + "'" + ddlGOType.SelectedItem.ToString().Trim().Replace("'", "") + "',";
                        strInsertQry += (string.IsNullOrEmpty(txtGONo.Text)) ? "NULL," : "'" + txtGONo.Text.Replace("'", "").Trim() + "',";
                        strInsertQry += (string.IsNullOrEmpty(txtGOdate.Text) || (txtGOdate.Text == "dd/mm/yyyy")) ? "NULL," : "'" + clsContant.convDate_yyymmdd(txtGOdate.Text) + "',";
                        strInsertQry += (string.IsNullOrEmpty(txtGOamt.Text)) ? "NULL," : txtGOamt.Text.Replace("'", "").Trim() + ",";
                        strInsertQry = strInsertQry + "'" + cstTime.ToString() + "')";
                    }
                    else
                    {
                        strInsertQry = "Insert into release_details(slno,district,ulb_code,ulb_name,component_nm,fy,slno_anexmaster,annexured_id,go_type,go_no,go_date,go_amt,ins_dt) values(";
                        strInsertQry = strInsertQry + "'" + strSerial.ToString().Trim() + "',";
                        strInsertQry = strInsertQry + "'" + ddlDistrict.SelectedItem.ToString().Trim().Replace("'", "") + "',";
                        strInsertQry = strInsertQry + ddlULB.SelectedValue.ToString().Trim() + ",";
                        strInsertQry = strInsertQry + "'" + ddlULB.SelectedItem.ToString().Trim().Replace("'", "") + "',";
                        strInsertQry = strInsertQry + "'" + ddlComponent.SelectedItem.ToString().Trim() + "',";
                        strInsertQry += "NULL,";
                        strInsertQry += "NULL,";
                        strInsertQry += "NULL,";
                        strInsertQry = strInsertQry + "'" + ddlGOType.SelectedItem.ToString().Trim().Replace("'", "") + "',";
                        strInsertQry += (string.IsNullOrEmpty(txtGONo.Text)) ? "NULL," : "'" + txtGONo.Text.Replace("'", "").Trim() + "',";
                        strInsertQry += (string.IsNullOrEmpty(txtGOdate.Text) || (txtGOdate.Text == "dd/mm/yyyy")) ? "NULL," : "'" + clsContant.convDate_yyymmdd(txtGOdate.Text) + "',";
                        strInsertQry += (string.IsNullOrEmpty(txtGOamt.Text)) ? "NULL," : txtGOamt.Text.Replace("'", "").Trim() + ",";
                        strInsertQry = strInsertQry + "'" + cstTime.ToString() + "')";
                    }
                    // Success is judged by the affected row count; any exception goes to the catch
                    // below, which shows the same failure alert and logs the error.
                    int r = objDataTransaction.executeNonSelectSQL(strInsertQry);
                    if (r > 0)
                    {
                        ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "alertMessage", "alert('Record saved Successfully')", true);
                    }
                    else
                    {
                        ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "alertMessage", "alert('Record not saved')", true);
                    }
                }

            }
            catch (Exception ex)
            {
                ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "alertMessage", "alert('Record not saved')", true);
                clsLogWriter.writeEx(ex, this);
            }
            // Runs only after an insert attempt or an exception. The early returns for a duplicate
            // or a missing field leave the amount as the user typed it.
            txtGOamt.Text = "0";
        }

    }
}
