/*
 * Runs end-to-end tests through Browser against two screen sets of the same shape, release and
 * receipt, each described by a Screens value and fed to each theory through Both. Tests pick
 * district and component on the entry page, save GOs, and read them back from the report with
 * ShowReport and RowOf; bulk tests download the template, fill it with EPPlus and post it back
 * through Import. Every call to NewGoNo and NewDate gives a fresh value, which keeps one test's
 * records apart from another's although all of them write into the same site. Assertions check
 * both the alert texts and the report cells.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using OfficeOpenXml;
using Xunit;

namespace evberex.Tests
{
    /// <summary>
    /// The release and receipt screens share their shape: an entry page, a bulk upload, a GO file
    /// upload and a report. Each test runs once for each set of screens.
    /// </summary>
    public class GoScreenTests
    {
        /// <summary>
        /// Column5 is the heading expected in the fifth column of the bulk template, the one place
        /// where the two sets differ apart from page names; ToString gives Entry, so each theory
        /// case is labelled by its entry page.
        /// </summary>
        public class Screens
        {
            public string Entry, Bulk, Upload, Report, Column5;
            public override string ToString() => Entry;
        }

        private static readonly Screens Release = new Screens { Entry = "releasetoulbentry.aspx", Bulk = "releasetoulbbulkupload.aspx", Upload = "frmrelease_ulb_go_upload.aspx", Report = "reportreleasedgodetails.aspx", Column5 = "go type" };
        private static readonly Screens Receipt = new Screens { Entry = "receipttoulbentry.aspx", Bulk = "receipttoulbbulkupload.aspx", Upload = "receipt_details_goupload.aspx", Report = "reportreceiptgodetails.aspx", Column5 = "source of fund" };
        /// <summary>
        /// One row per screen set, so each theory that uses Both runs twice.
        /// </summary>
        public static IEnumerable<object[]> Both => new[] { new object[] { Release }, new object[] { Receipt } };

        /// <summary>
        /// Starts at a random offset so dates from one run are unlikely to match those of an
        /// earlier run; with a start of 700, the first NewDate is 701 days after the base date.
        /// </summary>
        private static int dayCounter = new Random().Next(0, 2000);

        /// <summary>A GO date no other GO of this run has.</summary>
        private static DateTime NewDate() => new DateTime(2015, 1, 1).AddDays(Interlocked.Increment(ref dayCounter));
        /// <summary>
        /// "GO" followed by ten hex digits, which is the shape the export test's GO[0-9a-f]{10}
        /// pattern picks out of the report.
        /// </summary>
        private static string NewGoNo() => "GO" + Guid.NewGuid().ToString("N").Substring(0, 10);
        /// <summary>
        /// Dates go into the pages and the template as dd/MM/yyyy, while the report is checked in
        /// MM/dd/yyyy.
        /// </summary>
        private static string Day(DateTime date) => date.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture);

        /// <summary>
        /// Each selection posts back so the server refills the dependent lists; the component posts
        /// back only when it is not DU, so DU is taken as the choice the page already shows.
        /// </summary>
        private static async Task<Browser> OpenEntry(Browser browser, Screens screens, string district, string component)
        {
            await browser.Get(screens.Entry);
            await browser.Set("ddlDistrict", district).PostBack("ddlDistrict");
            if (component != "DU") await browser.Set("ddlComponent", component).PostBack("ddlComponent");
            return browser;
        }

        /// <summary>
        /// Only the GO fields are set; district, ULB, year and annexure keep what OpenEntry left
        /// selected.
        /// </summary>
        private static async Task SaveEntry(Browser browser, string goNo, DateTime date, string amount)
        {
            await browser.Set("txtGONo", goNo).Set("txtGOdate", Day(date)).Set("txtGOamt", amount).Click("btnSave");
        }

        /// <summary>
        /// A null code ticks the all-ULB box instead of choosing one ULB; only the tableReport
        /// table is returned, or "" when the page lacks it.
        /// </summary>
        private static async Task<string> ShowReport(Browser browser, Screens screens, string ulbCode)
        {
            await browser.Get(screens.Report);
            if (ulbCode == null) browser.Check("chkAllULB", true); else browser.Set("ddlULB", ulbCode);
            await browser.Click("btnShow");
            return Regex.Match(browser.Html, @"<table id=""tableReport"".*?</table>", RegexOptions.Singleline).Value;
        }

        /// <summary>
        /// Finds the row with a cell whose whole text is the GO number; the (?!&lt;/tr&gt;) guards
        /// keep the match inside one row, and "" means no such row. The number is not escaped,
        /// which works because it is only letters and digits.
        /// </summary>
        private static string RowOf(string table, string goNo) => Regex.Match(table, @"<tr[^>]*>(?:(?!</tr>).)*>" + goNo + @"<(?:(?!</tr>).)*</tr>", RegexOptions.Singleline).Value;

        [Theory]
        [MemberData(nameof(Both))]
        public async Task Entry_saves_a_GO_that_the_report_lists_and_refuses_it_twice(Screens screens)
        {
            Browser browser = await Browser.SignIn("admin", "admin@123");
            await OpenEntry(browser, screens, "Sitapur", "DU");
            Assert.Equal("Sitapur Municipality", browser.Options("ddlULB"));
            Assert.Equal("2024-2025", browser.Options("ddlFY"));
            Assert.Equal("ANX-SM-01", browser.Options("ddlannexureid"));

            string goNo = NewGoNo();
            DateTime date = NewDate();
            await SaveEntry(browser, goNo, date, "1500");
            Assert.Equal(new[] { "Record saved Successfully" }, browser.Alerts);
            // Same number and date again is refused; the third save keeps the date but changes the
            // number and is accepted, so a shared date alone is no duplicate.
            await SaveEntry(browser, goNo, date, "1500");
            Assert.Equal(new[] { "Record already exist" }, browser.Alerts);
            await SaveEntry(browser, NewGoNo(), date, "1500");
            Assert.Equal(new[] { "Record saved Successfully" }, browser.Alerts);

            // ULB code 201 is asked for directly; the amount 1500 is shown with two decimals as
            // 1500.00.
            string row = RowOf(await ShowReport(browser, screens, "201"), goNo);
            Assert.Contains(">Sitapur Municipality<", row);
            Assert.Contains(">2024-2025</td><td>ANX-SM-01<", row);
            Assert.Contains(">" + date.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture), row);
            Assert.Contains(">1500.00<", row);
        }

        [Theory]
        [MemberData(nameof(Both))]
        public async Task Entry_of_a_component_without_annexure_hides_it_and_saves_it_empty(Screens screens)
        {
            Browser browser = await Browser.SignIn("admin", "admin@123");
            await OpenEntry(browser, screens, "Rampur", "Training");
            // A component without annexure drops the project-details row, and the report leaves
            // the year and annexure cells empty after the component.
            Assert.DoesNotContain("rowprojectdetails", browser.Html);
            string goNo = NewGoNo();
            await SaveEntry(browser, goNo, NewDate(), "300");
            Assert.Equal(new[] { "Record saved Successfully" }, browser.Alerts);
            string row = RowOf(await ShowReport(browser, screens, "101"), goNo);
            Assert.Contains(">Training</td><td></td><td></td><td>", row);
        }

        [Theory]
        [MemberData(nameof(Both))]
        public async Task Entry_by_a_ULB_account_is_locked_to_its_own_ULB_in_another_district(Screens screens)
        {
            Browser browser = await Browser.SignIn("sitapur", "sitapur@123");
            await browser.Get(screens.Entry);
            // The ULB list is rendered disabled, so Read leaves it out of the posted fields.
            Assert.Matches(@"<select[^>]*ddlULB""[^>]*disabled=""disabled""", browser.Html);
            Assert.Equal("Sitapur Municipality", browser.Options("ddlULB"));
            Assert.Equal("2024-2025", browser.Options("ddlFY"));
            Assert.Equal("ANX-SM-01", browser.Options("ddlannexureid"));
            string goNo = NewGoNo();
            await SaveEntry(browser, goNo, NewDate(), "250");
            Assert.Equal(new[] { "Record saved Successfully" }, browser.Alerts);
            await browser.Get(screens.Report);
            // No ULB is chosen and the disabled list is not posted, so the row appears only if the
            // server fills in the account's own ULB.
            await browser.Click("btnShow");
            Assert.Contains(">Sitapur Municipality</td><td>DU</td><td>2024-2025</td><td>ANX-SM-01<", RowOf(browser.Html, goNo));
        }

        [Theory]
        [MemberData(nameof(Both))]
        public async Task Entry_for_a_ULB_without_annexure_empties_its_lists_and_says_it_was_not_saved(Screens screens)
        {
            Browser browser = await Browser.SignIn("admin", "admin@123");
            await OpenEntry(browser, screens, "Rampur", "DU");
            // Choosing ULB 103 posts back and empties the year and annexure lists, after which a
            // save is refused.
            await browser.Set("ddlULB", "103").PostBack("ddlULB");
            Assert.Equal("", browser.Options("ddlFY"));
            Assert.Equal("", browser.Options("ddlannexureid"));
            await SaveEntry(browser, NewGoNo(), NewDate(), "50");
            Assert.Equal(new[] { "Record not saved" }, browser.Alerts);
        }

        /// <summary>
        /// Both pages give the mandatory alert for a blank GO number; for a non-numeric amount the
        /// release page repeats it while the receipt page gives its own numeric alert.
        /// </summary>
        [Theory]
        [InlineData("releasetoulbentry.aspx", "", "100", "GO No/GO Date/GO Amount - are mandetory")]
        [InlineData("releasetoulbentry.aspx", "X1", "abc", "GO No/GO Date/GO Amount - are mandetory")]
        [InlineData("receipttoulbentry.aspx", "", "100", "GO No/GO Date/GO Amount - are mandetory")]
        [InlineData("receipttoulbentry.aspx", "X1", "abc", "GO Amount must be numeric")]
        public async Task Entry_refuses_a_GO_without_number_or_numeric_amount(string entry, string goNo, string amount, string alert)
        {
            Browser browser = await Browser.SignIn("admin", "admin@123");
            // OpenEntry reads only Entry, so the other page names can stay null here.
            await OpenEntry(browser, new Screens { Entry = entry }, "Rampur", "PB");
            await SaveEntry(browser, goNo, NewDate(), amount);
            Assert.Equal(new[] { alert }, browser.Alerts);
        }

        /// <summary>
        /// The template download is a file, not HTML, so Body holds the workbook and the form state
        /// is cleared; Import therefore fetches the bulk page again. After checking the eight
        /// headings in row 1, values are written from row 2, column 1, keeping their types, so a
        /// DateTime becomes a date cell and a number a numeric cell.
        /// </summary>
        private static async Task<byte[]> Sheet(Browser browser, Screens screens, params object[][] rows)
        {
            await browser.Get(screens.Bulk);
            await browser.PostBack("lnkbtnTemplateDownload");
            using (ExcelPackage package = new ExcelPackage(new MemoryStream(browser.Body)))
            {
                ExcelWorksheet sheet = package.Workbook.Worksheets[0];
                Assert.Equal(new object[] { "ulb", "component", "fy", "annexure id", screens.Column5, "go no", "go date", "go amount" }, Enumerable.Range(1, 8).Select(c => sheet.Cells[1, c].Value));
                for (int r = 0; r < rows.Length; r++)
                    for (int c = 0; c < rows[r].Length; c++)
                        sheet.Cells[r + 2, c + 1].Value = rows[r][c];
                return package.GetAsByteArray();
            }
        }

        private static async Task Import(Browser browser, Screens screens, string fileName, byte[] bytes)
        {
            await browser.Get(screens.Bulk);
            // Attach must come before Click, because the post takes the attached file and clears
            // it.
            await browser.Attach("FileUploadDocument", fileName, bytes).Click("btnReport");
        }

        [Theory]
        [MemberData(nameof(Both))]
        public async Task Bulk_upload_imports_the_filled_template(Screens screens)
        {
            Browser browser = await Browser.SignIn("admin", "admin@123");
            string duGo = NewGoNo(), trainingGo = NewGoNo();
            // The Training row uses "-" for year and annexure, which the report shows as empty
            // cells.
            byte[] sheet = await Sheet(browser, screens,
                new object[] { "Sonpur NAC", "DU", "2024-2025", "ANX-SN-01", "Allotment", duGo, Day(NewDate()), 2500 },
                new object[] { "Sitapur Municipality", "Training", "-", "-", "Allotment", trainingGo, Day(NewDate()), 700 });
            await Import(browser, screens, "filled.xlsx", sheet);
            Assert.Equal(new[] { "Data imported successfully" }, browser.Alerts);

            string table = await ShowReport(browser, screens, null);
            Assert.Contains(">Sonpur NAC</td><td>DU</td><td>2024-2025</td><td>ANX-SN-01<", RowOf(table, duGo));
            Assert.Contains(">Sitapur Municipality</td><td>Training</td><td></td><td></td><td>", RowOf(table, trainingGo));
        }

        [Theory]
        [MemberData(nameof(Both))]
        public async Task Bulk_upload_reads_date_cells_short_dates_and_grouped_amounts(Screens screens)
        {
            Browser browser = await Browser.SignIn("admin", "admin@123");
            string cellGo = NewGoNo(), textGo = NewGoNo();
            DateTime cellDate = NewDate(), textDate = new DateTime(2019, 3, 5);
            // The first row carries a real date cell; the second carries text: "5/3/2019" must be
            // read day first to equal textDate, and "1,500" must lose its grouping comma to show
            // as 1500.00.
            await Import(browser, screens, "filled.xlsx", await Sheet(browser, screens,
                new object[] { "Sonpur NAC", "PB", "-", "-", "Allotment", cellGo, cellDate, 2500 },
                new object[] { "Sonpur NAC", "PB", "-", "-", "Allotment", textGo, "5/3/2019", "1,500" }));
            Assert.Equal(new[] { "Data imported successfully" }, browser.Alerts);

            string table = await ShowReport(browser, screens, "102");
            Assert.Contains(">" + cellDate.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture), RowOf(table, cellGo));
            Assert.Contains(">" + textDate.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture), RowOf(table, textGo));
            Assert.Contains(">1500.00<", RowOf(table, textGo));
        }

        [Theory]
        [MemberData(nameof(Both))]
        public async Task Bulk_upload_names_the_rows_it_could_not_import(Screens screens)
        {
            Browser browser = await Browser.SignIn("admin", "admin@123");
            string goNo = NewGoNo(), date = Day(NewDate());
            object[] row = { "Sonpur NAC", "PB", "-", "-", "Allotment", goNo, date, 100 };
            object[] tooLong = { "Sonpur NAC", "PB", "-", "-", "Allotment", goNo + new string('9', 120), Day(NewDate()), 100 };
            // The sheet's rows 2, 3 and 4 are row, tooLong, row: row 2 is imported, row 3 fails on
            // its overlong GO number, and row 4 repeats row 2, giving the duplicate alert and then
            // a summary that names sheet rows 3 and 4, counting the heading as row 1.
            await Import(browser, screens, "filled.xlsx", await Sheet(browser, screens, row, tooLong, row));
            Assert.Equal(new[] { "Record already exist", "1 row(s) imported, row(s) not imported: 3 4" }, browser.Alerts);
            Assert.NotEqual("", RowOf(await ShowReport(browser, screens, "102"), goNo));
        }

        [Theory]
        [MemberData(nameof(Both))]
        public async Task Bulk_upload_refuses_a_bad_file_and_saves_none_of_it(Screens screens)
        {
            Browser browser = await Browser.SignIn("admin", "admin@123");
            string goodGo = NewGoNo();
            object[] good = { "Sonpur NAC", "PB", "-", "-", "Allotment", goodGo, Day(NewDate()), 100 };

            // Each bad file starts with the same good row; since the report never lists goodGo, a
            // file with one bad row is refused whole, not row by row.
            await Import(browser, screens, "filled.xlsx", await Sheet(browser, screens, good, new object[] { "Nowhere", "PB", "-", "-", "Allotment", NewGoNo(), Day(NewDate()), 100 }));
            Assert.Equal(new[] { "Invalid ulb" }, browser.Alerts);
            await Import(browser, screens, "filled.xlsx", await Sheet(browser, screens, good, new object[] { "Sonpur NAC", "Survey", "-", "-", "Allotment", NewGoNo(), Day(NewDate()), 100 }));
            Assert.Equal(new[] { "Invalid component" }, browser.Alerts);
            // A null in the fifth column leaves that cell empty.
            await Import(browser, screens, "filled.xlsx", await Sheet(browser, screens, good, new object[] { "Sonpur NAC", "PB", "-", "-", null, NewGoNo(), Day(NewDate()), 100 }));
            Assert.Equal(new[] { "Blank or Empty Cell" }, browser.Alerts);
            await Import(browser, screens, "filled.txt", Encoding.ASCII.GetBytes("ulb,component"));
            Assert.Equal(new[] { "File should be .xlsx format" }, browser.Alerts);

            Assert.DoesNotContain(goodGo, await ShowReport(browser, screens, null));
        }

        [Theory]
        [MemberData(nameof(Both))]
        public async Task GO_file_upload_attaches_the_PDF_that_the_report_returns(Screens screens)
        {
            Browser browser = await Browser.SignIn("admin", "admin@123");
            string goNo = NewGoNo();
            DateTime date = NewDate();
            await OpenEntry(browser, screens, "Rampur", "IEC");
            await SaveEntry(browser, goNo, date, "900");

            await browser.Get(screens.Upload);
            // Saving with nothing attached is refused; choosing the GO then posts back and fills
            // its date into txtGODate in dd/MM/yyyy.
            await browser.Click("btnSave");
            Assert.Equal(new[] { "First upload the file" }, browser.Alerts);
            await browser.Set("ddlGO", goNo).PostBack("ddlGO");
            Assert.Matches(@"<input[^>]*value=""" + Day(date) + @"""[^>]*txtGODate", browser.Html);
            byte[] pdf = Encoding.ASCII.GetBytes("%PDF-1.4\n% " + goNo + "\n%%EOF\n");
            await browser.Attach("FileUploadGO", "order.pdf", pdf).Click("btnSave");
            Assert.Equal(new[] { "File Uploaded Successfully" }, browser.Alerts);

            string row = RowOf(await ShowReport(browser, screens, "101"), goNo);
            // The two download buttons are told apart by \d+ directly after "btnpre", which cannot
            // match "btnpreq"; each must return the uploaded bytes unchanged.
            await browser.PostBack(Regex.Match(row, @"btnpre\d+").Value);
            Assert.Equal(pdf, browser.Body);
            // The first download cleared the form state, so the report is shown again before the
            // second button is pressed, using the ids from the first table.
            await ShowReport(browser, screens, "101");
            await browser.PostBack(Regex.Match(row, @"btnpreq\d+").Value);
            Assert.Equal(pdf, browser.Body);
        }

        [Theory]
        [MemberData(nameof(Both))]
        public async Task Report_lists_every_ULB_for_the_Administrator_and_only_its_own_for_a_ULB(Screens screens)
        {
            Browser admin = await Browser.SignIn("admin", "admin@123");
            string rampurGo = NewGoNo(), sitapurGo = NewGoNo();
            await OpenEntry(admin, screens, "Rampur", "PB");
            await SaveEntry(admin, rampurGo, NewDate(), "10");
            await OpenEntry(admin, screens, "Sitapur", "PB");
            await SaveEntry(admin, sitapurGo, NewDate(), "20");

            string table = await ShowReport(admin, screens, null);
            Assert.NotEqual("", RowOf(table, rampurGo));
            Assert.NotEqual("", RowOf(table, sitapurGo));
            // The GO numbers in table order must equal the column 7 texts starting with "GO" from
            // sheet row 4 onward in the exported workbook.
            string[] listed = Regex.Matches(table, @"<td>(GO[0-9a-f]{10})</td>").Select(m => m.Groups[1].Value).ToArray();

            await admin.Click("btnExprotExcel");
            using (ExcelPackage package = new ExcelPackage(new MemoryStream(admin.Body)))
            {
                ExcelWorksheet sheet = package.Workbook.Worksheets[0];
                string[] exported = Enumerable.Range(4, sheet.Dimension.End.Row - 3).Select(r => sheet.Cells[r, 7].Text).Where(t => t.StartsWith("GO")).ToArray();
                Assert.Equal(listed, exported);
            }

            // Switching the working name through the address does not take the all-ULB box from
            // the administrator.
            await admin.Get("default.aspx?name=Sonpur%20NAC");
            await admin.Get(screens.Report);
            Assert.Contains("chkAllULB", admin.Html);

            // A ULB account gets no all-ULB box and a disabled list, and its report holds only its
            // own rows.
            Browser ulb = await Browser.SignIn("rampur", "rampur@123");
            await ulb.Get(screens.Report);
            Assert.DoesNotContain("chkAllULB", ulb.Html);
            Assert.Matches(@"<select[^>]*ddlULB""[^>]*disabled=""disabled""", ulb.Html);
            await ulb.Click("btnShow");
            Assert.NotEqual("", RowOf(ulb.Html, rampurGo));
            Assert.DoesNotContain(sitapurGo, ulb.Html);
            Assert.DoesNotContain(">Sitapur Municipality</td>", ulb.Html);
        }
    }
}
