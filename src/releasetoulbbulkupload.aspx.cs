/*
 * Serves a page where an Excel sheet of government-order (GO) releases is uploaded and turned into
 * rows of release_details, and where a blank template for that sheet can be downloaded. Page_Load
 * first sends users without a session name to the login page, then opens the data connection that
 * the handlers below share through objDataTransaction. The upload handler saves the file, checks
 * the header row and then checks every data row against ulb_master, annexure_master and
 * release_details. Only after every row has passed does a second pass hand each row to
 * SaveRowToDatabase. That pass counts the inserted rows and names the ones that were not inserted.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Data.SqlClient;
using EO = OfficeOpenXml;
using ES = OfficeOpenXml.Style;
using ET = OfficeOpenXml.Table;
using System.Drawing;
using System.Net.Mail;
using System.IO;
using System.Web.UI.HtmlControls;
using MySql.Data.MySqlClient;

namespace evberex
{
    public partial class releasetoulbbulkupload : System.Web.UI.Page
    {
        public string strGpId;
        public string strFileNm;
        public string strChildId;
        public string strChldCatg;
        public string strCurVaccin = "";
        public string strCurCode = "";
        public string strCategory;
        public string strChildNew;
        private int intFlag = 0;
        /// <summary>
        /// One data helper per page instance, shared by Page_Load and every handler, so
        /// createDbConnections in Page_Load has to run before any query made through it.
        /// </summary>
        private DbTransactionUsingPooling objDataTransaction = new DbTransactionUsingPooling();

        protected void Page_Load(object sender, EventArgs e)
        {
            // Redirect with true ends the request here, so the Session["name"].ToString() below
            // only runs for a signed-in user.
            if (Session["name"] == null)
            {
                Response.Redirect("~/Account/Login.aspx", true);
            }
            // Runs on postbacks too, because each postback builds a new page object and a new
            // objDataTransaction.
            objDataTransaction.createDbConnections();
            lblUser.Text = Session["name"].ToString();

            if (!IsPostBack)
            {
                HttpContext context = HttpContext.Current;

                // Resets a counter reached through clsContant, and only on the first load of the
                // page.
                clsContant.intTempSlNo = 1;

                // Administrators get all eight menu anchors and ULB users get only A557 and A4.
                // Any other role, or a postback, leaves the visibility the controls already have.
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
                else 
                if (Session["role"].ToString() == "ULB")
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
        /// <summary>
        /// Builds an in-memory workbook whose first row holds the eight headers that
        /// btnReport_Click compares cell by cell. The workbook is streamed to the browser as an
        /// .xlsx attachment, and any exception is logged.
        /// </summary>
        protected void lnkbtnTemplateDownload_Click(object sender, EventArgs e)
        {
            try
            {
                using (EO.ExcelPackage objExcelPackage = new EO.ExcelPackage())
                {
                    EO.ExcelWorksheet objWorksheet;
                    TimeZoneInfo timeZoneInfo = TimeZoneInfo.FindSystemTimeZoneById("India Standard Time");
                    string strYear = TimeZoneInfo.ConvertTimeFromUtc(DateTime.UtcNow, timeZoneInfo).ToString("dd/MM/yyyy HH:mm:ss");
                    string strTime = strYear.Trim().Substring(10);
                    strYear = strYear.Trim().Substring(0, 10);
                    int intStartingRow = 1;
                    int i = 1;
                    objWorksheet = objExcelPackage.Workbook.Worksheets.Add("Bulk GO upload");
                    objWorksheet.Column(1).Width = 40;
                    objWorksheet.Column(2).Width = 18;
                    objWorksheet.Column(3).Width = 17;
                    objWorksheet.Column(4).Width = 28;
                    objWorksheet.Column(5).Width = 16;

                    objWorksheet.Column(6).Width = 42;
                    objWorksheet.Column(7).Width = 13.14;
                    objWorksheet.Column(8).Width = 14;

                    // These header strings must stay identical to the ones checked in
                    // btnReport_Click, or a template downloaded here will fail with 'Header
                    // mismatch'.
                    objWorksheet.Cells[1, 1].Value = "ulb";
                    objWorksheet.Cells[1, 2].Value = "component";
                    objWorksheet.Cells[1, 3].Value = "fy";
                    objWorksheet.Cells[1, 4].Value = "annexure id";
                    objWorksheet.Cells[1, 5].Value = "go type";
                    objWorksheet.Cells[1, 6].Value = "go no";
                    objWorksheet.Cells[1, 7].Value = "go date";
                    objWorksheet.Cells[1, 8].Value = "go amount";
                    // The font range is row 1, columns 1 to 9, so it covers one column past the
                    // eight headers.
                    var range1 = objWorksheet.Cells[1, 1, intStartingRow, 9];
                    var font1 = range1.Style.Font;
                    font1.SetFromFont(new Font("Times New Roman", 12));

                    objWorksheet.Protection.IsProtected = false;
                    objWorksheet.Protection.AllowSelectLockedCells = false;

                    // Clears anything already buffered so that the attachment body holds only the
                    // package bytes. SuppressContent and End then stop the page markup from being
                    // appended after it.
                    Response.Clear();
                    Response.AddHeader("content-disposition", "attachment;  filename=Template_Bulk GO upload.xlsx");
                    Response.ContentType = "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet";
                    Response.BinaryWrite(objExcelPackage.GetAsByteArray());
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
        /// Upload handler. Each failed check registers an alert and returns, so the first bad row
        /// stops the whole file before anything is inserted. Failures inside SaveRowToDatabase only
        /// mark that row as not imported.
        /// </summary>
        protected void btnReport_Click(object sender, EventArgs e)
        {
            try
            {
                // Local counter of inserted rows, separate from the field of the same name.
                int intFlag = 0;
                // Collects the sheet row numbers whose insert returned 0 or less, each number
                // preceded by a space.
                string strNotImported = "";

                if (FileUploadDocument.HasFile == true)
                {
                    clsLogWriter.writeExMsg("File attached", this);
                    HttpPostedFile myFile = FileUploadDocument.PostedFile;
                    int nFileLen = myFile.ContentLength;
                    string strFilename = myFile.FileName;
                    if (strFilename != string.Empty)
                    {
                        TimeZoneInfo timeZoneInfo = TimeZoneInfo.FindSystemTimeZoneById("India Standard Time");
                        string strTimeFileCreate = TimeZoneInfo.ConvertTimeFromUtc(DateTime.UtcNow, timeZoneInfo).ToString("yyyy-MM-dd HH:mm:ss");

                        string strFileformat = Path.GetExtension(strFilename).ToLower();
                        if (strFileformat == ".xlsx")
                        {
                            // Turns the IST timestamp into a file name. Spaces, colons and dashes
                            // become underscores and a dashless GUID is appended, so two uploads
                            // in the same second still get different files under ~/uploadfile.
                            string savepath = strTimeFileCreate.ToString();
                            savepath = savepath.Replace(" ", "_");
                            savepath = savepath.Replace(":", "_");
                            savepath = savepath.Replace("-", "_") + "_" + Guid.NewGuid().ToString("N");

                            myFile.SaveAs(Server.MapPath("~/uploadfile") + "\\" + savepath + ".xlsx");
                            FileInfo objFileInfo = new FileInfo(Server.MapPath("~/uploadfile") + "\\" + savepath + ".xlsx");

                            using (EO.ExcelPackage excelPackage = new EO.ExcelPackage(objFileInfo))
                            {
                                // Reads only the worksheet at index 1, and any other sheets are
                                // ignored.
                                EO.ExcelWorksheet objExcelworksheet = excelPackage.Workbook.Worksheets[1];

                                // k and j are the last column and last row of the sheet's used
                                // range.
                                int k = objExcelworksheet.Dimension.End.Column;
                                int j = objExcelworksheet.Dimension.End.Row;
                                // Accepts only a used range that ends at column 9. k becomes 8,
                                // which is also the number of columns checked in every row below;
                                // for example, End.Column = 9 gives k = 8.
                                k = k - 1;
                                if (k != 8)
                                {
                                    ScriptManager.RegisterClientScriptBlock(this, GetType(), "alertMessage", "alert('Column mismatch')", true);
                                    excelPackage.Dispose();
                                    return;
                                }

                                // Row 1 is the header, so j < 2 means there are no data rows.
                                if (j < 2)
                                {
                                    ScriptManager.RegisterClientScriptBlock(this, GetType(), "alertMessage", "alert('No Row present')", true);
                                    excelPackage.Dispose();
                                    return;
                                }
                                // Each header is trimmed and compared case-sensitively with the
                                // template text, one column at a time.
                                if (Convert.ToString(objExcelworksheet.Cells[1, 1].Value).Trim() != "ulb")
                                {
                                    ScriptManager.RegisterClientScriptBlock(this, GetType(), "alertMessage", "alert('Header mismatch')", true);
                                    excelPackage.Dispose();
                                    return;
                                }
                                if (Convert.ToString(objExcelworksheet.Cells[1, 2].Value).Trim() != "component")
                                {
                                    ScriptManager.RegisterClientScriptBlock(this, GetType(), "alertMessage", "alert('Header mismatch')", true);
                                    excelPackage.Dispose();
                                    return;
                                }
                                if (Convert.ToString(objExcelworksheet.Cells[1, 3].Value).Trim() != "fy")
                                {
                                    ScriptManager.RegisterClientScriptBlock(this, GetType(), "alertMessage", "alert('Header mismatch')", true);
                                    excelPackage.Dispose();
                                    return;
                                }
                                if (Convert.ToString(objExcelworksheet.Cells[1, 4].Value).Trim() != "annexure id")
                                {
                                    ScriptManager.RegisterClientScriptBlock(this, GetType(), "alertMessage", "alert('Header mismatch')", true);
                                    excelPackage.Dispose();
                                    return;
                                }
                                if (Convert.ToString(objExcelworksheet.Cells[1, 5].Value).Trim() != "go type")
                                {
                                    ScriptManager.RegisterClientScriptBlock(this, GetType(), "alertMessage", "alert('Header mismatch')", true);
                                    excelPackage.Dispose();
                                    return;
                                }
                                if (Convert.ToString(objExcelworksheet.Cells[1, 6].Value).Trim() != "go no")
                                {
                                    ScriptManager.RegisterClientScriptBlock(this, GetType(), "alertMessage", "alert('Header mismatch')", true);
                                    excelPackage.Dispose();
                                    return;
                                }
                                if (Convert.ToString(objExcelworksheet.Cells[1, 7].Value).Trim() != "go date")
                                {
                                    ScriptManager.RegisterClientScriptBlock(this, GetType(), "alertMessage", "alert('Header mismatch')", true);
                                    excelPackage.Dispose();
                                    return;
                                }
                                if (Convert.ToString(objExcelworksheet.Cells[1, 8].Value).Trim() != "go amount")
                                {
                                    ScriptManager.RegisterClientScriptBlock(this, GetType(), "alertMessage", "alert('Header mismatch')", true);
                                    excelPackage.Dispose();
                                    return;
                                }

                                // All three tables are loaded once and searched in memory with
                                // DataTable.Select. Single quotes in cell values are doubled so
                                // that they stay inside the filter literals.
                                string strulb_master = "select * from ulb_master";
                                DataTable dtulb_master = new DataTable();
                                dtulb_master = objDataTransaction.SelectDataTable(strulb_master);

                                string stranexmaster = "select * from annexure_master";
                                DataTable dtanexmaster = new DataTable();
                                dtanexmaster = objDataTransaction.SelectDataTable(stranexmaster);


                                string strreleasedetails = "select * from release_details";
                                DataTable dtreleasedetails = new DataTable();
                                dtreleasedetails = objDataTransaction.SelectDataTable(strreleasedetails);

                                // First pass: validation only. The one change it makes is writing
                                // normalized date and amount text back into the in-memory sheet,
                                // and SaveRowToDatabase then reads those values in the second
                                // pass.
                                for (int l = 2; l <= j; l++)
                                {
                                    for (int x = 1; x <= k; x++)
                                    {
                                        // Any cell in columns 1 to 8 that is null or empty rejects
                                        // the whole file.
                                        if (string.IsNullOrEmpty(Convert.ToString(objExcelworksheet.Cells[l, x].Value)) == true)
                                        {
                                            ScriptManager.RegisterClientScriptBlock(this, GetType(), "alertMessage", "alert('Blank or Empty Cell')", true);
                                            excelPackage.Dispose();
                                            return;
                                        }
                                        else 
                                            if (x == 7) // Date
                                        {
                                            string format = "dd/MM/yyyy";
                                            object goDate = objExcelworksheet.Cells[l, x].Value;
                                            // A date cell may come in as an OLE Automation double,
                                            // a DateTime or text. The first two are turned into
                                            // dd/MM/yyyy text, and for text only the part before
                                            // the first space is parsed, which drops any time
                                            // part.
                                            if (goDate is double) goDate = DateTime.FromOADate((double)goDate);
                                            if (goDate is DateTime) goDate = ((DateTime)goDate).ToString(format, System.Globalization.CultureInfo.InvariantCulture);

                                            // a one-digit day or month is taken too
                                            if (DateTime.TryParseExact(goDate.ToString().Trim().Split(' ')[0], new[] { format, "d/M/yyyy" }, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out DateTime dateValue))
                                            {
                                                // pass; the import below reads the date back as dd/MM/yyyy text
                                                objExcelworksheet.Cells[l, x].Value = dateValue.ToString(format, System.Globalization.CultureInfo.InvariantCulture);
                                            }
                                            else
                                            {
                                                ScriptManager.RegisterClientScriptBlock(this, GetType(), "alertMessage", "alert('Invalid GO Date')", true);
                                                excelPackage.Dispose();
                                                return;
                                            }
                                        }
                                        else
                                            if (x == 8) // numeric
                                        {
                                            // The double parse uses the server's current culture.
                                            // The value is written back in invariant form with a
                                            // dot decimal, because SaveRowToDatabase puts it
                                            // unquoted into the INSERT.
                                            if (double.TryParse((objExcelworksheet.Cells[l, x].Value).ToString(), out double dValue) == true && !double.IsNaN(dValue) && !double.IsInfinity(dValue))
                                            {
                                                // pass; the insert below takes the amount as it stands, so it is
                                                // written back as a plain number
                                                objExcelworksheet.Cells[l, x].Value = dValue.ToString(System.Globalization.CultureInfo.InvariantCulture);
                                            }
                                            else if (int.TryParse((objExcelworksheet.Cells[l, x].Value).ToString(), out int value) == true)
                                            {
                                                // pass
                                            }
                                            else
                                            {
                                                ScriptManager.RegisterClientScriptBlock(this, GetType(), "alertMessage", "alert('Invalid GO Amount')", true);
                                                excelPackage.Dispose();
                                                return;
                                            }
                                        }
                                    }
                                    string stringdistrict = "";
                                    string stringulbcode = "";
                                    string stringannexslno = "";

                                    // The ULB name must match ulb_name in ulb_master exactly after
                                    // trimming, or the file is rejected.
                                    DataRow[] distrowmaster = dtulb_master.Select("ulb_name='" + (objExcelworksheet.Cells[l, 1].Value).ToString().Trim().Replace("'", "''") + "'");
                                    if (distrowmaster == null || distrowmaster.Length == 0)
                                    {
                                        ScriptManager.RegisterClientScriptBlock(this, GetType(), "alertMessage", "alert('Invalid ulb')", true);
                                        excelPackage.Dispose();
                                        return;
                                    }
                                    else
                                    { 
                                        stringdistrict = distrowmaster[0]["district"].ToString().Trim() ;
                                        stringulbcode = distrowmaster[0]["ulb_code"].ToString().Trim();

                                    }

                                    // DU and ID rows must match an annexure_master row on ULB, fy
                                    // and annexure id. Every other component must be one of Geo
                                    // Tagging, PB, Training or IEC.
                                    if ((objExcelworksheet.Cells[l, 2].Value).ToString().Trim() == "DU" || (objExcelworksheet.Cells[l, 2].Value).ToString().Trim() == "ID")
                                    {
                                        DataRow[] foundRows = dtanexmaster.Select("ulb_name='" + (objExcelworksheet.Cells[l, 1].Value).ToString().Trim().Replace("'", "''") + "' and fy='" + (objExcelworksheet.Cells[l, 3].Value).ToString().Trim().Replace("'", "''") + "' and annexured_id='" + (objExcelworksheet.Cells[l, 4].Value).ToString().Trim().Replace("'", "''") + "'");
                                        if (foundRows == null || foundRows.Length == 0)
                                        {
                                            ScriptManager.RegisterClientScriptBlock(this, GetType(), "alertMessage", "alert('Invalid fy or annexure id')", true);
                                            excelPackage.Dispose();
                                            return;
                                        }
                                        else
                                        {
                                            stringannexslno = foundRows[0]["slno"].ToString().Trim();
                                        }

                                    }
                                    else
                                    if ((objExcelworksheet.Cells[l, 2].Value).ToString().Trim() != "Geo Tagging" && (objExcelworksheet.Cells[l, 2].Value).ToString().Trim() != "PB" && (objExcelworksheet.Cells[l, 2].Value).ToString().Trim() != "Training" && (objExcelworksheet.Cells[l, 2].Value).ToString().Trim() != "IEC")
                                    {
                                        ScriptManager.RegisterClientScriptBlock(this, GetType(), "alertMessage", "alert('Invalid component')", true);
                                        excelPackage.Dispose();
                                        return;
                                    }

                                    if ((objExcelworksheet.Cells[l, 2].Value).ToString().Trim() == "DU" || (objExcelworksheet.Cells[l, 2].Value).ToString().Trim() == "ID")
                                    {
                                        // For DU and ID, a row counts as a duplicate when ULB,
                                        // component, fy, annexure id, GO type and GO number all
                                        // match a row already stored. The other components compare
                                        // only ULB, component, GO type and GO number.
                                        DataRow[] foundRows = dtreleasedetails.Select("ulb_name='" + (objExcelworksheet.Cells[l, 1].Value).ToString().Trim().Replace("'", "''") + "' and component_nm='" + (objExcelworksheet.Cells[l, 2].Value).ToString().Trim().Replace("'", "''") + "' and fy='" + (objExcelworksheet.Cells[l, 3].Value).ToString().Trim().Replace("'", "''") + "' and annexured_id='" + (objExcelworksheet.Cells[l, 4].Value).ToString().Trim().Replace("'", "''") + "' and go_type='" + (objExcelworksheet.Cells[l, 5].Value).ToString().Trim().Replace("'", "''") + "' and go_no='" + (objExcelworksheet.Cells[l, 6].Value).ToString().Trim().Replace("'", "''") + "'");
                                        if (foundRows.Length > 0)
                                        {
                                            ScriptManager.RegisterClientScriptBlock(this, GetType(), "alertMessage", "alert('data already exist')", true);
                                            excelPackage.Dispose();
                                            return;
                                        }
                                    }
                                    else 
                                    if ((objExcelworksheet.Cells[l, 2].Value).ToString().Trim() == "Geo Tagging" || (objExcelworksheet.Cells[l, 2].Value).ToString().Trim() == "PB" || (objExcelworksheet.Cells[l, 2].Value).ToString().Trim() == "Training" || (objExcelworksheet.Cells[l, 2].Value).ToString().Trim() == "IEC")
                                    {
                                        // dtreleasedetails is loaded once, so two identical rows
                                        // in the same file are not caught here. They reach
                                        // SaveRowToDatabase, whose check queries the database
                                        // after the earlier rows have been inserted.
                                        DataRow[] foundRows = dtreleasedetails.Select("ulb_name='" + (objExcelworksheet.Cells[l, 1].Value).ToString().Trim().Replace("'", "''") + "' and component_nm='" + (objExcelworksheet.Cells[l, 2].Value).ToString().Trim().Replace("'", "''") + "' and go_type='" + (objExcelworksheet.Cells[l, 5].Value).ToString().Trim().Replace("'", "''") + "' and go_no='" + (objExcelworksheet.Cells[l, 6].Value).ToString().Trim().Replace("'", "''") + "'");
                                        if (foundRows.Length > 0)
                                        {
                                            ScriptManager.RegisterClientScriptBlock(this, GetType(), "alertMessage", "alert('data already exist')", true);
                                            excelPackage.Dispose();
                                            return;
                                        }

                                    }
                                }



                                // Second pass: every row has passed validation, so each one is
                                // inserted in sheet order.
                                for (int l1 = 2; l1 <= j; l1++)
                                {
                                    string stringdistrict ="";
                                    string stringulbcode ="";
                                    string stringannexslno ="";


                                    DataRow[] distrowmaster = dtulb_master.Select("ulb_name='" + (objExcelworksheet.Cells[l1, 1].Value).ToString().Trim().Replace("'", "''") + "'");
                                    if (distrowmaster == null || distrowmaster.Length == 0)
                                    {
                                        ScriptManager.RegisterClientScriptBlock(this, GetType(), "alertMessage", "alert('Invalid ulb')", true);
                                        excelPackage.Dispose();
                                        return;
                                    }
                                    else
                                    {
                                        stringdistrict = distrowmaster[0]["district"].ToString().Trim();
                                        stringulbcode = distrowmaster[0]["ulb_code"].ToString().Trim();

                                    }

                                    // The annexure slno is looked up for every component. For Geo
                                    // Tagging, PB, Training and IEC there is usually no match and
                                    // it stays empty, and SaveRowToDatabase writes NULL for those
                                    // components anyway.
                                    DataRow[] foundRows = dtanexmaster.Select("ulb_name='" + (objExcelworksheet.Cells[l1, 1].Value).ToString().Trim().Replace("'", "''") + "' and fy='" + (objExcelworksheet.Cells[l1, 3].Value).ToString().Trim().Replace("'", "''") + "' and annexured_id='" + (objExcelworksheet.Cells[l1, 4].Value).ToString().Trim().Replace("'", "''") + "'");
                                    if (foundRows != null && foundRows.Length > 0)
                                    {
                                        stringannexslno = foundRows[0]["slno"].ToString().Trim();
                                    }

                                    //insert row start
                                    int m = SaveRowToDatabase(objExcelworksheet, l1, stringdistrict, stringulbcode, stringannexslno);
                                    // A row whose insert returns 0 adds its number to the list.
                                    // For example, if rows 3 and 5 fail out of six rows,
                                    // strNotImported is " 3 5" and intFlag is 3.
                                    if (m > 0) intFlag = intFlag + m; else strNotImported += " " + l1;


                                    //insert row end
                                }
                                if (strNotImported != "")
                                {
                                    // This uses its own key so that it is not dropped as a
                                    // duplicate of an 'alertMessage' block that SaveRowToDatabase
                                    // may already have registered in this request.
                                    ScriptManager.RegisterClientScriptBlock(this, GetType(), "alertNotImported", "alert('" + intFlag + " row(s) imported, row(s) not imported:" + strNotImported + "');", true);
                                }
                                else if (intFlag > 0)
                                {
                                    ScriptManager.RegisterClientScriptBlock(this, GetType(), "alertMessage", "alert('Data imported successfully')", true);

                                    excelPackage.Dispose();
                                    return;
                                }
                            }

                        }
                        else
                        {
                            ScriptManager.RegisterClientScriptBlock(this, GetType(), "alertMessage", "alert('File should be .xlsx format')", true);
                            return;
                        }
                    }
                    else
                    {
                        ScriptManager.RegisterClientScriptBlock(this, GetType(), "alertMessage", "alert('Please upload a .xlsx file')", true);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception during the upload registers a generic alert and is logged. Rows
                // inserted before the exception stay in the table.
                ScriptManager.RegisterClientScriptBlock(this, GetType(), "alertMessage", "alert('Upload failed')", true);
                clsLogWriter.writeEx(ex, this);
            }
        }
        /// <summary>
        /// Inserts one validated sheet row into release_details and returns what
        /// executeNonSelectSQL reports. It returns 0 when the row already exists or when an
        /// exception is caught and logged, and btnReport_Click reads 0 as "not imported".
        /// </summary>
        private int SaveRowToDatabase(EO.ExcelWorksheet ws, int row, string strdistrict, string stringulbcode, string strannexslno)
        {
            int intFlag = 0;

            try
            {
                DataTable dtrelease = null;

                // The database duplicate check matches on GO number and GO date, the date
                // converted by clsContant.convDate_yyymmdd. DU and ID rows must also match on fy
                // and annexure id. This key differs from the in-memory check, which uses GO type
                // instead of GO date.
                if ((ws.Cells[row, 2].Value).ToString().Trim() == "DU" || (ws.Cells[row, 2].Value).ToString().Trim() == "ID")
                {
                    string strQry = "select * from release_details where ulb_name='" + MySqlHelper.EscapeString((ws.Cells[row, 1].Value).ToString().Trim()) + "' and component_nm='" + MySqlHelper.EscapeString((ws.Cells[row, 2].Value).ToString().Trim()) + "' and fy='" + MySqlHelper.EscapeString((ws.Cells[row, 3].Value).ToString().Trim()) + "' and annexured_id='" + MySqlHelper.EscapeString((ws.Cells[row, 4].Value).ToString().Trim()) + "' and (go_no='" + MySqlHelper.EscapeString((ws.Cells[row, 6].Value).ToString().Trim()) + "' and go_date='" + MySqlHelper.EscapeString(clsContant.convDate_yyymmdd((ws.Cells[row, 7].Value).ToString().Trim())) + "')";
                    dtrelease = objDataTransaction.SelectDataTable(strQry);
                }
                else
                {
                    string strQry = "select * from release_details where ulb_name='" + MySqlHelper.EscapeString((ws.Cells[row, 1].Value).ToString().Trim()) + "' and component_nm='" + MySqlHelper.EscapeString((ws.Cells[row, 2].Value).ToString().Trim()) + "' and (go_no='" + MySqlHelper.EscapeString((ws.Cells[row, 6].Value).ToString().Trim()) + "' and go_date='" + MySqlHelper.EscapeString(clsContant.convDate_yyymmdd((ws.Cells[row, 7].Value).ToString().Trim())) + "')";
                    dtrelease = objDataTransaction.SelectDataTable(strQry);
                }
                if (dtrelease.Rows.Count > 0)
                {
                    // Registered under 'alertMessage', so only the first such alert in a request
                    // is kept.
                    ScriptManager.RegisterClientScriptBlock(this, GetType(), "alertMessage", "alert('Record already exist');", true);
                    return intFlag;
                }
                DataTable dtmax = new DataTable();
                string strslno = "";

                // The next serial number is the largest numeric slno plus one, left-padded with
                // zeros to ten digits. For example, a maximum of 41 gives "0000000042".
                dtmax = objDataTransaction.SelectDataTable("SELECT MAX(CAST(slno AS UNSIGNED)) AS totrec FROM release_details");
                if (dtmax != null)
                {
                    // MAX over an empty table gives NULL, which comes back as an empty string.
                    // Setting it to 0 makes the first row "0000000001".
                    if (dtmax.Rows[0]["totrec"].ToString() == "")
                    {
                        dtmax.Rows[0]["totrec"] = 0;
                    }
                    strslno = (int.Parse(dtmax.Rows[0]["totrec"].ToString()) + 1).ToString();
                    strslno = "0000000000".Substring(0, "0000000000".Length - strslno.Length) + strslno;

                }
                TimeZoneInfo timeZoneInfo = TimeZoneInfo.FindSystemTimeZoneById("India Standard Time");
                string strCurdt = TimeZoneInfo.ConvertTimeFromUtc(DateTime.UtcNow, timeZoneInfo).ToString("yyyy-MM-dd HH:mm:ss");

                string strQry1 = "";

                string strgono = "";

                // In the GO number, single quotes and backslashes are removed, not escaped, so the
                // stored value can differ from the sheet text.
                strgono = (ws.Cells[row, 6].Value).ToString().Trim().Replace("'", "").Trim();

                strgono = strgono.Replace(@"\", string.Empty);

                string strSQL = "";
                if ((ws.Cells[row, 2].Value).ToString().Trim() == "DU" || (ws.Cells[row, 2].Value).ToString().Trim() == "ID")
                {
                    strSQL = "Insert into release_details(slno,district,ulb_code,ulb_name,component_nm,fy,slno_anexmaster,annexured_id,go_type,go_no,go_date,go_amt,ins_dt) values(";
                    strSQL += "'" + strslno.Trim() + "',";
                    strSQL += "'" + strdistrict + "',";
                    // ulb_code comes from ulb_master and is inserted without quotes, so it has to
                    // be numeric text.
                    strSQL += "" + stringulbcode + ",";

                    strSQL += "'" + MySqlHelper.EscapeString((ws.Cells[row, 1].Value).ToString().Trim().Replace("'", "")) + "',";
                    strSQL += "'" + (ws.Cells[row, 2].Value).ToString().Trim() + "',";
                    strSQL += "'" + MySqlHelper.EscapeString((ws.Cells[row, 3].Value).ToString().Trim().Replace("'", "")) + "',";
                    // slno_anexmaster holds the annexure_master slno found in btnReport_Click, not
                    // the annexure id text that follows.
                    strSQL += "'" + strannexslno + "',";
                    strSQL += "'" + MySqlHelper.EscapeString((ws.Cells[row, 4].Value).ToString().Trim().Replace("'", "")) + "',";
                    strSQL += "'" + MySqlHelper.EscapeString((ws.Cells[row, 5].Value).ToString().Trim().Replace("'", "")) + "',";

                    strSQL += "'" + strgono + "',";
                    // Substring(0, 10) relies on the first pass having rewritten the date as
                    // exactly ten characters of dd/MM/yyyy.
                    strSQL += "'" + clsContant.convDate_yyymmdd((ws.Cells[row, 7].Value).ToString().Trim().Substring(0, 10)) + "',";
                    // The amount is inserted unquoted, as the invariant number text written back
                    // during validation.
                    strSQL += "" + (ws.Cells[row, 8].Value).ToString().Trim() + ",";
                    strSQL += "'" + strCurdt.ToString() + "')";
                }
                else
                {
                    strSQL = "Insert into release_details(slno,district,ulb_code,ulb_name,component_nm,fy,slno_anexmaster,annexured_id,go_type,go_no,go_date,go_amt,ins_dt) values(";
                    strSQL += "'" + strslno.Trim() + "',";
                    strSQL += "'" + strdistrict + "',";
                    strSQL += "" + stringulbcode + ",";

                    strSQL += "'" + MySqlHelper.EscapeString((ws.Cells[row, 1].Value).ToString().Trim().Replace("'", "")) + "',";
                    strSQL += "'" + (ws.Cells[row, 2].Value).ToString().Trim() + "',";
                    // Geo Tagging, PB, Training and IEC rows store NULL for fy, slno_anexmaster
                    // and annexured_id, so the strannexslno argument is not used on this path.
                    strSQL += "NULL,";
                    strSQL += "NULL,";
                    strSQL += "NULL,";
                    strSQL += "'" + MySqlHelper.EscapeString((ws.Cells[row, 5].Value).ToString().Trim().Replace("'", "")) + "',";

                    strSQL += "'" + strgono + "',";
                    strSQL += "'" + clsContant.convDate_yyymmdd((ws.Cells[row, 7].Value).ToString().Trim().Substring(0, 10)) + "',";
                    strSQL += "" + (ws.Cells[row, 8].Value).ToString().Trim() + ",";
                    strSQL += "'" + strCurdt.ToString() + "')";
                }
                int intResult = objDataTransaction.executeNonSelectSQL(strSQL);
                intFlag = intResult;

                return intFlag;
            }
            catch (Exception ex)
            {
                clsLogWriter.writeEx(ex, this);
                return intFlag;
            }
        }
        /// <summary>
        /// Signs out of forms authentication, clears the three session keys the pages read, ends
        /// the session and sends the user to the login page.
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
                HttpContext context = HttpContext.Current;
                // Passing false lets the request finish instead of ending it at once, so no
                // exception reaches the catch from this redirect.
                Response.Redirect("~/default.aspx", false);
            }
            catch (Exception ex)
            {
                clsLogWriter.writeEx(ex, this);
            }
        }      

        /// <summary>
        /// Reorders fixed-position dd/MM/yyyy text into yyyy/MM/dd, taking the year from characters
        /// 6 to 9, the month from 3 to 4 and the day from 0 to 1. Input shorter than ten characters
        /// throws, and the exception is logged and the input is returned unchanged.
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
        /// of the third part to drop any time, and swaps the first two parts. For example,
        /// "1/2/yyyy 10:00" becomes "02/01/yyyy".
        /// </summary>
        protected string LocalDateTime(object strDateTime)
        {
            // The argument must not be null, because ToString runs before the try. Any later
            // failure, such as fewer than three parts, returns the plain ToString text.
            string strValue = strDateTime.ToString();
            try
            {
                string[] arryValue = strValue.Split('/');
                if (arryValue[0].Length == 1)
                {
                    arryValue[0] = "0" + arryValue[0];
                }
                if (arryValue[1].Length == 1)
                {
                    arryValue[1] = "0" + arryValue[1];
                }
                arryValue[2] = arryValue[2].Substring(0, 4);
                strValue = arryValue[1] + "/" + arryValue[0] + "/" + arryValue[2];
                return strValue;
            }
            catch (Exception ex)
            {
                return strValue;
            }
        }

        /// <summary>
        /// Pads the first two '/'-separated parts the same way as LocalDateTime and writes them
        /// after the year. For example, "1/2/yyyy 10:00" becomes "yyyy-01-02", and input with fewer
        /// than three parts is returned as its ToString text.
        /// </summary>
        protected string DatabaseDateTime(object strDateTime)
        {
            string strValue = strDateTime.ToString();
            try
            {
                string[] arryValue = strValue.Split('/');
                if (arryValue[0].Length == 1)
                {
                    arryValue[0] = "0" + arryValue[0];
                }
                if (arryValue[1].Length == 1)
                {
                    arryValue[1] = "0" + arryValue[1];
                }
                arryValue[2] = arryValue[2].Substring(0, 4);
                strValue = arryValue[2] + "-" + arryValue[0] + "-" + arryValue[1];
                return strValue;
            }
            catch (Exception ex)
            {
                return strValue;
            }
        }
    }
}
