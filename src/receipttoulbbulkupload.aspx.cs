/*
 * Serves a page for bulk-loading GO receipt rows from an .xlsx upload into the receipt_details
 * table, and offers the matching header-only template as a download. Page_Load checks the session,
 * opens the database connections and sets link visibility by role. btnReport_Click saves the
 * upload to disk, checks its shape and headers, and validates every row against ulb_master,
 * annexure_master and receipt_details held in memory. Only when all rows pass does it call
 * SaveRowToDatabase once per row. That method rechecks the database for a duplicate, works out the
 * next slno and inserts the row. Any row the method cannot insert is counted and listed in a
 * summary alert.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using MySql.Data.MySqlClient;
using System.IO;
using System.Data.OleDb;
using System.Drawing;
using System.Security.Cryptography;
using System.Globalization;
using OfficeOpenXml;

namespace evberex
{
    public partial class receipttoulbbulkupload : System.Web.UI.Page
    {
        # region "global declaration"
        public string strCurVaccin = "";
        public string strCurCode = "";
        public string strGpId, strFileNm;
        public string strChildId, strChldCatg, strCategory, strChildNew;
        private int intFlag = 0;
        # endregion

        # region "Events"

        /// <summary>
        /// Each page instance gets its own data object; Page_Load opens its connections, and the
        /// click handlers run after Page_Load in the page life cycle, so they can use it straight
        /// away.
        /// </summary>
        private DbTransactionUsingPooling objDataTransaction = new DbTransactionUsingPooling();
        protected void Page_Load(object sender, EventArgs e)
        {
            // With no logged-in name the request goes to the login page, and passing true ends the
            // response there, so the lines below never read a null session value.
            if (Session["name"] == null)
            {
                Response.Redirect("~/Account/Login.aspx", true);
            }

            // This runs on every request, postbacks included, because the upload handler queries
            // through this object later in the same request.
            objDataTransaction.createDbConnections();

            lblUser.Text = Session["name"].ToString();
            // The role-based link setup only runs on the first load; on postbacks the visibility
            // comes back from view state.
            if (!(IsPostBack))
            {
                HttpContext context = HttpContext.Current;
                clsContant.intTempSlNo = 1;

                // Administrators get all eight links. ULB users get only A557 and A4. For any
                // other role the markup defaults stand.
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

        /// <summary>
        /// Builds a one-sheet workbook in memory that holds only the header row, and streams it to
        /// the browser as an attachment.
        /// </summary>
        protected void lnkbtnTemplateDownload_Click(object sender, EventArgs e)
        {
            try
            {
                // Creating package object
                using (ExcelPackage package = new ExcelPackage())
                {
                    // Adding template info as new worksheet in the package
                    ExcelWorksheet ws = package.Workbook.Worksheets.Add("Bulk GO upload");
                    TimeZoneInfo indianZone = TimeZoneInfo.FindSystemTimeZoneById("India Standard Time");
                    string strdtTime = TimeZoneInfo.ConvertTimeFromUtc(DateTime.UtcNow, indianZone).ToString("dd/MM/yyyy HH:mm:ss");

                    string strtime = strdtTime.Trim().Substring(10);
                    strdtTime = strdtTime.Trim().Substring(0, 10);

                    //cell height
                    int nrow = 1; // height row
                    int nCell = 1;// height cell


                    ws.Column(1).Width = 40;
                    ws.Column(2).Width = 18;
                    ws.Column(3).Width = 17;
                    ws.Column(4).Width = 28;
                    ws.Column(5).Width = 16;
                    ws.Column(6).Width = 42;
                    ws.Column(7).Width = 13.14;
                    ws.Column(8).Width = 14;
                    // These eight headers are the exact strings btnReport_Click checks in row 1,
                    // so a change here must be matched there.
                    ws.Cells[1, 1].Value = "ulb";
                    ws.Cells[1, 2].Value = "component";
                    ws.Cells[1, 3].Value = "fy";
                    ws.Cells[1, 4].Value = "annexure id";
                    ws.Cells[1, 5].Value = "source of fund";
                    ws.Cells[1, 6].Value = "go no";
                    ws.Cells[1, 7].Value = "go date";
                    ws.Cells[1, 8].Value = "go amount";

                    //font stle as times new roman,size=12
                    var border1 = ws.Cells[1, 1, nrow, 9]; // rang of cell base border
                    var font1 = border1.Style.Font; //font function
                    // The font range runs through column 9, one column past the last header.
                    font1.SetFromFont(new Font("Times New Roman", 12));


                    ws.Protection.IsProtected = false;
                    ws.Protection.AllowSelectLockedCells = false;



                    // Clearing first keeps any page output already buffered out of the file bytes.
                    Response.Clear();
                    Response.AddHeader("content-disposition", "attachment;  filename=Receipt Template_Bulk GO upload.xlsx");
                    Response.ContentType = "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet";
                    Response.BinaryWrite(package.GetAsByteArray());
                    Response.Flush();
                    // SuppressContent stops the page markup from being appended after the workbook
                    // bytes before the response ends.
                    Response.SuppressContent = true;
                    Response.End();

                }
            }
            catch (Exception ex)
            {
                // Failures are only logged; the user gets no alert from this handler.
                clsLogWriter.writeEx(ex, this);
            }

        }

        /// <summary>
        /// Handles the upload in two passes over rows 2..rowCount. The first pass validates every
        /// row and stops the whole upload with an alert at the first problem, so no row is inserted
        /// unless all rows pass. The second pass inserts row by row through SaveRowToDatabase. It
        /// then reports either a plain success or a count plus the row numbers that failed. If no
        /// file is attached, nothing happens and no alert is shown.
        /// </summary>
        protected void btnReport_Click(object sender, EventArgs e)
        {
            try
            {
                int imported = 0;
                string strNotImported = "";
                if (FileUploadDocument.HasFile)// check file availabilty
                {

                    clsLogWriter.writeExMsg("File attached", this);
                    HttpPostedFile file = FileUploadDocument.PostedFile;

                    int nfilesize = file.ContentLength;
                    string filename = file.FileName;

                    // A file with an empty name gets the "Please upload" alert at the end of this
                    // block.
                    if (filename != string.Empty)
                    {
                        //asigned current indian timezone to variable
                        TimeZoneInfo indianZone = TimeZoneInfo.FindSystemTimeZoneById("India Standard Time");
                        string strDLLastRun = TimeZoneInfo.ConvertTimeFromUtc(System.DateTime.UtcNow, indianZone).ToString("yyyy-MM-dd HH:mm:ss");


                        //getting file extension
                        string extension = System.IO.Path.GetExtension(filename).ToLower();
                        // Only the lower-cased extension is checked; the content is not inspected
                        // before EPPlus opens it.
                        if (extension == ".xlsx")
                        {

                            // The stored name follows the pattern yyyy_MM_dd_HH_mm_ss_ followed by
                            // 32 hex digits. Spaces, colons and dashes become underscores, and the
                            // GUID suffix keeps two uploads in the same second from overwriting
                            // each other.
                            string filname = strDLLastRun.ToString().Replace(" ", "_");
                            filname = filname.Replace(":", "_");
                            filname = filname.Replace("-", "_") + "_" + Guid.NewGuid().ToString("N");

                            //saving as excel file
                            file.SaveAs(Server.MapPath("~/uploadfile") + "\\" + filname + ".xlsx");
                            // The saved copy on disk is what gets parsed, not the posted stream.
                            FileInfo excelFile = new FileInfo(Server.MapPath("~/uploadfile") + "\\" + filname + ".xlsx");


                            // Cell values rewritten below change only this in-memory package. Save
                            // is never called, so the file on disk keeps what the user uploaded.
                            using (ExcelPackage excelPackage = new ExcelPackage(excelFile))
                            {
                                // Assuming the excel file has only one worksheet
                                ExcelWorksheet excelWorksheet = excelPackage.Workbook.Worksheets[1];

                                // Get the column and row count of the worksheet
                                int columnCount = excelWorksheet.Dimension.End.Column;
                                int rowCount = excelWorksheet.Dimension.End.Row;
                                // The used range must end at column 9 to pass. For example, an end
                                // column of 9 becomes 8 and passes, while a sheet whose cells end
                                // at column 8 becomes 7 and is rejected as a column mismatch.
                                columnCount = columnCount - 1;
                                // valid column count
                                if (columnCount != 8)
                                {
                                    ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "alertMessage", "alert('Column mismatch')", true);
                                    excelPackage.Dispose();
                                    return;
                                }
                                // Row 1 is the header, so at least one data row is needed. After
                                // that, each of the eight header cells must equal the template
                                // text exactly once trimmed, case included.
                                if (rowCount < 2)
                                {
                                    ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "alertMessage", "alert('No Row present')", true);
                                    excelPackage.Dispose();
                                    return;
                                }

                                //  header check
                                if (Convert.ToString(excelWorksheet.Cells[1, 1].Value).Trim() != "ulb")
                                {
                                    ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "alertMessage", "alert('Header mismatch')", true);
                                    excelPackage.Dispose();
                                    return;
                                }
                                if (Convert.ToString(excelWorksheet.Cells[1, 2].Value).Trim() != "component")
                                {
                                    ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "alertMessage", "alert('Header mismatch')", true);
                                    excelPackage.Dispose();
                                    return;
                                }
                                if (Convert.ToString(excelWorksheet.Cells[1, 3].Value).Trim() != "fy")
                                {
                                    ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "alertMessage", "alert('Header mismatch')", true);
                                    excelPackage.Dispose();
                                    return;
                                }
                                if (Convert.ToString(excelWorksheet.Cells[1, 4].Value).Trim() != "annexure id")
                                {
                                    ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "alertMessage", "alert('Header mismatch')", true);
                                    excelPackage.Dispose();
                                    return;
                                }
                                if (Convert.ToString(excelWorksheet.Cells[1, 5].Value).Trim() != "source of fund")
                                {
                                    ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "alertMessage", "alert('Header mismatch')", true);
                                    excelPackage.Dispose();
                                    return;
                                }
                                if (Convert.ToString(excelWorksheet.Cells[1, 6].Value).Trim() != "go no")
                                {
                                    ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "alertMessage", "alert('Header mismatch')", true);
                                    excelPackage.Dispose();
                                    return;
                                }
                                if (Convert.ToString(excelWorksheet.Cells[1, 7].Value).Trim() != "go date")
                                {
                                    ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "alertMessage", "alert('Header mismatch')", true);
                                    excelPackage.Dispose();
                                    return;
                                }
                                if (Convert.ToString(excelWorksheet.Cells[1, 8].Value).Trim() != "go amount")
                                {
                                    ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "alertMessage", "alert('Header mismatch')", true);
                                    excelPackage.Dispose();
                                    return;
                                }


                                // The three tables are loaded once, whole, and searched in memory
                                // with DataTable.Select for every row. Receipt rows inserted later
                                // in this request are not in receiptdt.
                                string ulbstr = "select * from ulb_master";
                                DataTable ulbdt = new DataTable();
                                ulbdt = objDataTransaction.SelectDataTable(ulbstr);

                                string annexstr = "select * from annexure_master";
                                DataTable annexdt = new DataTable();
                                annexdt = objDataTransaction.SelectDataTable(annexstr);


                                string receiptstr = "select * from receipt_details";
                                DataTable receiptdt = new DataTable();
                                receiptdt = objDataTransaction.SelectDataTable(receiptstr);


                                // validation for field blank
                                for (int row = 2; row <= rowCount; row++) 
                                {
                                    //import rows

                                    for (int col = 1; col <= 8; col++)
                                    {
                                        // A cell counts as blank if its value is null or converts
                                        // to an empty string; one such cell in columns 1–8 rejects
                                        // the whole file.
                                        if (string.IsNullOrEmpty(Convert.ToString(excelWorksheet.Cells[row, col].Value)))
                                        {
                                            ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "alertMessage", "alert('Blank or Empty Cell')", true);
                                            excelPackage.Dispose();
                                            return;
                                        }

                                        // A GO date may arrive as an Excel serial number, a
                                        // DateTime or text. The first two are turned into
                                        // dd/MM/yyyy text, and only the part before the first
                                        // space is parsed. For example, a DateTime value with a
                                        // time part becomes dd/MM/yyyy text, and text with a
                                        // trailing time keeps just its date token.
                                        if (col ==7)
                                        {
                                            string format = "dd/MM/yyyy";
                                            object goDate = excelWorksheet.Cells[row, col].Value;
                                            // FromOADate turns an Excel date serial into a
                                            // DateTime.
                                            if (goDate is double) goDate = DateTime.FromOADate((double)goDate);
                                            if (goDate is DateTime) goDate = ((DateTime)goDate).ToString(format, CultureInfo.InvariantCulture);

                                            //checking date format; a one-digit day or month is taken too
                                            if (DateTime.TryParseExact(goDate.ToString().Trim().Split(' ')[0], new[] { format, "d/M/yyyy" }, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime dateValue))
                                            {
                                                // The import below reads the date back as dd/MM/yyyy text.
                                                excelWorksheet.Cells[row, col].Value = dateValue.ToString(format, CultureInfo.InvariantCulture);
                                            }
                                            else
                                            {
                                                ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "alertMessage", "alert('Invalid GO Date')", true);
                                                excelPackage.Dispose();
                                                return;
                                            }
                                        }
                                        if (col == 8)
                                        {                                           

                                            // The parse uses the current culture, then the value
                                            // is written back in invariant form. For example, a
                                            // cell holding 1500.5 is stored back as the text
                                            // "1500.5", which SaveRowToDatabase places unquoted in
                                            // the INSERT as go_amt.
                                            if (double.TryParse(excelWorksheet.Cells[row, col].Value.ToString(), out double dValue) && !double.IsNaN(dValue) && !double.IsInfinity(dValue))
                                            {
                                                // The insert below takes the amount as it stands, so it is written back
                                                // as a plain number.
                                                excelWorksheet.Cells[row, col].Value = dValue.ToString(CultureInfo.InvariantCulture);
                                            }
                                            else
                                            {
                                                if (int.TryParse(excelWorksheet.Cells[row, col].Value.ToString(), out int iValue))
                                                {

                                                }
                                                else
                                                {
                                                    ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "alertMessage", "alert('Invalid GO Amount')", true);
                                                    excelPackage.Dispose();
                                                    return;
                                                }
                                            }
                                        }
                                    }

                                    // ULB names are matched exactly after trimming. Single quotes
                                    // are doubled because DataTable.Select takes a filter
                                    // expression with quoted literals.
                                    string str_district = "", str_ulbcode = "", str_annexslno = "";


                                    var ulb1 = ulbdt.Select("ulb_name='" + excelWorksheet.Cells[row, 1].Value.ToString().Trim().Replace("'", "''") + "'");
                                    if (ulb1 == null || ulb1.Length == 0)
                                    {
                                        ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "alertMessage", "alert('Invalid ulb')", true);
                                        excelPackage.Dispose();
                                        return;
                                    }
                                    else
                                    {
                                        str_district = ulb1[0]["district"].ToString().Trim();
                                        str_ulbcode = ulb1[0]["ulb_code"].ToString().Trim();
                                    }

                                    // Component names are case-sensitive. DU and ID must match an
                                    // annexure row on ulb, fy and annexure id. Only Geo Tagging,
                                    // PB, Training and IEC are accepted without that match, and
                                    // anything else is rejected.
                                    if (excelWorksheet.Cells[row, 2].Value.ToString().Trim() == "DU" || excelWorksheet.Cells[row, 2].Value.ToString().Trim() == "ID")
                                    {
                                        var annex1 = annexdt.Select("ulb_name='" + excelWorksheet.Cells[row, 1].Value.ToString().Trim().Replace("'", "''") + "' and fy='" + excelWorksheet.Cells[row, 3].Value.ToString().Trim().Replace("'", "''") + "' and annexured_id='" + excelWorksheet.Cells[row, 4].Value.ToString().Trim().Replace("'", "''") + "'");
                                        if (annex1 == null || annex1.Length == 0)
                                        {
                                            ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "alertMessage", "alert('Invalid fy or annexure id')", true);
                                            excelPackage.Dispose();
                                            return;
                                        }
                                        else
                                        {
                                            str_annexslno = annex1[0]["slno"].ToString().Trim();
                                        }

                                    }
                                    else
                                    {
                                        if (excelWorksheet.Cells[row, 2].Value.ToString().Trim() != "Geo Tagging" && excelWorksheet.Cells[row, 2].Value.ToString().Trim() != "PB" && excelWorksheet.Cells[row, 2].Value.ToString().Trim() != "Training" && excelWorksheet.Cells[row, 2].Value.ToString().Trim() != "IEC")
                                        {
                                            ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "alertMessage", "alert('Invalid component')", true);
                                            excelPackage.Dispose();
                                            return;
                                        }
                                    }

                                    //checking existing data while upload

                                    if (excelWorksheet.Cells[row, 2].Value.ToString().Trim() == "DU" || excelWorksheet.Cells[row, 2].Value.ToString().Trim() == "ID")
                                    {
                                        // For DU and ID a duplicate is the same ulb, component,
                                        // fy, annexure id, source of fund and GO number already in
                                        // receipt_details. The GO date is not part of this match.
                                        var receipt1 = receiptdt.Select("ulb_name='" + excelWorksheet.Cells[row, 1].Value.ToString().Trim().Replace("'", "''") + "' and component_nm='" + excelWorksheet.Cells[row, 2].Value.ToString().Trim().Replace("'", "''") + "' and fy='" + excelWorksheet.Cells[row, 3].Value.ToString().Trim().Replace("'", "''") + "' and annexured_id='" + excelWorksheet.Cells[row, 4].Value.ToString().Trim().Replace("'", "''") + "' and go_type='" + excelWorksheet.Cells[row, 5].Value.ToString().Trim().Replace("'", "''") + "' and go_no='" + excelWorksheet.Cells[row, 6].Value.ToString().Trim().Replace("'", "''") + "'");
                                        if (receipt1.Length > 0)
                                        {
                                            ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "alertMessage", "alert('data already exist')", true);
                                            excelPackage.Dispose();
                                            return;
                                        }

                                    }
                                    else
                                    {
                                        if (excelWorksheet.Cells[row, 2].Value.ToString().Trim() == "Geo Tagging" || excelWorksheet.Cells[row, 2].Value.ToString().Trim() == "PB" || excelWorksheet.Cells[row, 2].Value.ToString().Trim() == "Training" || excelWorksheet.Cells[row, 2].Value.ToString().Trim() == "IEC")
                                        {
                                            // For the other four components, fy and annexure id
                                            // are left out of the duplicate match, since those
                                            // columns are stored as NULL for them.
                                            var receipt1 = receiptdt.Select("ulb_name='" + excelWorksheet.Cells[row, 1].Value.ToString().Trim().Replace("'", "''") + "' and component_nm='" + excelWorksheet.Cells[row, 2].Value.ToString().Trim().Replace("'", "''") + "' and go_type='" + excelWorksheet.Cells[row, 5].Value.ToString().Trim().Replace("'", "''") + "' and go_no='" + excelWorksheet.Cells[row, 6].Value.ToString().Trim().Replace("'", "''") + "'");
                                            if (receipt1.Length > 0)
                                            {
                                                ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "alertMessage", "alert('data already exist')", true);
                                                excelPackage.Dispose();
                                                return;
                                            }
                                        }
                                    }

                                }
                                // validations over


                                for (int row = 2; row <= rowCount; row++) //import rows
                                {
                                    // The second pass repeats the ULB lookup to get the district
                                    // and ulb_code for the insert. The data has not changed since
                                    // the first pass, so this branch finds the same row.
                                    string str_district = "", str_ulbcode = "", str_annexslno = "";


                                    var ulb1 = ulbdt.Select("ulb_name='" + excelWorksheet.Cells[row, 1].Value.ToString().Trim().Replace("'", "''") + "'");
                                    if (ulb1 == null || ulb1.Length == 0)
                                    {
                                        ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "alertMessage", "alert('Invalid ulb')", true);
                                        excelPackage.Dispose();
                                        return;
                                    }
                                    else
                                    {
                                        str_district = ulb1[0]["district"].ToString().Trim();
                                        str_ulbcode = ulb1[0]["ulb_code"].ToString().Trim();
                                    }



                                    // Here the annexure match is optional. For DU and ID it was
                                    // already required in the first pass. For the other
                                    // components, a value found here goes unused, because their
                                    // insert writes NULL for slno_anexmaster.
                                    var annex1 = annexdt.Select("ulb_name='" + excelWorksheet.Cells[row, 1].Value.ToString().Trim().Replace("'", "''") + "' and fy='" + excelWorksheet.Cells[row, 3].Value.ToString().Trim().Replace("'", "''") + "' and annexured_id='" + excelWorksheet.Cells[row, 4].Value.ToString().Trim().Replace("'", "''") + "'");
                                    if (annex1 != null && annex1.Length > 0)
                                    {
                                        str_annexslno = annex1[0]["slno"].ToString().Trim();
                                    }


                                    // Two identical rows in one sheet both pass the in-memory
                                    // duplicate check. In the live check inside SaveRowToDatabase,
                                    // the second row then finds the first one, so it is listed as
                                    // not imported.
                                    int rtn = SaveRowToDatabase(excelWorksheet, row, str_district, str_ulbcode, str_annexslno);
                                    // Each row either adds its return value to imported or appends
                                    // its row number. For example, rows 2..4 with row 3 failing
                                    // give imported = 2 and strNotImported = " 3".
                                    if (rtn > 0) imported += rtn; else strNotImported += " " + row;
                                }
                                if (strNotImported != "")
                                {
                                    // This uses its own script key because SaveRowToDatabase may
                                    // already have registered "alertMessage". ASP.NET ignores a
                                    // second block under the same type and key, so a reused key
                                    // would drop this summary.
                                    ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "alertNotImported", "alert('" + imported + " row(s) imported, row(s) not imported:" + strNotImported + "');", true);
                                }
                                else if (imported > 0)
                                {
                                    // If a row's "Record already exist" alert was registered under
                                    // the same key, strNotImported is non-empty and this branch is
                                    // not reached, so the two never clash.
                                    ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "alertMessage", "alert('Data imported successfully')", true);
                                    excelPackage.Dispose();
                                    return;
                                }
                            }
                        }
                        else
                        {
                            // Any extension other than .xlsx ends the handler here, before the
                            // file is saved.
                            ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "alertMessage", "alert('File should be .xlsx format')", true);
                            return;
                        }
                    }
                    else
                    {
                        ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "alertMessage", "alert('Please upload a .xlsx file')", true);
                    }

                }
            }
            catch (Exception ex)
            {
                // Any exception during validation or import, including from EPPlus or the
                // database, shows this generic alert, and the details are logged. Rows inserted
                // before the exception stay inserted.
                ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "alertMessage", "alert('Upload failed')", true);
                clsLogWriter.writeEx(ex, this);
            }
        }
        /// <summary>
        /// Inserts one already-validated worksheet row and returns the value from
        /// executeNonSelectSQL, or 0 when a matching receipt already exists or any step throws. The
        /// caller treats a return of 0 or less as a failed row. The existence check reads the
        /// database live, so it sees rows inserted earlier in the same upload.
        /// </summary>
        private int SaveRowToDatabase(ExcelWorksheet ws, int row, string strdistrict, string stringulbcode, string strannexslno)
        {
            int imported = 0;
            try
            {
                DataTable existing_dt = null;
                if (ws.Cells[row, 2].Value.ToString().Trim() == "DU" || ws.Cells[row, 2].Value.ToString().Trim() == "ID")
                {
                    // Unlike the in-memory check, this query also matches the GO date through
                    // clsContant.convDate_yyymmdd, but leaves out go_type. Values are escaped with
                    // MySqlHelper.EscapeString before being joined into the SQL text.
                    string strExistingData = "select * from receipt_details where ulb_name='" + MySqlHelper.EscapeString(ws.Cells[row, 1].Value.ToString().Trim()) + "' and component_nm='" + MySqlHelper.EscapeString(ws.Cells[row, 2].Value.ToString().Trim()) + "' and fy='" + MySqlHelper.EscapeString(ws.Cells[row, 3].Value.ToString().Trim()) + "' and annexured_id='" + MySqlHelper.EscapeString(ws.Cells[row, 4].Value.ToString().Trim()) + "' and (go_no='" + MySqlHelper.EscapeString(ws.Cells[row, 6].Value.ToString().Trim()) + "' and go_date='" + MySqlHelper.EscapeString(clsContant.convDate_yyymmdd(ws.Cells[row, 7].Value.ToString().Trim())) + "')";
                    existing_dt = objDataTransaction.SelectDataTable(strExistingData);
                }
                else
                {
                    // For the four components without an annexure, only ulb, component, GO number
                    // and GO date are matched.
                    string strExistingData = "select * from receipt_details where ulb_name='" + MySqlHelper.EscapeString(ws.Cells[row, 1].Value.ToString().Trim()) + "' and component_nm='" + MySqlHelper.EscapeString(ws.Cells[row, 2].Value.ToString().Trim()) + "' and (go_no='" + MySqlHelper.EscapeString(ws.Cells[row, 6].Value.ToString().Trim()) + "' and go_date='" + MySqlHelper.EscapeString(clsContant.convDate_yyymmdd(ws.Cells[row, 7].Value.ToString().Trim())) + "')";
                    existing_dt = objDataTransaction.SelectDataTable(strExistingData);
                }
                if (existing_dt.Rows.Count > 0)
                {
                    // The alert uses the shared "alertMessage" key. The handler's summary then
                    // uses a different key, so both messages reach the browser.
                    ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "alertMessage", "alert('Record already exist');", true);
                    return imported;
                }

                //slno calculate

                DataTable dt = new DataTable();
                string strslnonew = "";
                // The next serial number comes from the numeric maximum of slno across the whole
                // table. CAST keeps the zero-padded text ordering numeric.
                dt = objDataTransaction.SelectDataTable("SELECT MAX(CAST(slno AS UNSIGNED)) AS totrec FROM receipt_details");
                if (dt != null)
                {
                    // On an empty table MAX returns NULL and reads as an empty string, so it is
                    // replaced with 0 and the first slno becomes 1.
                    if (dt.Rows[0]["totrec"].ToString() == "")
                        dt.Rows[0]["totrec"] = 0;

                    strslnonew = (int.Parse(dt.Rows[0]["totrec"].ToString()) + 1).ToString();
                    // Left-pads to ten digits. For example, a maximum of 41 gives 42 and then
                    // "0000000042". A number longer than ten digits makes the Substring length
                    // negative; that throws, and the row returns 0.
                    strslnonew = "0000000000".Substring(0, "0000000000".Length - (strslnonew).Length) + strslnonew;

                }

                // ins_dt is stamped in India Standard Time, independent of the server's own zone.
                TimeZoneInfo indianZone = TimeZoneInfo.FindSystemTimeZoneById("India Standard Time");
                string strDLLastRun = TimeZoneInfo.ConvertTimeFromUtc(System.DateTime.UtcNow, indianZone).ToString("yyyy-MM-dd HH:mm:ss");

                string strGoNo = "";
                // Single quotes and backslashes are removed from the GO number, not escaped, so
                // the stored go_no drops those characters.
                strGoNo = ws.Cells[row, 6].Value.ToString().Trim().Replace("'","").Trim();  
                strGoNo = strGoNo.Replace("\\","");
                string strQry = "";
                // DU and ID rows fill fy, slno_anexmaster and annexured_id. The other components
                // get NULL in those three columns.
                if (ws.Cells[row, 2].Value.ToString().Trim() == "DU" || ws.Cells[row, 2].Value.ToString().Trim() == "ID")
                {
                    strQry = "Insert into receipt_details(slno,district,ulb_code,ulb_name,component_nm,fy,slno_anexmaster,annexured_id,go_type,go_no,go_date,go_amt,ins_dt) values(";
                    strQry = strQry + "'" + strslnonew.Trim() + "',";
                    strQry = strQry + "'" + strdistrict + "',";
                    // ulb_code goes in unquoted, so it is taken as a numeric literal.
                    strQry = strQry + stringulbcode + ",";
                    strQry = strQry + "'" + MySqlHelper.EscapeString(ws.Cells[row, 1].Value.ToString().Trim().Replace("'", "")) + "',";
                    // The component is written unescaped. By this point it can only be one of the
                    // six names the validation pass accepts.
                    strQry = strQry + "'" + ws.Cells[row, 2].Value.ToString().Trim() + "',";
                    strQry = strQry + "'" + MySqlHelper.EscapeString(ws.Cells[row, 3].Value.ToString().Trim().Replace("'", "")) + "',";
                    strQry = strQry + "'" + strannexslno + "',";
                    strQry = strQry + "'" + MySqlHelper.EscapeString(ws.Cells[row, 4].Value.ToString().Trim().Replace("'", "")) + "',";
                    strQry = strQry + "'" + MySqlHelper.EscapeString(ws.Cells[row, 5].Value.ToString().Trim().Replace("'", "")) + "',";
                    strQry = strQry + "'" + strGoNo + "',";
                    // The validation pass rewrote this cell as dd/MM/yyyy text, exactly ten
                    // characters, so Substring(0, 10) keeps the whole date.
                    strQry = strQry + "'" + clsContant.convDate_yyymmdd(ws.Cells[row, 7].Value.ToString().Trim().Substring(0, 10)) + "',";
                    // The amount is unquoted; it is the invariant-culture number text written back
                    // during validation.
                    strQry = strQry + ws.Cells[row, 8].Value.ToString().Trim() + ",";
                    strQry = strQry + "'" + strDLLastRun.ToString() + "')";
                }
                else
                {
                    strQry = "Insert into receipt_details(slno,district,ulb_code,ulb_name,component_nm,fy,slno_anexmaster,annexured_id,go_type,go_no,go_date,go_amt,ins_dt) values(";
                    strQry = strQry + "'" + strslnonew.Trim() + "',";
                    strQry = strQry + "'" + strdistrict + "',";
                    strQry = strQry + stringulbcode + ",";
                    strQry = strQry + "'" + MySqlHelper.EscapeString(ws.Cells[row, 1].Value.ToString().Trim().Replace("'", "")) + "',";
                    strQry = strQry + "'" + ws.Cells[row, 2].Value.ToString().Trim() + "',";
                    strQry = strQry + "NULL,"; // fy
                    strQry = strQry + "NULL,"; // annexslno
                    strQry = strQry + "NULL,"; // for geo tagging as null
                    strQry = strQry + "'" + MySqlHelper.EscapeString(ws.Cells[row, 5].Value.ToString().Trim().Replace("'", "")) + "',";
                    strQry = strQry + "'" + strGoNo + "',";
                    strQry = strQry + "'" + clsContant.convDate_yyymmdd(ws.Cells[row, 7].Value.ToString().Trim().Substring(0, 10)) + "',";
                    strQry = strQry + ws.Cells[row, 8].Value.ToString().Trim() + ",";
                    strQry = strQry + "'" + strDLLastRun.ToString() + "')";
                }

                // The return value of executeNonSelectSQL becomes the row's result as it stands. A
                // value of 0 or less marks the row as not imported.
                int intQryRes = objDataTransaction.executeNonSelectSQL(strQry);
                imported = intQryRes;

                return imported;
            }
            catch (Exception ex)
            {
                // Any failure, whether parsing, slno overflow or SQL, is logged and reported as 0,
                // so the caller lists the row as not imported and moves on to the next row.
                clsLogWriter.writeEx(ex, this);
                return imported;
            }

        }
        /// <summary>
        /// Ends the forms-authentication ticket and the session, then sends the user to the login
        /// page.
        /// </summary>
        protected void linkLogout_Click(object sender, EventArgs e)
        {
            try
            {
                FormsAuthentication.SignOut();
                Session["user_id"] = null;

                Session["name"] = null;
                Session["role"] = null;
                // Abandon discards the session at the end of the request; the keys are nulled
                // first so later code in this same request sees no user.
                Session.Abandon();


                Response.Redirect("~/Account/Login.aspx", true);
            }
            catch (Exception ex)
            {
                clsLogWriter.writeEx(ex, this);

            }
        }
        /// <summary>
        /// Redirects to the default page. Passing false lets the current request finish instead of
        /// ending it.
        /// </summary>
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
        # endregion

        #region  "Functions Implimentaion"


        /// <summary>
        /// Reorders fixed character positions of dd/MM/yyyy text into yyyy/MM/dd. For example,
        /// "DD/MM/YYYY" becomes "YYYY/MM/DD".
        /// </summary>
        public string ConvertDateValue_MM_DD_YYYY(string strValue)
        {
            try
            {
                // Positions 6–9 are taken as the year, 3–4 as the month and 0–1 as the day. Text
                // shorter than ten characters throws here.
                strValue = strValue.Substring(6, 4) + "/" + strValue.Substring(3, 2) + "/" + strValue.Substring(0, 2);
                return strValue;

            }
            catch (Exception ex)
            {
                clsLogWriter.writeEx(ex, this);
                // On failure the input comes back unchanged, after the exception is logged.
                return strValue;
            }
        }
        /// <summary>
        /// Splits slash-separated date text, pads the first two parts to two digits, keeps the
        /// first four characters of the third part, and swaps the first two parts. For example,
        /// "3/7/YYYY 10:00" becomes "07/03/YYYY".
        /// </summary>
        protected string LocalDateTime(object strDateTime)
        {
            string strDate = strDateTime.ToString();
            try
            {

                string[] strDateTimeValue = strDate.Split('/');

                if (strDateTimeValue[0].Length == 1)
                {
                    strDateTimeValue[0] = "0" + strDateTimeValue[0];
                }
                if (strDateTimeValue[1].Length == 1)
                {
                    strDateTimeValue[1] = "0" + strDateTimeValue[1];
                }
                // Cutting the third part to four characters drops any time that follows the year.
                strDateTimeValue[2] = strDateTimeValue[2].Substring(0, 4);
                strDate = strDateTimeValue[1] + "/" + strDateTimeValue[0] + "/" + strDateTimeValue[2];
                return strDate;
            }
            catch (Exception ex)
            {
                // Input with fewer than three parts, or a third part shorter than four characters,
                // comes back unchanged and nothing is logged.
                return strDate;
            }
        }
        /// <summary>
        /// Same split and padding as LocalDateTime, but the output is year-first with dashes, in
        /// the order part[2]-part[0]-part[1]. For example, "7/3/YYYY" becomes "YYYY-07-03".
        /// </summary>
        protected string DatabaseDateTime(object strDateTime)
        {
            string strDate = strDateTime.ToString();

            try
            {
                string[] strDateTimeValue = strDate.Split('/');

                if (strDateTimeValue[0].Length == 1)
                {
                    strDateTimeValue[0] = "0" + strDateTimeValue[0];
                }
                if (strDateTimeValue[1].Length == 1)
                {
                    strDateTimeValue[1] = "0" + strDateTimeValue[1];
                }
                strDateTimeValue[2] = strDateTimeValue[2].Substring(0, 4);
                strDate = strDateTimeValue[2] + "-" + strDateTimeValue[0] + "-" + strDateTimeValue[1];
                return strDate;
            }
            catch (Exception ex)
            {
                // As in LocalDateTime, malformed input is returned as it came in, without logging.
                return strDate;
            }
        }
        #endregion


    }
}
