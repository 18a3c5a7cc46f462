/*
 * Serves a page on which a signed-in user records a receipt against an urban local body: a GO
 * number, GO date, GO type and amount, plus a financial year and annexure when the component is DU
 * or ID. On the first request Page_Load fills a cascade of dropdowns (district, then ULB, then
 * financial year, then annexure id), and each loader reads the selection the previous one left.
 * The SelectedIndexChanged handlers rerun that cascade from the changed level down. The session's
 * role decides the queries: an Administrator picks any ULB, while any other role is pinned by
 * LockControls to the ULB whose name equals Session["name"]. btnSave cleans the GO number, rejects
 * duplicates and incomplete or non-numeric input, assigns the next ten-digit serial number and
 * inserts one row into receipt_details.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Security.AccessControl;
using System.Security.Principal;
using MySql.Data.MySqlClient;


namespace evberex
{
    public partial class receipttoulbentry : System.Web.UI.Page
    {
        #region "Variable Declaration"
        public string strCurVaccin = "";
        public string strCurCode = "";
        public string strGpId;
        public string strFileNm;
        public string strChildId;
        private int intFlag = 0;
        /// <summary>
        /// A new instance is made with each page object, so once per request; Page_Load calls
        /// createDbConnections on it before any loader or handler queries through it.
        /// </summary>
        private DbTransactionUsingPooling objDataTransaction = new DbTransactionUsingPooling();
        public string strChldCatg;
        public string strCategory;
        public string strChildNew;
        #endregion

        #region "Page  Load Event Handler"
        protected void Page_Load(object sender, EventArgs e)
        {
            // A request without Session["name"] is sent to the login page, and passing true ends
            // the response there, so the ToString call on that session value below never runs for
            // it.
            if (Session["name"] == null)
            {
                Response.Redirect("~/Account/Login.aspx", true);
            }

            // Runs on every request, postbacks included, because each event handler queries
            // through objDataTransaction.
            objDataTransaction.createDbConnections();
            // The client-side handler returns false for key code 220, cancelling that key in the
            // GO number box; btnSave also strips backslashes on the server.
            txtGONo.Attributes.Add("onkeydown", "return (event.keyCode!=220);");

            lblUser.Text = Session["name"].ToString();
            if (!IsPostBack)
            {
                System.Web.HttpContext context = System.Web.HttpContext.Current;
                // intTempSlNo is reached through the type name, so it is a static value shared by
                // all users of the application, not one per session; it is set to 1 on each first
                // load.
                clsContant.intTempSlNo = 1;
                // The order matters because each loader reads what the one before it selected.
                // LoadDistrict selects the first district, and LoadULB lists that district's ULBs
                // and itself calls LoadFY and LoadProjectCode, so the next two calls repeat that
                // work with the same selections.
                LoadDistrict();
                LoadULB();
                LoadFY();
                LoadProjectCode();
                LoadComponent();
                // For non-Administrator roles LockControls replaces the default district and ULB
                // with the user's own and rebuilds the lists below them, so it has to follow the
                // initial loads.
                LockControls();
                // Prefills today's date and an amount of "0"; the save check refuses an amount of
                // exactly "0", so the user must replace it.
                SetZero();
                // Only these two role values change link visibility; any other role keeps the
                // visibility given in the markup. An Administrator sees all eight anchors.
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
                    // A ULB user keeps only A557 and A4 visible out of the eight.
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
        #endregion

        #region "User Defined Functions"
        private void LoadDistrict()
        {
            try
            {
                // Text and value are both the district name, which lets LockControls pick a
                // district by setting SelectedValue to the name read from ulb_master.
                System.Data.DataTable dt = objDataTransaction.SelectDataTable("select distinct district from ulb_master order by district");
                List<ListItem> countries = new List<ListItem>();
                // With no rows the list is not cleared, so any existing items stay; only a
                // non-empty result replaces them.
                if (dt.Rows.Count > 0)
                {
                    ddlDistrict.Items.Clear();
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        countries.Add(new ListItem(dt.Rows[i]["district"].ToString(), dt.Rows[i]["district"].ToString ()));
                    }
                    ddlDistrict.Items.AddRange(countries.ToArray());
                    ddlDistrict.SelectedIndex = 0;
                }

            }
            catch (Exception ex)
            {
                clsLogWriter.writeEx(ex, this);
            }
        }
        private void LoadULB()
        {
            try
            {
                // Reads the ULBs of the currently selected district; when ddlDistrict has no
                // selected item, SelectedItem is null, the call throws, and the catch logs it.
                System.Data.DataTable dt = objDataTransaction.SelectDataTable("select * from ulb_master where district='" + ddlDistrict.SelectedItem.Text.Trim() + "' order by ulb_name");
                List<ListItem> countries = new List<ListItem>();
                if (dt.Rows.Count > 0)
                {
                    ddlULB.Items.Clear();
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        // The value is ulb_code and the text ulb_name; btnSave writes the value
                        // into its SQL unquoted and the text into the ulb_name column.
                        countries.Add(new ListItem(dt.Rows[i]["ulb_name"].ToString(), dt.Rows[i]["ulb_code"].ToString()));
                    }
                    ddlULB.Items.AddRange(countries.ToArray());
                    ddlULB.SelectedIndex = 0;
                }
                // Rebuilds the dependent lists for the newly selected ULB; LoadFY also calls
                // LoadProjectCode, so the project list is built twice on this path.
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
                ddlFY.Items.Clear();
                // An Administrator's years come from the ULB chosen in ddlULB; any other role is
                // matched on Session["name"], which for those users is the ULB name, as
                // LockControls also assumes.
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
                    List<ListItem> countries = new List<ListItem>();
                    if (dt.Rows.Count > 0)
                    {
                        for (int i = 0; i < dt.Rows.Count; i++)
                        {
                            // Rows are distinct on the pair (fy, slno), so a year with several
                            // annexure_master rows appears once per slno; the value is slno and
                            // the text is the year.
                            countries.Add(new ListItem(dt.Rows[i]["fy"].ToString(), dt.Rows[i]["slno"].ToString()));
                        }
                        ddlFY.Items.AddRange(countries.ToArray());
                        ddlFY.SelectedIndex = 0;
                    }
                }
                // ddlFY is cleared above in every case, so when no year is found its SelectedItem
                // is null; LoadProjectCode's query then throws inside its own try, is logged, and
                // leaves the annexure list empty.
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
                ddlannexureid.Items.Clear();
                if (Session["role"].ToString() == "Administrator")
                {
                    // Filters on the ULB and on the year text chosen in ddlFY; the year's slno
                    // value plays no part here.
                    dt = objDataTransaction.SelectDataTable("select distinct annexured_id,slno from annexure_master where ulb_name='" + ddlULB.SelectedItem.ToString().Trim() + "' and fy='" + ddlFY.SelectedItem.Text.Trim() + "' order by annexured_id");
                }
                else
                {
                    dt = objDataTransaction.SelectDataTable("select distinct annexured_id,slno from annexure_master where ulb_name=@ulb_name and fy=@fy order by annexured_id", new MySqlParameter("@ulb_name", Session["name"].ToString().Trim()), new MySqlParameter("@fy", ddlFY.SelectedItem.Text.Trim()));
                }
                if (dt.Rows.Count > 0)
                {
                    List<ListItem> countries = new List<ListItem>();
                    if (dt.Rows.Count > 0)
                    {
                        for (int i = 0; i < dt.Rows.Count; i++)
                        {
                            // The text is annexured_id and the value is the annexure_master slno;
                            // btnSave stores the value in slno_anexmaster and the text in
                            // annexured_id.
                            countries.Add(new ListItem(dt.Rows[i]["annexured_id"].ToString(), dt.Rows[i]["slno"].ToString()));
                        }
                        ddlannexureid.Items.AddRange(countries.ToArray());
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
                // DU and ID are the only components shown with a year and annexure; btnSave
                // applies the same test to decide whether those fields are checked and stored or
                // written as NULL.
                if (ddlComponent.SelectedItem.Text.Trim() == "DU" || ddlComponent.SelectedItem.Text.Trim() == "ID")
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
                // Enabled first so an Administrator always gets a selectable ULB list.
                ddlULB.Enabled = true;
                if (Session["role"].ToString() == "Administrator")
                {
                }
                else
                {
                    // Looks up the signed-in ULB by name; when no row matches, the district and
                    // ULB lists stay as first loaded and stay enabled.
                    System.Data.DataTable dt = objDataTransaction.SelectDataTable("select * from ulb_master where ulb_name='" + Session["name"].ToString().Trim() + "'");
                    if (dt.Rows.Count > 0)
                    {
                        // The ULB is listed only under its own district.
                        ddlDistrict.SelectedValue = dt.Rows[0]["district"].ToString();
                        // LoadULB runs after the district is set so the ULB list, and the year and
                        // annexure lists behind it, are rebuilt for the user's district. If that
                        // district name is missing from ddlDistrict, setting SelectedValue throws
                        // and the catch logs it.
                        LoadULB();
                        // Matching is on the visible text, since ulb_name is what ddlULB displays;
                        // FindByText returns null when nothing matches, leaving LoadULB's first
                        // item selected.
                        ListItem selectedListItem = ddlULB.Items.FindByText(dt.Rows[0]["ulb_name"].ToString().Trim());
                        if (selectedListItem != null)
                        {
                            ddlULB.ClearSelection();
                            selectedListItem.Selected = true;
                        }
                        // Both lists are locked so a ULB user can only enter receipts for its own
                        // ULB and district.
                        ddlULB.Enabled = false;
                        ddlDistrict.Enabled = false;
                    }
                }
            }
            catch (Exception ex)
            {
                clsLogWriter.writeEx(ex, this);
            }
        }
        #endregion

        #region "Control Events"
        /// <summary>
        /// Changing the district rebuilds the ULB list and, through LoadULB, the year and annexure
        /// lists.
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
        /// Only toggles visibility; the year and annexure lists keep their contents.
        /// </summary>
        protected void ddlComponent_SelectedIndexChanged(object sender, EventArgs e)
        {
            LoadComponent();
        }
        private void SetZero()
        {
            TimeZoneInfo INDIAN_ZONE = TimeZoneInfo.FindSystemTimeZoneById("India Standard Time");
            // The date is derived from UTC in Indian Standard Time, so it does not depend on the
            // server's own time zone.
            string istTime = TimeZoneInfo.ConvertTimeFromUtc(DateTime.UtcNow, INDIAN_ZONE).ToString("dd/MM/yyyy");
            txtGOdate.Text = istTime;
            txtGOamt.Text = "0";
        }

        protected void linkLogout_Click(object sender, EventArgs e)
        {
            try
            {
                // Clears the forms-authentication ticket, then the three session keys, and
                // abandons the session before redirecting.
                System.Web.Security.FormsAuthentication.SignOut();//this line logouts user
                Session["user_id"] = null; //user id
                Session["name"] = null; //user name
                Session["role"] = null;//Role
                Session.Abandon(); //make this as session expire   
                Response.Redirect("~/Account/Login.aspx", true);
            }
            catch (Exception ex)
            {
                clsLogWriter.writeEx(ex, this);
            }
        }
        #endregion
        protected void linkPreviousPage_Click(object sender, EventArgs e)
        {
            try
            {
                System.Web.HttpContext context = System.Web.HttpContext.Current;
                // Passing false lets the rest of the page lifecycle run instead of ending the
                // response.
                Response.Redirect("~/default.aspx", false);
            }
            catch (Exception ex)
            {
                clsLogWriter.writeEx(ex, this);
            }
        }
        /// <summary>
        /// Rearranges a dd/MM/yyyy string by fixed positions into yyyy/MM/dd: characters 6 to 9
        /// give the year, 3 to 4 the month and 0 to 1 the day. Input shorter than ten characters
        /// makes Substring throw; that is logged and the input returned unchanged.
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
        /// Splits on '/', pads the first two fields to two digits, keeps the first four characters
        /// of the third (dropping any time after the year) and swaps the first two: "3/7/yyyy
        /// hh:mm:ss" becomes "07/03/yyyy". Fewer than three fields, or a third field under four
        /// characters, throws and returns the text unchanged.
        /// </summary>
        protected string LocalDateTime(object strDateTime)
        {
            string strTime;
            strTime = strDateTime.ToString();
            try
            {
                string[] strTimeArray = strTime.Split(new Char[] { '/' });
                if (strTimeArray[0].Length == 1)
                { strTimeArray[0] = "0" + strTimeArray[0]; }
                if (strTimeArray[1].Length == 1)
                { strTimeArray[1] = "0" + strTimeArray[1]; }
                strTimeArray[2] = strTimeArray[2].Substring(0, 4);
                strTime = strTimeArray[1] + "/" + strTimeArray[0] + "/" + strTimeArray[2];
                return strTime;
            }
            catch (Exception)
            {
                return strTime;
            }
        }

        /// <summary>
        /// Same parsing as LocalDateTime, but the output is year first, then the first and second
        /// fields, joined by dashes: "3/7/yyyy" becomes "yyyy-03-07".
        /// </summary>
        protected string DatabaseDateTime(object strDateTime)
        {
            String strTime;
            strTime = strDateTime.ToString();
            try
            {
                string[] strTimeArray = strTime.Split(new Char[] { '/' });
                if (strTimeArray[0].Length == 1)
                { strTimeArray[0] = "0" + strTimeArray[0]; }
                if (strTimeArray[1].Length == 1)
                { strTimeArray[1] = "0" + strTimeArray[1]; }
                strTimeArray[2] = strTimeArray[2].Substring(0, 4);
                strTime = strTimeArray[2] + "-" + strTimeArray[0] + "-" + strTimeArray[1];
                return strTime;
            }
            catch (Exception)
            {
                return strTime;
            }
        }

        protected void btnSave_Click(object sender, EventArgs e)
        {
            try
            {
                // Each character is removed from the textbox itself, so the cleaned GO number is
                // what the duplicate check, the insert and the redisplayed page all use; spaces
                // are removed too, so "GO 12" is stored as "GO12".
                txtGONo.Text = txtGONo.Text.Replace(@"\", "");
                txtGONo.Text = txtGONo.Text.Replace("?", "");
                txtGONo.Text = txtGONo.Text.Replace("*", "");
                txtGONo.Text = txtGONo.Text.Replace("'", "");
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
                DataTable dt = null;
                // For DU and ID a duplicate must also match the annexure id; for other components
                // the same ULB, component, GO number and GO date are enough.
                if (ddlComponent.SelectedItem.Text.Trim() == "DU" || ddlComponent.SelectedItem.Text.Trim() == "ID")
                {
                    // go_date is compared with the textbox date after clsContant.convDate_yyymmdd,
                    // the same conversion the insert applies, so a stored row and a new entry are
                    // compared in one form.
                    string strsql = "select * from receipt_details where ulb_code=" + ddlULB.SelectedValue.ToString().Trim() + " " +
                        "and component_nm='" + ddlComponent.SelectedItem.Text.Trim() + "' and annexured_id='" + ddlannexureid.SelectedItem.Text.Trim() + "' and (go_no='" + txtGONo.Text.Trim() + "' and go_date='" + MySqlHelper.EscapeString(clsContant.convDate_yyymmdd(txtGOdate.Text)) + "')";
                    dt = objDataTransaction.SelectDataTable(strsql);
                }
                else
                {
                    string strsql = "select * from receipt_details where ulb_code=" + ddlULB.SelectedValue.ToString().Trim() + " " +
                        "and component_nm='" + ddlComponent.SelectedItem.Text.Trim() + "' and (go_no='" + txtGONo.Text.Trim() + "' and go_date='" + MySqlHelper.EscapeString(clsContant.convDate_yyymmdd(txtGOdate.Text)) + "')";
                    dt = objDataTransaction.SelectDataTable(strsql);
                }
                // The duplicate test runs before the mandatory-field test, so a matching record is
                // reported even when other fields are incomplete.
                if (dt.Rows.Count > 0)
                {
                    ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "alertMessage", "alert('Record already exist')", true);
                    return;
                }
                // "dd/MM/yyyy" is compared as literal text, so that untouched text counts as
                // empty; an amount of exactly "0" is refused, while "0.00" passes this test.
                if (txtGOdate.Text.Trim() == "" || txtGOdate.Text.Trim() == "dd/MM/yyyy" || txtGOamt.Text.Trim() == "" || txtGOamt.Text.Trim() == "0" || txtGONo.Text.Trim() == "")
                {
                    ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "alertMessage", "alert('GO No/GO Date/GO Amount - are mandetory')", true);
                    return;
                }
                decimal decGOAmt;
                // Only a leading sign and a decimal point are allowed, in the invariant culture:
                // "1500.50" and "-20" parse, "1,500" and "1e3" do not. decGOAmt serves only this
                // test; the insert uses the textbox text.
                if (!decimal.TryParse(txtGOamt.Text.Trim(), NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out decGOAmt))
                {
                    ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "alertMessage", "alert('GO Amount must be numeric')", true);
                    return;
                }
                DataTable dt1 = new DataTable();
                string slno = "";
                // The next serial is one more than the largest slno read as an unsigned number, so
                // the stored leading zeros do not disturb the ordering.
                dt1 = objDataTransaction.SelectDataTable("SELECT MAX(CAST(slno AS UNSIGNED)) AS totrec FROM receipt_details");
                if (dt1 != null)
                {
                    // On an empty table MAX yields NULL, whose string form is empty; it is
                    // replaced by 0, so the first serial becomes 1.
                    if (dt1.Rows[0]["totrec"].ToString() == "")
                    {
                        dt1.Rows[0]["totrec"] = 0;
                    }
                    slno = (int.Parse(dt1.Rows[0]["totrec"].ToString()) + 1).ToString();
                    // Left-pads with zeros to ten characters: a maximum of 42 gives "43" and then
                    // "0000000043".
                    slno = "0000000000".Substring(0, "0000000000".Length - slno.Length) + slno;
                }
                TimeZoneInfo INDIAN_ZONE = TimeZoneInfo.FindSystemTimeZoneById("India Standard Time");
                // ins_dt is stamped with the current Indian Standard Time in MySQL's yyyy-MM-dd
                // HH:mm:ss form.
                string istTime = TimeZoneInfo.ConvertTimeFromUtc(DateTime.UtcNow, INDIAN_ZONE).ToString("yyyy-MM-dd HH:mm:ss");
                string strsqlinsert = "";
                if (ddlComponent.SelectedItem.ToString().Trim() == "DU" || ddlComponent.SelectedItem.ToString().Trim() == "ID")
                {
                    // Both branches fill the same thirteen columns in the same order; only fy,
                    // slno_anexmaster and annexured_id differ.
                    strsqlinsert = "Insert into receipt_details(slno,district,ulb_code,ulb_name,component_nm,fy,slno_anexmaster,annexured_id,go_type,go_no,go_date,go_amt,ins_dt) values(";
                    strsqlinsert = strsqlinsert + "'" + slno.Trim() + "',";
                    strsqlinsert = strsqlinsert + "'" + ddlDistrict.SelectedItem.ToString().Trim().Replace("'", "") + "',";
                    // ulb_code is written without quotes, taken from the value of the selected ULB
                    // item.
                    strsqlinsert = strsqlinsert + ddlULB.SelectedValue.ToString().Trim() + ",";
                    strsqlinsert = strsqlinsert + "'" + ddlULB.SelectedItem.ToString().Trim().Replace("'", "") + "',";
                    strsqlinsert = strsqlinsert + "'" + ddlComponent.SelectedItem.ToString().Trim() + "',";
                    strsqlinsert = strsqlinsert + "'" + ddlFY.SelectedItem.ToString().Trim().Replace("'", "") + "',";
                    // slno_anexmaster receives the annexure item's value, which LoadProjectCode
                    // set from annexure_master's slno.
                    strsqlinsert = strsqlinsert + "'" + ddlannexureid.SelectedValue.ToString().Trim() + "',";
                    strsqlinsert = strsqlinsert + "'" + ddlannexureid.SelectedItem.ToString().Trim().Replace("'", "") + "',";
                    strsqlinsert = strsqlinsert + "'" + ddlGOType.SelectedItem.ToString().Trim().Replace("'", "") + "',";
                    strsqlinsert += (txtGONo.Text.Equals("")) ? "NULL," : "'" + txtGONo.Text.Replace("'", "").Trim() + "',";
                    strsqlinsert += ((txtGOdate.Text.Equals("")) || (txtGOdate.Text == "dd/mm/yyyy")) ? "NULL," : "'" + MySqlHelper.EscapeString(clsContant.convDate_yyymmdd(txtGOdate.Text)) + "',";
                    // The amount text, already accepted by decimal.TryParse, is written unquoted
                    // as a numeric literal.
                    strsqlinsert += (txtGOamt.Text.Equals("")) ? "NULL," : txtGOamt.Text.Replace("'", "").Trim() + ",";
                    strsqlinsert = strsqlinsert + "'" + istTime.ToString() + "')";
                }
                else
                {
                    strsqlinsert = "Insert into receipt_details(slno,district,ulb_code,ulb_name,component_nm,fy,slno_anexmaster,annexured_id,go_type,go_no,go_date,go_amt,ins_dt) values(";
                    strsqlinsert = strsqlinsert + "'" + slno.Trim() + "',";
                    strsqlinsert = strsqlinsert + "'" + ddlDistrict.SelectedItem.ToString().Trim().Replace("'", "") + "',";
                    strsqlinsert = strsqlinsert + ddlULB.SelectedValue.ToString().Trim() + ",";
                    strsqlinsert = strsqlinsert + "'" + ddlULB.SelectedItem.ToString().Trim().Replace("'", "") + "',";
                    strsqlinsert = strsqlinsert + "'" + ddlComponent.SelectedItem.ToString().Trim() + "',";
                    // Components other than DU and ID carry no year or annexure, so fy,
                    // slno_anexmaster and annexured_id are written as NULL.
                    strsqlinsert += "NULL,";
                    strsqlinsert += "NULL,";
                    strsqlinsert += "NULL,";
                    strsqlinsert = strsqlinsert + "'" + ddlGOType.SelectedItem.ToString().Trim().Replace("'", "") + "',";
                    strsqlinsert += (txtGONo.Text.Equals("")) ? "NULL," : "'" + txtGONo.Text.Replace("'", "").Trim() + "',";
                    strsqlinsert += ((txtGOdate.Text.Equals("")) || (txtGOdate.Text == "dd/mm/yyyy")) ? "NULL," : "'" + MySqlHelper.EscapeString(clsContant.convDate_yyymmdd(txtGOdate.Text)) + "',";
                    strsqlinsert += (txtGOamt.Text.Equals("")) ? "NULL," : txtGOamt.Text.Replace("'", "").Trim() + ",";
                    strsqlinsert = strsqlinsert + "'" + istTime.ToString() + "')";
                }
                // A positive return is reported as saved; zero or less is reported as not saved.
                int i = objDataTransaction.executeNonSelectSQL(strsqlinsert);

                if (i > 0)
                {
                    ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "alertMessage", "alert('Record saved Successfully')", true);
                }
                else
                {
                    ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "alertMessage", "alert('Record not saved')", true);
                }
            }
            catch (Exception ex)
            {
                // Any exception after the early checks, including one while building or running
                // the insert, shows "Record not saved" and is logged.
                ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "alertMessage", "alert('Record not saved')", true);
                clsLogWriter.writeEx(ex, this);
            }
            // Reached after the insert attempt or an exception, but not after the three early
            // returns, which keep the entered amount; the reset to "0" means an immediate second
            // save is refused by the mandatory check.
            txtGOamt.Text = "0";
        }
    }
    
}
