/*
 * Shows a ULB-wise report of receipt_details rows (district, component, year, annexure, GO type,
 * number, date and amount) as an HTML table, lets each row's uploaded file be downloaded or
 * viewed, and exports the rows to an Excel workbook. Page_Load requires a session login, fills the
 * ULB dropdown and sets role-based menu and filter visibility on first load, and rebuilds the
 * table through LoadReport on every postback. LoadReport keeps its queried DataTable in ViewState.
 * The Download and View buttons it creates carry their row index in their IDs, and btn_Click and
 * Button1_Click use that index to find the file under ~/uploadfile. The Excel export runs its own
 * query and writes the workbook straight into the response.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.IO;
using MySql.Data.MySqlClient;
using System.Data.OleDb;
using System.Drawing;
using System.Net;
using OfficeOpenXml;
using OfficeOpenXml.Style;
using System.Net.Mail;
using System.Web.UI.WebControls.WebParts;
namespace evberex
{
    public partial class reportreceiptgodetails : System.Web.UI.Page
    {
        private int intFlag = 0;
        public string strGpId = "";
        public string strFileNm = "";
        public string strCurVaccin = "";
        public string strCurCode = "";
        /// <summary>
        /// strImgNm holds the full mapped path of a row's uploaded file and strImgNm2 its bare
        /// name; both are set by the Download and View handlers.
        /// </summary>
        public string strImgNm = "";
        public string strImgNm2 = "";
        public string strImgNm3 = "";
        public string strImgNm4 = "";
        public string strChildId = "";
        public string strChldCatg = "";
        public string strCategory = "";
        public string strChildNew = "";
        /// <summary>
        /// Database helper used by every query on the page; Page_Load calls createDbConnections on
        /// it before LoadULB, LockControls or LoadReport run any select.
        /// </summary>
        DbTransactionUsingPooling objDataTransaction = new DbTransactionUsingPooling();


        protected void Page_Load(object sender, EventArgs e)
        {
            // Redirect with true ends the request, so nothing below runs for a visitor whose
            // session has no name.
            if (Session["name"] == null)
            {
                Response.Redirect("~/Account/Login.aspx", true);
            }
            objDataTransaction.createDbConnections();
            lblUser.Text = Session["name"].ToString(); ;

            if (!IsPostBack)
            {
                clsContant.intTempSlNo = 1;
                // LoadULB must run before LockControls, because LockControls selects the user's
                // ULB by finding an item that is already in the dropdown.
                LoadULB();
                LockControls();

                // Administrators see all eight menu anchors and ULB users see only A557 and A4.
                // For any other role the anchors keep their visibility from the markup.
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
            {
                // Runs on every postback before control events are raised. This recreates the
                // dynamic Download and View buttons with the same IDs so their Click handlers can
                // fire, and it refreshes ViewState["datareport"], which those handlers index into.
                // On the first load the table stays empty until a postback happens.
                LoadReport();
            }
           
        }
        /// <summary>
        /// Doubles backslashes and single quotes so the value can sit inside a single-quoted MySQL
        /// literal; null becomes "". Example: a'b\c becomes a''b\\c.
        /// </summary>
        private static string EscapeSqlValue(string value)
        {
            return value == null ? "" : value.Replace("\\", "\\\\").Replace("'", "''");
        }
        private void LoadULB()
        {
            try
            {

                // Rows are sorted by ulb_name, so the item selected by default below is the
                // alphabetically first ULB.
                DataTable dtData = objDataTransaction.SelectDataTable("select * from ulb_master order by ulb_name");

                // With no rows the dropdown keeps whatever items it already had. With rows, the
                // items are replaced, using ulb_name as the text and ulb_code as the value.
                if (dtData.Rows.Count > 0)
                {
                    ddlULB.Items.Clear();

                    List<ListItem> items = new List<ListItem>();
                    for (int i = 0; i < dtData.Rows.Count; i++)
                    {
                        items.Add(new ListItem(dtData.Rows[i]["ulb_name"].ToString(), dtData.Rows[i]["ulb_code"].ToString()));
                    }
                    ddlULB.Items.AddRange(items.ToArray());
                    

                    ddlULB.SelectedIndex = 0;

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
                // Starts from the open state; only the role branch below narrows it.
                ddlULB.Enabled = true;
                lblAllULB.Visible = false;
                chkAllULB.Visible = false;

                // Every Administrator-role user sees the all-ULB checkbox. Everyone else is pinned
                // to the ULB whose name equals their login name.
                if (Session["role"].ToString() == "Administrator")
                {
                    lblAllULB.Visible = true;
                    chkAllULB.Visible = true;
                }
                else
                {
                    DataTable dtData = objDataTransaction.SelectDataTable("select * from ulb_master where ulb_name='" + EscapeSqlValue(Session["name"].ToString().Trim())+"'");
                    // If the login name matches no ULB, the dropdown stays enabled with the first
                    // ULB still selected.
                    if (dtData.Rows.Count > 0)
                    {

                        // Matching is on trimmed text, so the item's text must equal the trimmed
                        // ulb_name read here.
                        ListItem item = ddlULB.Items.FindByText(dtData.Rows[0]["ulb_name"].ToString().Trim());
                        if (item != null)
                        {
                            ddlULB.ClearSelection();
                            item.Selected = true;
                        }
                        ddlULB.Enabled = false;
                    }
                }
                   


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
                // Clears forms authentication and the session keys. Redirect with true raises
                // ThreadAbortException, which the catch below receives and logs.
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
                // Passing false lets the request finish without aborting the thread.
                Response.Redirect("~/default.aspx", false);
            }
            catch (Exception ex)
            {
                clsLogWriter.writeEx(ex, this);
            }
        }
        protected void btnExprotExcel_Click(object sender, EventArgs e)
        {
            DataTable dtData = null;
            int intFlag = 0;

            string strSQL = "";

            // All ULBs are exported only when the checkbox is shown and checked and the role is
            // Administrator. Otherwise rows are filtered by the dropdown's selected text. Unlike
            // the query in LoadReport, this select leaves out go_uploadedfile_nm, so the export
            // has exactly the nine columns that the sheet lays out.
            if (chkAllULB.Visible && chkAllULB.Checked)
            {

                if (Session["role"].ToString() == "Administrator")
                {
                    strSQL = "select district,ulb_name,component_nm,fy,annexured_id,go_type,go_no,go_date,go_amt from receipt_details " +
                        "order by district,ulb_name,slno";
                }
                else
                {
                    strSQL = "select district,ulb_name,component_nm,fy,annexured_id,go_type,go_no,go_date,go_amt from receipt_details " +
                        "where ulb_name='" + EscapeSqlValue(ddlULB.SelectedItem.Text.Trim()) + "' order by ulb_name,slno";
                }
                

            }
            else
            {
                strSQL = "select district,ulb_name,component_nm,fy,annexured_id,go_type,go_no,go_date,go_amt from receipt_details " +
                        "where ulb_name='" + EscapeSqlValue(ddlULB.SelectedItem.Text.Trim()) + "' order by ulb_name,slno";
            }




            dtData = objDataTransaction.SelectDataTable(strSQL);
            // With no rows nothing is sent, and the page renders as usual.
            if (dtData.Rows.Count > 0)
            {
                
                ExportToExcel(dtData, intFlag);

            }

        }
        public string ConvertDateValue_MM_DD_YYYY(string strValue)
        {
            try
            {
                // Reads fixed positions of a dd/MM/yyyy string and reorders them to yyyy/MM/dd, so
                // "31/01/yyyy" becomes "yyyy/01/31". Shorter input throws
                // ArgumentOutOfRangeException; the catch logs it and returns the input unchanged.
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
            // Example: "3/7/YYYY 10:15" splits into "3", "7" and "YYYY 10:15". Padding turns the
            // first two into "03" and "07", and the first four characters of the third keep only
            // the year. The result is "07/03/YYYY", with the first two parts swapped. Fewer than
            // three parts or a short third part makes the catch return the input text as is.
            string strFDateTime = strDateTime.ToString();

            try
            {
                string[] str = strFDateTime.Split('/');

                if (str[0].Length == 1)
                    str[0] = "0" + str[0];
                if (str[1].Length == 1)
                    str[1] = "0" + str[1];
                str[2] = str[2].Substring(0, 4);
                strFDateTime = str[1] + "/" + str[0] + "/" + str[2];

                return strFDateTime;
            }
            catch (Exception)
            {
                return strFDateTime;
            }
        }
        protected string DatabaseDateTime(object strDateTime)
        {
            // Same parsing as LocalDateTime, but the output is year first with dashes: "3/7/YYYY
            // 10:15" becomes "YYYY-03-07".
            string strFDateTime = strDateTime.ToString();

            try
            {
                string[] str = strFDateTime.Split('/');

                if (str[0].Length == 1)
                    str[0] = "0" + str[0];
                if (str[1].Length == 1)
                    str[1] = "0" + str[1];
                str[2] = str[2].Substring(0, 4);
                strFDateTime = str[2] + "-" + str[0] + "-" + str[1];

                return strFDateTime;
            }
            catch (Exception)
            {
                return strFDateTime;
            }
        }
        protected void btnShow_Click(object sender, EventArgs e)
        {

        }
        protected void LoadReport()
        {
            try
            {
                string strSQL = "";
                                
                // Chooses the query the same way as the export does, and adds go_uploadedfile_nm
                // as column index 9, which drives the per-row buttons. Administrators viewing all
                // ULBs get rows ordered by district first.
                if (chkAllULB.Visible && chkAllULB.Checked)
                {

                    if (Session["role"].ToString() == "Administrator")
                    {
                        strSQL = "select district,ulb_name,component_nm,fy,annexured_id,go_type,go_no,go_date,go_amt,go_uploadedfile_nm from receipt_details " +
                            "order by district,ulb_name,slno";
                    }
                    else
                    {
                        strSQL = "select district,ulb_name,component_nm,fy,annexured_id,go_type,go_no,go_date,go_amt,go_uploadedfile_nm from receipt_details " +
                            "where ulb_name='" + EscapeSqlValue(ddlULB.SelectedItem.Text.Trim()) + "' order by ulb_name,slno";
                    }


                }
                else
                {
                    strSQL = "select district,ulb_name,component_nm,fy,annexured_id,go_type,go_no,go_date,go_amt,go_uploadedfile_nm from receipt_details " +
                        "where ulb_name='" + EscapeSqlValue(ddlULB.SelectedItem.Text.Trim()) + "' order by ulb_name,slno";
                }



                DataTable dtData = objDataTransaction.SelectDataTable(strSQL);
                // Stored so the button handlers can map a row index back to its file name. On a
                // postback this value is replaced by the fresh query before any click handler
                // reads it.
                ViewState["datareport"] = dtData;

               

                if (dtData.Rows.Count > 0)
                {

                   

                    int i, c;
                    c = 0;

                    for (i = 0; i < dtData.Rows.Count; i++)
                    {
                        System.Web.UI.HtmlControls.HtmlTableRow item = new System.Web.UI.HtmlControls.HtmlTableRow();
                      
                            // c flips after each row, so rows at index 1, 3, 5 and so on get the
                            // active-row class, which gives alternate striping.
                            if (c == 1)
                            {
                                item.Attributes.Add("class", "active-row");
                            }


                            

                            for (int j = 0; j < dtData.Columns.Count; j++)
                            {
                                // Columns 0 to 8 each become a text cell, and a DBNull leaves that
                                // cell empty. Column 9 gets a cell only when it holds a file name,
                                // so rows without a file have nine cells.
                                if (j < 9)
                                {
                                    HtmlTableCell cell = new HtmlTableCell();

                                

                                    // Column 6 is go_no. DBNull.ToString gives "", so a null GO
                                    // number also ends up as an empty cell.
                                    if (j == 6)
                                    {
                                        string strGonum = "";
                                        strGonum = dtData.Rows[i][j].ToString();
                                            cell.InnerText = strGonum;
                                       


                                    }
                                    else
                                    {

                                        if (dtData.Rows[i][j] != DBNull.Value)
                                            cell.InnerText = dtData.Rows[i][j].ToString();
                                    }

                                    item.Cells.Add(cell);
                                }
                                else
                                {
                                    if ( j == 9)
                                    {
                                        HtmlTableCell cell = new HtmlTableCell();
                                        if (dtData.Rows[i][j] != DBNull.Value)
                                        {
                                            System.Web.UI.WebControls.Image image1 = new System.Web.UI.WebControls.Image();

                                            LinkButton button = new LinkButton();
                                            LinkButton button1 = new LinkButton();

                                            // The handlers are attached again each time LoadReport
                                            // recreates the row, which is what lets a posted-back
                                            // click reach them.
                                            button.Click += new EventHandler(btn_Click);
                                            button1.Click += new EventHandler(Button1_Click);
                                            // The row index is appended to fixed prefixes:
                                            // "btnpre" (six characters) for Download and "btnpreq"
                                            // (seven) for View. The handlers strip that many
                                            // characters to recover the index, so btnpreq12 gives
                                            // 12. The two prefixes keep the IDs distinct within a
                                            // row.
                                            button.ID = "btnpre" + i.ToString();
                                            button.Text = "Download";
                                            button.ForeColor=System.Drawing.Color.DarkBlue;
                                            button1.ID = "btnpreq" + i.ToString();
                                            button1.Text = "View";
                                            button1.ForeColor = System.Drawing.Color.Yellow;
                                            cell.Controls.Add(image1);
                                            cell.Controls.Add(button);
                                            cell.Controls.Add(button1);
                                            item.Cells.Add(cell);

                                        }
                                    }
                                }

                            }

                            tableReport.Rows.Add(item);
                        

                        if (c == 0)
                            c = 1;
                        else
                            c = 0;
                    }

                }
                else
                {
                    // Runs when the query returns no rows, including for a ULB that has no
                    // receipts.
                    ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "alertMessage", "alert('No Record exist')", true);
                }
            }
            catch (Exception ex)
            {
                clsLogWriter.writeEx(ex, this);
            }
        }
        protected void btn_Click(object sender, EventArgs e)
        {
            try
            {
                LinkButton button = (LinkButton)sender;
                string strID;
                strID = button.ID;
                FileInfo file;
                DataTable dtData = (DataTable)ViewState["datareport"];
                // Drops the six-character "btnpre" prefix, so btnpre12 points to row 12 of the
                // stored table, whose column 9 is the uploaded file name.
                int intIndex = int.Parse(strID.Substring(6, strID.Trim().Length - 6));

                strImgNm = Server.MapPath("~/uploadfile") + "\\" + dtData.Rows[intIndex][9].ToString();
                strImgNm2 = dtData.Rows[intIndex][9].ToString();



                if (strID.Substring(0, 6) == "btnpre")
                {
                    file = new FileInfo(strImgNm);
                    // If the file is missing, nothing is written and the page renders normally.
                    if (file.Exists)
                    {
                        Response.Clear();
                        Response.ContentType = "application/octet-stream";
                        Response.AddHeader("Content-Disposition", "filename=" + file.Name);
                        Response.TransmitFile(Server.MapPath("~/uploadfile/") + strImgNm2);
                        // Flush sends the file and SuppressContent keeps page markup from being
                        // appended after it; Response.End then stops the page by raising
                        // ThreadAbortException, which the catch below receives and logs. Under
                        // Mono that abort is at times lost in the catch, and the page renders on.
                        Response.Flush();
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
        protected void Button1_Click(object sender, EventArgs e)
        {
            try
            {

                LinkButton button = (LinkButton)sender;
                string strID;
                strID = button.ID;
                DataTable dtData = (DataTable)ViewState["datareport"];
                // Drops the seven-character "btnpreq" prefix to get the row index.
                int intIndex = int.Parse(strID.Substring(7, strID.Trim().Length - 7));

                strImgNm = Server.MapPath("~/uploadfile") + "\\" + dtData.Rows[intIndex][9].ToString();
                strImgNm2 = dtData.Rows[intIndex][9].ToString();
                string image = strImgNm;
                System.Net.WebClient client = new System.Net.WebClient();
                // The argument is a local file path, which WebClient reads as a file URI. The
                // bytes are then sent as PDF with an explicit length. A missing file throws, the
                // catch logs it, and the page renders normally.
                byte[] buffer = client.DownloadData(image);
                client.Dispose();
                if (buffer != null)
                {
                    Response.Clear();
                    Response.ContentType = "application/pdf";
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

        public void ExportToExcel(DataTable dtExelData, int intTableFlag)
        {

            string strSQL = "";

            try
            {
                // The sheet layout is a title on row 1 merged over columns 1 to 9, a blank row 2,
                // headings on row 3, and data from row 4. It assumes nine data columns in the
                // order of the export query.
                using (OfficeOpenXml.ExcelPackage pck = new OfficeOpenXml.ExcelPackage())
                {

                   //Create the worksheet
                    ExcelWorksheet ws = pck.Workbook.Worksheets.Add("Drain Details-Report");

                    // The ID must exist in the server's time zone list. If it doesn't,
                    // FindSystemTimeZoneById throws, the catch below logs it, and no workbook is
                    // sent.
                    TimeZoneInfo indiaTimeZone = TimeZoneInfo.FindSystemTimeZoneById("India Standard Time");
                    string reportTime = TimeZoneInfo.ConvertTimeFromUtc(DateTime.UtcNow, indiaTimeZone).ToString("dd/MM/yyyy HH:mm:ss");
                    string reportTime1 = reportTime.Trim().Substring(10);
                    reportTime = reportTime.Trim().Substring(0, 10);


                   
                    int intRow = 1;
                    int intCol = 1;

                    ws.Column(1).Width = 16.29;
                    ws.Column(2).Width = 20;
                    ws.Column(3).Width = 20;
                    ws.Column(4).Width = 20;
                    ws.Column(5).Width = 11;
                    ws.Column(6).Width = 11;
                    ws.Column(7).Width = 13.14;
                    ws.Column(8).Width = 15;
                    ws.Column(9).Width = 15;



                   //Add the headers
                    ws.Cells[intRow, intCol].Value = "Fund Received by ALLAREL - ULB wise Details";

                    // Merges the title across all nine data columns and gives it a filled,
                    // bordered band.
                    using (var range = ws.Cells[intRow, intCol, intRow, 9])
                    {
                        range.Style.Font.Bold = true;
                        range.Merge = true;
                        range.Style.HorizontalAlignment = ExcelHorizontalAlignment.Center;
                        range.Style.Fill.PatternType = ExcelFillStyle.Solid;
                        range.Style.Fill.BackgroundColor.SetColor(System.Drawing.ColorTranslator.FromHtml("#B8CCE4"));

                        //Border Colors
                        range.Style.Border.Bottom.Style = ExcelBorderStyle.Thin;
                        range.Style.Border.Top.Style = ExcelBorderStyle.Thin;
                        range.Style.Border.Left.Style = ExcelBorderStyle.Thin;
                        range.Style.Border.Right.Style = ExcelBorderStyle.Thin;

                        range.Style.Border.Top.Color.SetColor(System.Drawing.Color.Black);
                        range.Style.Border.Bottom.Color.SetColor(System.Drawing.Color.Black);
                        range.Style.Border.Left.Color.SetColor(System.Drawing.Color.Black);
                        range.Style.Border.Right.Color.SetColor(System.Drawing.Color.Black);

                    }

                    intRow = intRow + 1;



                    ws.Cells[3, 1].Value = "District";
                    ws.Cells[3, 2].Value = "ULB";
                    ws.Cells[3, 3].Value = "Component";
                    ws.Cells[3, 4].Value = "Financial Year";
                    ws.Cells[3, 5].Value = "Annexure ID";
                    ws.Cells[3, 6].Value = "Source of Fund";
                    ws.Cells[3, 7].Value = "GO No.";
                    ws.Cells[3, 8].Value = "GO Date";
                    ws.Cells[3, 9].Value = "GO Amount";
                  

                    using (var range = ws.Cells[3, intCol, 3, 9])
                    {
                        range.Style.Font.Bold = true;

                        range.Style.WrapText = true;
                        range.Style.HorizontalAlignment = ExcelHorizontalAlignment.Center;
                        range.Style.VerticalAlignment = ExcelVerticalAlignment.Center;
                        range.Style.Fill.PatternType = ExcelFillStyle.Solid;
                        range.Style.Fill.BackgroundColor.SetColor(System.Drawing.ColorTranslator.FromHtml("#93DB9D"));

                        //Border Colors
                        range.Style.Border.Bottom.Style = ExcelBorderStyle.Thin;
                        range.Style.Border.Top.Style = ExcelBorderStyle.Thin;
                        range.Style.Border.Left.Style = ExcelBorderStyle.Thin;
                        range.Style.Border.Right.Style = ExcelBorderStyle.Thin;

                        range.Style.Border.Top.Color.SetColor(System.Drawing.Color.Black);
                        range.Style.Border.Bottom.Color.SetColor(System.Drawing.Color.Black);
                        range.Style.Border.Left.Color.SetColor(System.Drawing.Color.Black);
                        range.Style.Border.Right.Color.SetColor(System.Drawing.Color.Black);

                    }

                    // intRow goes from 1 to 2 and then to 4, so the first data row lands just
                    // below the headings on row 3.
                    intRow = intRow + 2;

                    //Add the Content
                    for (int i = 0; i < dtExelData.Rows.Count; i++)
                    {
                        intCol = 1;
                        // Each value is written with a type that matches its column: strings as
                        // text, dates through clsContant.convertDate, Int32 and Int64 as long,
                        // Double and Decimal as double, and anything else as text. A DBNull leaves
                        // the cell blank, but intCol still advances so the columns stay aligned.
                        for (int j = 0; j < dtExelData.Columns.Count; j++)
                        {
                            if (dtExelData.Rows[i][j] != DBNull.Value)
                            {
                                if (dtExelData.Columns[j].DataType.Name.ToString() == "String")
                                {
                                    if (j == 6)
                                    {
                                        string strGonum = "";
                                        strGonum = dtExelData.Rows[i][j].ToString();
            
                                        ws.Cells[intRow, intCol].Value = strGonum;
                                    }
                                    else
                                    {
                                        ws.Cells[intRow, intCol].Value = dtExelData.Rows[i][j].ToString();
                                    }



                                }
                                else if (dtExelData.Columns[j].DataType.Name.ToString() == "Date" || dtExelData.Columns[j].DataType.Name.ToString() == "DateTime")
                                {
                                    ws.Cells[intRow, intCol].Value = clsContant.convertDate(dtExelData.Rows[i][j].ToString());
                                }
                                else if (dtExelData.Columns[j].DataType.Name.ToString() == "Int32" || dtExelData.Columns[j].DataType.Name.ToString() == "Int64")
                                {
                                    // Parsing through ToString stores a real number rather than
                                    // text, so Excel can sum and format the column.
                                    ws.Cells[intRow, intCol].Value = long.Parse(dtExelData.Rows[i][j].ToString());
                                }
                                else if (dtExelData.Columns[j].DataType.Name.ToString() == "Double" || dtExelData.Columns[j].DataType.Name.ToString() == "Decimal")
                                {
                                    ws.Cells[intRow, intCol].Value = double.Parse(dtExelData.Rows[i][j].ToString());
                                }
                                else
                                {
                                    ws.Cells[intRow, intCol].Value = dtExelData.Rows[i][j].ToString();
                                }



                                
                            }
                            intCol = intCol + 1;

                        }

                        intRow = intRow + 1;
                    }

                    // After the loop, intRow is one past the last data row. For example, five data
                    // rows fill rows 4 to 8 and leave intRow at 9, so the bordered range covers
                    // rows 4 to 8.
                    using (var range = ws.Cells[4, 1, (intRow - 1), 9])
                    {
                        //Border Colors
                        range.Style.Border.Bottom.Style = ExcelBorderStyle.Thin;
                        range.Style.Border.Top.Style = ExcelBorderStyle.Thin;
                        range.Style.Border.Left.Style = ExcelBorderStyle.Thin;
                        range.Style.Border.Right.Style = ExcelBorderStyle.Thin;

                        range.Style.Border.Top.Color.SetColor(System.Drawing.Color.Black);
                        range.Style.Border.Bottom.Color.SetColor(System.Drawing.Color.Black);
                        range.Style.Border.Left.Color.SetColor(System.Drawing.Color.Black);
                        range.Style.Border.Right.Color.SetColor(System.Drawing.Color.Black);
                        range.Style.WrapText = true;
                        range.Style.HorizontalAlignment = ExcelHorizontalAlignment.Center;
                        range.Style.VerticalAlignment = ExcelVerticalAlignment.Center;
                    }

                    // This range runs to intRow, so the font also covers the blank row just after
                    // the data.
                    using (var range = ws.Cells[1, 1, intRow, 9])
                    {
                        //Setting Font to Excel Sheet
                        var font = range.Style.Font;
                        font.SetFromFont(new System.Drawing.Font("Times New Roman", 12));
                    }



                    ws.Protection.IsProtected = false;
                    ws.Protection.AllowSelectLockedCells = false;

                    Response.Clear();
                    // The file name is built from the dropdown's selected text, even when the
                    // all-ULB query supplied the rows.
                    Response.AddHeader("content-disposition", "attachment;  filename=\"" + ddlULB.SelectedItem.Text + "_GOs receivey by ALLAREL Report.xlsx\"");
                    Response.ContentType = "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet";
                    Response.BinaryWrite(pck.GetAsByteArray());
                    // Flush and SuppressContent let only the workbook bytes reach the client; End
                    // stops the page, and the resulting ThreadAbortException is caught and logged
                    // below.
                    Response.Flush();
                    Response.SuppressContent = true;
                    Response.End();
                }


            }
            catch (Exception ex)
            {
                clsLogWriter.writeEx(ex, this);
                clsLogWriter.writeSQLEx(strSQL, ex, this);
            }
        }

        private void AddImage(OfficeOpenXml.ExcelWorksheet oSheet, int rowIndex, int colIndex, string imagePath)
        {

            System.Drawing.Bitmap image = new System.Drawing.Bitmap(imagePath);
            OfficeOpenXml.Drawing.ExcelPicture excelImage = null;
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
                // 1-pixel offset from the Cell's border.
                excelImage.From.ColumnOff = Pixel2MTU(1);
                excelImage.From.RowOff = Pixel2MTU(1);
            }
        }
        public int Pixel2MTU(int pixels)
        {
            int mtus = pixels * 7525;
            return (mtus);
        }

        protected void setCalculation(object sender, EventArgs e)
        {
            
        }
    }
    
}
