/*
 * Shows fund-release orders for urban local bodies as an HTML table, with per-row links that send
 * the uploaded order file to the browser, and exports the same rows to an Excel workbook. Each
 * request checks the session and opens the database connections in Page_Load. The first load fills
 * and locks the ULB dropdown by role. Every postback rebuilds the table through LoadReport, which
 * also stores the result in ViewState so the Download and View handlers can find a row's file name
 * by its index. The export runs its own query without the file-name column and streams an EPPlus
 * package as the response.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using System.Data;
using System.Web.Security;
using System.Net;
using System.Web.UI.HtmlControls;
using OfficeOpenXml;
using OfficeOpenXml.Style;
using System.Drawing;
using OfficeOpenXml.Drawing;
using MySql.Data.MySqlClient;
namespace evberex
{
    public partial class reportreleasedgodetails : System.Web.UI.Page
    {
         public string strGpId, strFileNm, strChildId, strChldCatg, strCategory, strChildNew;
         public string strCurVaccin = "", strCurCode = "";
        /// <summary>
        /// Set per click by btn_Click and Button1_Click: strImgNm gets the physical path under
        /// ~/uploadfile and strImgNm2 the bare stored file name. A new page object serves each
        /// request, so these keep no value between postbacks.
        /// </summary>
        public string strImgNm = "", strImgNm2 = "", strImgNm3 = "", strImgNm4 = "";
        int intFlag = 0;

        /// <summary>
        /// Each query in this page goes through this object, so createDbConnections must run in
        /// Page_Load before LoadULB, LockControls or LoadReport use it.
        /// </summary>
        DbTransactionUsingPooling objDataTransaction = new DbTransactionUsingPooling();
     
        
       
        protected void Page_Load(object sender, EventArgs e)
        {
       
            // A request without a logged-in name is sent to the login page; endResponse true stops
            // the request here, so the later Session["name"] reads never see null.
            if (Session["name"] == null)
            {
                Response.Redirect("~/Account/Login.aspx", true);
            }
            // Opened on every request, postbacks included, because the report is re-queried on
            // each postback.
            objDataTransaction.createDbConnections();
          
            lblUser.Text = Session["name"].ToString();
         
            // Only the first load fills the dropdown; afterwards ViewState restores its items and
            // selection. Only postbacks build the report, so the table is empty until the user
            // posts back, for example through the Show button.
            if (!IsPostBack)
            {
               
                HttpContext context = HttpContext.Current;
      
                clsContant.intTempSlNo = 1;
             
                // LoadULB has to run before LockControls, since LockControls selects an item by
                // its text among the loaded items.
                LoadULB();
                LockControls();
                
                 
                // A role other than Administrator or ULB matches neither branch, so those links
                // keep the visibility set in the markup.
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
           else
                 LoadReport();
            

        }
       

        /// <summary>
        /// Fills the dropdown with one item per ulb_master row, text ulb_name and value ulb_code,
        /// sorted by name, and selects the first. With zero rows the existing items are left
        /// untouched; a failure is only logged.
        /// </summary>
        private void LoadULB()
        {
            // get ulb details from table:ulb_master
            try
            {
                DataTable LdtULB = objDataTransaction.SelectDataTable("select * from ulb_master order by ulb_name");
                List<ListItem> items = new List<ListItem>();

                if (LdtULB.Rows.Count > 0)
                {
                    ddlULB.Items.Clear();

                    for (int j = 0; j < LdtULB.Rows.Count; j++)
                    {
                        items.Add(new ListItem(LdtULB.Rows[j]["ulb_name"].ToString(), LdtULB.Rows[j]["ulb_code"].ToString()));
                    }
                    ddlULB.Items.AddRange(items.ToArray());
                    ddlULB.SelectedIndex = 0;
                }
            }
            catch (Exception exp)
            {
                clsLogWriter.writeEx(exp, this);
            }
        }

        /// <summary>
        /// Administrators get the all-ULB checkbox and a free dropdown. Other users are matched by
        /// their session name against ulb_master.ulb_name; on a match the item with that text is
        /// selected and the dropdown is disabled, so reports stay on that ULB. With no match the
        /// dropdown stays enabled.
        /// </summary>
        private void LockControls()
        {
            //To lock ULB of UserMaster
            try
            {
                ddlULB.Enabled = true;
                lblAllULB.Visible = false;
                chkAllULB.Visible = false;

                if (Session["role"].ToString() == "Administrator")
                {
                    lblAllULB.Visible = true;
                    chkAllULB.Visible = true;
                    // Returning here leaves the dropdown enabled and skips the lookup that pins a
                    // ULB.
                    return;
                }

                DataTable LdtUser = objDataTransaction.SelectDataTable("select * from ulb_master where ulb_name='" + MySqlHelper.EscapeString(Session["name"].ToString().Trim()) + "'");

                if (LdtUser.Rows.Count > 0)
                {
                    // FindByText is an exact match on the trimmed name; if no item matches, the
                    // selection is left unchanged but the dropdown is still disabled.
                    ListItem itemULB = ddlULB.Items.FindByText(LdtUser.Rows[0]["ulb_name"].ToString().Trim());
                    if (itemULB != null)
                    {
                        ddlULB.ClearSelection();
                        itemULB.Selected = true;
                    }
                    ddlULB.Enabled = false;
                }
            }
            catch (Exception exp)
            {
                clsLogWriter.writeEx(exp, this);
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
                HttpContext context = HttpContext.Current;
                Response.Redirect("~/default.aspx", false);
            }
            catch (Exception ex)
            {
                clsLogWriter.writeEx(ex, this);
            }
        }

        /// <summary>
        /// Builds the same selection as LoadReport but leaves out go_uploadedfile_nm, so the nine
        /// selected columns line up with the nine sheet columns in ExportToExcel. An empty result
        /// returns without writing anything, so the page simply renders again.
        /// </summary>
        protected void btnExprotExcel_Click(object sender, EventArgs e)
        {
            DataTable LdtEmp = null;
            DataView LdvData = null;
            int intTableFlag = 0;
            string strSQLComm = "";
            string strFilterComm = "";
            string strSQLName = " where cvc_name in(";
            string strSQLCode = "";
            
                // The checkbox is made visible only for Administrators in LockControls; the
                // non-admin inner branch runs the same single-ULB query as the outer else.
                if (chkAllULB.Visible && chkAllULB.Checked)
                {
                    if (Session["role"].ToString() == "Administrator")
                    {
                        strSQLComm = "select district,ulb_name,component_nm,fy,annexured_id,go_type,go_no,go_date,go_amt from release_details order by district,ulb_name,slno";
                    }
                    else
                    {
                        strSQLComm = "select district,ulb_name,component_nm,fy,annexured_id,go_type,go_no,go_date,go_amt from release_details where ulb_name='" + MySqlHelper.EscapeString(ddlULB.SelectedItem.Text.Trim()) + "' order by ulb_name,slno";
                         
                    }
                }
                else
                {
                    // Filters by the selected item's text, the ULB name, not by its value, the ULB
                    // code.
                    strSQLComm = "select district,ulb_name,component_nm,fy,annexured_id,go_type,go_no,go_date,go_amt from release_details where ulb_name='" + MySqlHelper.EscapeString(ddlULB.SelectedItem.Text.Trim()) + "' order by ulb_name,slno";
                  
                }

                LdtEmp = objDataTransaction.SelectDataTable(strSQLComm);
                if (LdtEmp.Rows.Count > 0)
                {
                    ExportToExcel(LdtEmp, intTableFlag);
                }
                else
                {
                    return;
                }
            
        }
        
        /// <summary>
        /// Rebuilds a string laid out as two digits, separator, two digits, separator, four digits
        /// by taking chars 6-9, 3-4 and 0-1: "ab/cd/efgh" becomes "efgh/cd/ab". An input shorter
        /// than ten characters makes Substring throw; the error is logged and the input is returned
        /// unchanged.
        /// </summary>
        public string ConvertDateValue_MM_DD_YYYY(string strValue)
        {
            try
            {
                strValue = strValue.Substring(6, 4) + "/" + strValue.Substring(3, 2) + "/" + strValue.Substring(0, 2);
                return strValue;
            }
            catch (Exception exp)
            {
                clsLogWriter.writeEx(exp, this);
                return strValue;
            }

        }

       
        /// <summary>
        /// Splits on '/', pads the first two parts to two digits, cuts the third to its first four
        /// characters to drop any time part, and swaps the first two: "1/2/YYYY 00:00:00" becomes
        /// "02/01/YYYY". Input with fewer than three parts or a short third part returns the plain
        /// ToString text; a null argument throws before the try.
        /// </summary>
        protected string LocalDateTime(Object strDateTime)
        {
            string strValue;
            strValue = strDateTime.ToString();
            try
            {
                string[] words = strValue.Split('/');
                if (words[0].Length == 1)
                {
                    words[0] = "0" + words[0];
                }
                if (words[1].Length == 1)
                {
                    words[1] = "0" + words[1];
                }
                words[2] = words[2].Substring(0, 4);
                strValue = words[1] + "/" + words[0] + "/" + words[2];
                return strValue;
            }
            catch (Exception ex)
            {
                return strValue;
            }
        }

        /// <summary>
        /// Uses the same padding and trimming as LocalDateTime but joins year-first with dashes and
        /// keeps the first two parts in order: "1/2/YYYY 00:00:00" becomes "YYYY-01-02". Failures
        /// return the input text unchanged.
        /// </summary>
        protected string DatabaseDateTime(Object strDateTime)
        {
            string strValue;
            strValue = strDateTime.ToString();
            try
            {
                string[] words = strValue.Split('/');
                if (words[0].Length == 1)
                {
                    words[0] = "0" + words[0];
                }
                if (words[1].Length == 1)
                {
                    words[1] = "0" + words[1];
                }
                words[2] = words[2].Substring(0, 4);
                strValue = words[2] + "-" + words[0] + "-" + words[1];
                return strValue;
            }
            catch (Exception ex)
            {
                return strValue;
            }
        }

        /// <summary>
        /// Left empty because the postback this button causes already runs LoadReport from
        /// Page_Load.
        /// </summary>
        protected void btnShow_Click(object sender, EventArgs e)
        {
           
        }
        /// <summary>
        /// Queries release_details for all ULBs (Administrator with the checkbox) or for the
        /// selected ULB, then adds one HtmlTableRow per record to tableReport. Column index 9, the
        /// uploaded file name, becomes the Download/View links; indexes 0-8 become text cells.
        /// </summary>
        protected void LoadReport()
        {
            try
            {
              
                string strSQLComm = "";
              
               
                if (chkAllULB.Visible && chkAllULB.Checked)
                {
                     if (Session["role"].ToString() == "Administrator")
                     {
                         strSQLComm = "select district,ulb_name,component_nm,fy,annexured_id,go_type,go_no,go_date,go_amt,go_uploadedfile_nm from release_details order by district,ulb_name,slno";
                     }
                     else
                     {
                         strSQLComm = "select district,ulb_name,component_nm,fy,annexured_id,go_type,go_no,go_date,go_amt,go_uploadedfile_nm from release_details where ulb_name='" + MySqlHelper.EscapeString(ddlULB.SelectedItem.Text.Trim()) + "' order by ulb_name,slno";
                         
                     }
                }
                else
                {
                    strSQLComm = "select district,ulb_name,component_nm,fy,annexured_id,go_type,go_no,go_date,go_amt,go_uploadedfile_nm from release_details where ulb_name='" + MySqlHelper.EscapeString(ddlULB.SelectedItem.Text.Trim()) + "' order by ulb_name,slno";
                  
                }
               

                
                DataTable LdtData = objDataTransaction.SelectDataTable(strSQLComm);
                // Stored before the empty check so btn_Click and Button1_Click, on a later
                // postback, read the same row order that produced the button IDs; row i of this
                // table matches the buttons with suffix i.
                this.ViewState["datareport"] = LdtData;
                // With no rows a client alert is registered and no rows are added to the table.
                if (LdtData.Rows.Count <= 0)
                {
                    System.Web.UI.ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "alertMessage", @"alert('No Record exist')", true);
                    return;
                }
                
                                                              
                int tableFlag = 0;
                for (int i = 0; i < LdtData.Rows.Count; i++)
                {
                    HtmlTableRow tableRow = new HtmlTableRow();
                    if (tableFlag == 1)
                        tableRow.Attributes.Add("class", "active-row");
                    for (int j = 0; j < LdtData.Columns.Count; j++)
                    {
                        // Only the first nine columns are shown as text; this relies on the SELECT
                        // listing go_uploadedfile_nm tenth.
                        if (j < 9)
                        {
                            HtmlTableCell tableCellRe = new HtmlTableCell();
                            // The GO number is written even when it is DBNull, whose ToString
                            // gives an empty string; other null fields just leave the cell empty.
                            if (j == 6)
                            {
                                string strGonum = "";
                                strGonum = LdtData.Rows[i][j].ToString();

                                tableCellRe.InnerText = strGonum;
                                
                            }
                            else
                            {
                                if (LdtData.Rows[i][j] != DBNull.Value)
                                {
                                    tableCellRe.InnerText = LdtData.Rows[i][j].ToString();
                                }
                            }
                            tableRow.Cells.Add(tableCellRe);
                        }
                        else
                        {
                            // When the file name is null no cell is added, so that row has nine
                            // cells instead of ten.
                            if (j == 9)
                            {
                                HtmlTableCell tableCellRe = new HtmlTableCell();
                                if (LdtData.Rows[i][j] != DBNull.Value)
                                {
                                    System.Web.UI.WebControls.Image imgIcon = new System.Web.UI.WebControls.Image();
                                    LinkButton linkButton = new LinkButton();
                                    LinkButton linkButton2 = new LinkButton();
                                    // Download is routed to btn_Click and View to Button1_Click;
                                    // both get the row index back by stripping the ID prefix.
                                    linkButton.Click += new EventHandler(this.btn_Click);
                                    linkButton2.Click += new EventHandler(this.Button1_Click);
                                    // The prefixes "btnpre" (6 chars) and "btnpreq" (7 chars) are
                                    // what the handlers cut off, so changing either here breaks
                                    // the index parsing there.
                                    linkButton.ID = "btnpre" + i.ToString();
                                    linkButton.Text = "Download";
                                    linkButton.ForeColor = System.Drawing.Color.DarkBlue;
                                    linkButton2.ID = "btnpreq" + i.ToString();
                                    linkButton2.Text = "View";
                                    linkButton2.ForeColor = System.Drawing.Color.Yellow;
                                    tableCellRe.Controls.Add(imgIcon);
                                    tableCellRe.Controls.Add(linkButton);
                                    tableCellRe.Controls.Add(linkButton2);
                                    tableRow.Cells.Add(tableCellRe);
                                }
                            }
                            
                        }

                    }
                    
                    // change line
                    tableReport.Rows.Add(tableRow);
                    // Toggles after each row, so rows with odd index (1, 3, 5...) get the
                    // active-row class and rows 0, 2, 4 stay plain.
                    if (tableFlag == 0)
                      tableFlag = 1;
                    else
                        tableFlag = 0;
                }

                
            }
            catch (Exception ex)
            {
                clsLogWriter.writeEx(ex, this);
            }
        }
        /// <summary>
        /// Sends the stored file of the clicked row as a download. If the file is missing under
        /// ~/uploadfile nothing is sent and the page renders as usual.
        /// </summary>
        protected void btn_Click(object sender, EventArgs e)
        {
            try
            {

                LinkButton button = (LinkButton)sender;
                string id = button.ID;
                System.IO.FileInfo file;
                DataTable LdtData = (DataTable)ViewState["datareport"];
                // Takes everything after the six-char prefix: "btnpre12" gives Substring(6, 2) =
                // "12", so k = 12, the row index in the ViewState table.
                int k = int.Parse(id.Substring(6, id.Trim().Length - 6));
                strImgNm = Server.MapPath("~/uploadfile") + "\\" + LdtData.Rows[k][9].ToString();
                strImgNm2 = LdtData.Rows[k][9].ToString();
                // The ID is always "btnpre..." here because only Download buttons are wired to
                // this handler.
                if (id.Substring(0, 6) == "btnpre")
                {
                    file = new System.IO.FileInfo(strImgNm);
                    if (file.Exists)//set appropriate headers
                    {

                        Response.Clear();
                        Response.ContentType = "application/octet-stream";
                        // No "attachment" token is given, only a filename; the octet-stream type
                        // is what makes browsers save rather than show it.
                        Response.AddHeader("Content-Disposition", "filename=" + file.Name);
                        Response.TransmitFile(Server.MapPath("~/uploadfile/") + strImgNm2);
                        Response.Flush();
                        // SuppressContent after Flush keeps the page's own HTML from being
                        // appended to the file bytes; Response.End then stops the rest of the page
                        // lifecycle.
                        Response.SuppressContent = true;
                        Response.End();
                    }
                }




            }
            catch (Exception ex)
            {
                clsLogWriter.writeEx(ex, this);
            }


        }
        /// <summary>
        /// Returns the clicked row's file as application/pdf without a Content-Disposition header,
        /// so the browser may show it inline.
        /// </summary>
        protected void Button1_Click(object sender, EventArgs e)
        {
            try
            {

                LinkButton button = (LinkButton)sender;
                string id = button.ID;
                DataTable LdtData = (DataTable)ViewState["datareport"];
                // The View prefix "btnpreq" is seven chars: "btnpreq3" gives Substring(7, 1) =
                // "3", so k = 3.
                int k = int.Parse(id.Substring(7, id.Trim().Length - 7));
                strImgNm = Server.MapPath("~/uploadfile") + "\\" + LdtData.Rows[k][9].ToString();
                strImgNm2 = LdtData.Rows[k][9].ToString();

                string fileName = strImgNm;
                System.Net.WebClient client = new System.Net.WebClient();
                // WebClient reads the local physical path through a file URI; a missing file
                // throws, which the catch below logs, and nothing is sent.
                Byte[] buffer = client.DownloadData(fileName);
                client.Dispose();

                if (buffer != null)
                {
                    Response.Clear();
                    Response.ContentType = "application/pdf";
                    // Content-length is set from the buffer so the client knows the full size
                    // before the bytes arrive.
                    Response.AddHeader("content-length", buffer.Length.ToString());
                    Response.BinaryWrite(buffer);
                    // As for the download above: only the file's bytes reach the client.
                    Response.Flush();
                    Response.SuppressContent = true;
                    Response.End();
                }

            }
            catch (Exception ex)
            {
                clsLogWriter.writeEx(ex, this);
            }


        }


        /// <summary>
        /// Lays out the sheet as a merged title in row 1, a blank row 2, headers in row 3 and one
        /// row per record from row 4, then writes the package as an .xlsx attachment. It expects at
        /// most nine columns in dtExelData, the widths and styled ranges stop at column 9.
        /// </summary>
        public void ExportToExcel(DataTable dtExelData, int intTableFlag)
        {
            string strSQLComm = "";
            string strColumnSum = "";
            int intNoOfColumns = 0;
            int K = 9;
            int K1 = 10;
            
            try
            {
            using (ExcelPackage excel = new ExcelPackage())
            {
                var workSheet = excel.Workbook.Worksheets.Add("Drain Details-Report");
                TimeZoneInfo INDIAN_ZONE = TimeZoneInfo.FindSystemTimeZoneById("India Standard Time");
                // Formatted as "dd/MM/yyyy HH:mm:ss"; the first 10 chars are the date and
                // Substring(10, 9) is the time with its leading space.
                string strDate = TimeZoneInfo.ConvertTimeFromUtc(DateTime.UtcNow, INDIAN_ZONE).ToString("dd/MM/yyyy HH:mm:ss");
                string strTime = strDate.Trim().Substring(10, 9);
                strDate = strDate.Trim().Substring(0, 10);
                
                int row = 1;
                int col = 1;
                
                
                workSheet.Column(1).Width = 16.29;
                workSheet.Column(2).Width = 20;
                workSheet.Column(3).Width = 20;
                workSheet.Column(4).Width = 20;
                workSheet.Column(5).Width = 11;
                workSheet.Column(6).Width = 11;
                workSheet.Column(7).Width = 13.14;
                workSheet.Column(8).Width = 15;
                workSheet.Column(9).Width = 15;
              
                workSheet.Cells[row, col].Value = "Fund Release from SUDA - ULB wise Details";
               

                // Merging A1:I1 centres the title across all nine data columns.
                using (var cells = workSheet.Cells[row, col,row, 9])
                {
                    cells.Style.Font.Bold = true;
                    cells.Merge = true;
                    cells.Style.HorizontalAlignment = ExcelHorizontalAlignment.Center;
                    cells.Style.Fill.PatternType = ExcelFillStyle.Solid;
                    cells.Style.Fill.BackgroundColor.SetColor(System.Drawing.Color.FromArgb(184, 204, 228));
                cells.Style.Border.Bottom.Style = ExcelBorderStyle.Thin;
                cells.Style.Border.Top.Style = ExcelBorderStyle.Thin;
                cells.Style.Border.Left.Style = ExcelBorderStyle.Thin;
                cells.Style.Border.Right.Style = ExcelBorderStyle.Thin;
                // Apply borders to the range
                cells.Style.Border.Top.Color.SetColor(System.Drawing.Color.Black);
                cells.Style.Border.Bottom.Color.SetColor(System.Drawing.Color.Black);
                cells.Style.Border.Left.Color.SetColor(System.Drawing.Color.Black);
                cells.Style.Border.Right.Color.SetColor(System.Drawing.Color.Black);
                 
                }


                // Add an empty row for the space
                row = row + 1;
               
                // set value of title row
                workSheet.Cells[3, 1].Value = "District";
                // Header texts follow the SELECT order in btnExprotExcel_Click; a change to one
                // needs the same change in the other.
                workSheet.Cells[3, 2].Value = "ULB";
                workSheet.Cells[3, 3].Value = "Component";
                workSheet.Cells[3, 4].Value = "Financial Year";
                workSheet.Cells[3, 5].Value = "Annexure ID";
                workSheet.Cells[3, 6].Value = "GO Type";
                workSheet.Cells[3, 7].Value = "GO No.";
                workSheet.Cells[3, 8].Value = "GO Date";
                workSheet.Cells[3, 9].Value = "GO Amount";
               
                using (var cells = workSheet.Cells[3, col, 3, 9])
                {
                    cells.Style.Font.Bold = true;
                    cells.Style.WrapText = true;
                    cells.Style.HorizontalAlignment = ExcelHorizontalAlignment.Center;
                    cells.Style.VerticalAlignment = ExcelVerticalAlignment.Center;
                    cells.Style.Fill.PatternType = ExcelFillStyle.Solid;
                    cells.Style.Fill.BackgroundColor.SetColor(System.Drawing.Color.FromArgb(147, 219, 157));
                    cells.Style.Border.Bottom.Style = ExcelBorderStyle.Thin;
                    cells.Style.Border.Top.Style = ExcelBorderStyle.Thin;
                    cells.Style.Border.Left.Style = ExcelBorderStyle.Thin;
                    cells.Style.Border.Right.Style = ExcelBorderStyle.Thin;
                    // Apply borders to the range
                    cells.Style.Border.Top.Color.SetColor(System.Drawing.Color.Black);
                    cells.Style.Border.Bottom.Color.SetColor(System.Drawing.Color.Black);
                    cells.Style.Border.Left.Color.SetColor(System.Drawing.Color.Black);
                    cells.Style.Border.Right.Color.SetColor(System.Drawing.Color.Black);
                }
                // row went 1 to 2 for the blank line, now to 4, the first data row after the
                // header in row 3.
                row += 2; 
                int ImgCol , ImgColSpa, ImgColUlbt; 

                ImgCol = row;
                int H1 = 0; int Hsp = 0; int HUlbS = 0; int HUlbTS = 0;
                for (int j = 0; j < dtExelData.Rows.Count; j++)
                {
                    col = 1;

                    for (int d = 0; d < dtExelData.Columns.Count; d++)
                    {
                        //Add values
                        if (dtExelData.Rows[j][d] != DBNull.Value)
                        {
                           
                                // The type decides how the value is stored: strings as text, dates
                                // through clsContant.convertDate, Int32/Int64 as long and
                                // Double/Decimal as double so Excel treats amounts as numbers,
                                // anything else as text.
                                if (dtExelData.Columns[d].DataType.Name.ToString() == "String")
                                {
                                    if (d == 6)
                                    {
                                        string strGonum = "";
                                        strGonum = dtExelData.Rows[j][d].ToString();

                                        workSheet.Cells[row, col].Value = strGonum;
                                    }
                                    else
                                    {
                                        workSheet.Cells[row, col].Value = dtExelData.Rows[j][d].ToString();
                                    }
                                }
                                else if (dtExelData.Columns[d].DataType.Name.ToString() == "Date" || dtExelData.Columns[d].DataType.Name.ToString() == "DateTime")
                                {
                                    workSheet.Cells[row, col].Value = clsContant.convertDate(dtExelData.Rows[j][d].ToString());
                                }
                                else if (dtExelData.Columns[d].DataType.Name.ToString() == "Int32" || dtExelData.Columns[d].DataType.Name.ToString() == "Int64")
                                {
                                    // Parsing the ToString text assumes it is plain digits; a
                                    // parse error ends the export through the catch below, which
                                    // only logs it.
                                    workSheet.Cells[row, col].Value = long.Parse(dtExelData.Rows[j][d].ToString());
                                }
                                else if (dtExelData.Columns[d].DataType.Name.ToString() == "Double" || dtExelData.Columns[d].DataType.Name.ToString() == "Decimal")
                                {
                                    workSheet.Cells[row, col].Value = double.Parse(dtExelData.Rows[j][d].ToString());
                                }
                                else
                                {
                                    workSheet.Cells[row, col].Value = dtExelData.Rows[j][d].ToString();
                                }
                            
                        }



                        // col advances even for DBNull values, so a missing field leaves a blank
                        // cell and later fields stay in their own columns.
                        col++;
                    }

                    H1 = H1 + 50;
                    Hsp = Hsp + 50;
                    HUlbS = HUlbS + 50;
                    HUlbTS = HUlbTS + 50;

                    row++; 

                }
                // cell border and other formats

                using (var cells = workSheet.Cells[4, 1,4+ dtExelData.Rows.Count-1, 9])
                {
                    // The border range runs from row 4 to 4 + count - 1; with 3 records that is
                    // rows 4 to 6.
                    cells.Style.Border.Bottom.Style = ExcelBorderStyle.Thin;
                    cells.Style.Border.Top.Style = ExcelBorderStyle.Thin;
                    cells.Style.Border.Left.Style = ExcelBorderStyle.Thin;
                    cells.Style.Border.Right.Style = ExcelBorderStyle.Thin;
                    // Apply borders to the range
                    cells.Style.Border.Top.Color.SetColor(System.Drawing.Color.Black);
                    cells.Style.Border.Bottom.Color.SetColor(System.Drawing.Color.Black);
                    cells.Style.Border.Left.Color.SetColor(System.Drawing.Color.Black);
                    cells.Style.Border.Right.Color.SetColor(System.Drawing.Color.Black);
                    cells.Style.WrapText = true;
                    cells.Style.HorizontalAlignment = ExcelHorizontalAlignment.Center;
                    cells.Style.VerticalAlignment = ExcelVerticalAlignment.Center;
                }
                // row now stands one past the last data row, so the font range also covers one
                // empty row below the data.
                var range2 = workSheet.Cells[1, 1, row, 9];
                var font2 = range2.Style.Font;
                font2.SetFromFont(new Font("Times New Roman", 12));
               
                workSheet.Protection.IsProtected = false;
                workSheet.Protection.AllowSelectLockedCells = false;
                Response.Clear();
                // The file name uses the selected ULB's text even when the all-ULB checkbox was
                // ticked.
                Response.AddHeader("content-disposition", "attachment;  filename=\"" +ddlULB.SelectedItem.Text+ "_GOs released to ULB Report.xlsx\"");
                Response.ContentType = "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet";
                Response.BinaryWrite(excel.GetAsByteArray());
                Response.Flush();
                Response.SuppressContent = true;
                // As with the file download, SuppressContent and End keep the page markup out of
                // the workbook bytes.
                Response.End();

            }
            }
            catch (Exception ex)
            {
                clsLogWriter.writeEx(ex, this);
                clsLogWriter.writeSQLEx(strSQLComm, ex, this);
            }

        }
      
       
        /// <summary>
        /// Loads the image file as a Bitmap and anchors it at the given zero-based column and row
        /// with a one-pixel offset, sized 60 by 25 pixels; both branches set the same size.
        /// </summary>
        private void AddImage(ExcelWorksheet oSheet, int rowIndex, int colIndex, string imagePath)
        {
            // not used
            Bitmap image = new System.Drawing.Bitmap(imagePath);
            ExcelPicture excelImage = null;
            if (image != null)
            {
                excelImage = oSheet.Drawings.AddPicture(imagePath, image);
                excelImage.From.Column = colIndex;
                excelImage.From.Row = rowIndex;
                if (colIndex == 1)
                {
                    excelImage.SetSize(60, 25);
                }
                else
                {
                    excelImage.SetSize(60, 25);
                }
                excelImage.From.ColumnOff = Pixel2MTU(1);
                excelImage.From.RowOff = Pixel2MTU(1);
            }
        }

        /// <summary>
        /// Multiplies by a fixed factor with no overflow check: 1 pixel gives 7525, and inputs
        /// above about 285,000 go past the int range.
        /// </summary>
        public int Pixel2MTU(int pixels)
        {
            int mtus = pixels * 7525;
            return mtus;
        }

        /// <summary>
        /// An event handler with an empty body; wiring it up has no effect.
        /// </summary>
        protected void setCalculation(object sender, EventArgs e)
        {

        }
       
    }
}
