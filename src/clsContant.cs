/*
 * Static helpers for Web Forms pages. They reformat date strings between day-first, month-first
 * and year-first layouts, and enable or clear controls from another control's selection. They also
 * turn control values into SQL literal text, copy uploaded pictures and record their names in
 * survey_details, work out a financial year, and send mail. Most helpers swallow exceptions and
 * return an empty string, null or unchanged controls instead of throwing. The public static fields
 * are shared by every request and user of the application, not kept per session.
 */
using System;
using System.IO;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Net;
using System.Net.Mail;
using System.Net.Mime;
using MySql.Data.MySqlClient;

namespace evberex
{
    public static class clsContant
    {
        /// <summary>
        /// Shared connection. setPicName no longer uses it: it opens and closes a connection of its
        /// own for each call.
        /// </summary>
        public static MySql.Data.MySqlClient.MySqlConnection objDBcon;

        public static bool booAge = false;
        public static bool booDate = false;
        public static string strFinYear = "";
        public static DataTable dtTR;
        public static DataTable dtActionTaken;
        public static DataTable dtMemberDetails;
        public static string shgname = "";
        public static string strAWCCODE = "";
        public static string strMAPID = "AD";
        /// <summary>
        /// Index 0 is January, so a month number m is read as strMnthArr[m - 1].
        /// </summary>
        public static string[] strMnthArr = { "January", "February", "March", "April", "May", "June", "July", "August", "September", "October", "November", "December" };
        public static int intTempSlNo = 1;
        public static string convDate_yyymmdd(string strDate)
        {
            string strConvDate = "";

            //Convert to '2011-09-22'
            try
            {
                // Swaps the first and last of three '/'-separated parts without padding, so
                // 5/3/2014 gives 2014-3-5. Fewer than three parts, or a null input, throws inside
                // the try and leaves the result empty.
                string[] strDataARr = strDate.Split('/');
                strConvDate = strDataARr[2] + "-" + strDataARr[1] + "-" + strDataARr[0];
            }
            catch (Exception)
            {

            }
            return strConvDate;
        }
        public static string convDate_yyymmdd2(string strDate)
        {
            string strConvDate = "";

            //Convert to '2011-09-22'. Value passed is like '22-09-2011'
            try
            {
                // A string without '-' splits into one part, so reading index 2 throws and control
                // falls to the '/' attempt below. If that fails too, the result stays empty.
                string[] strDataARr = strDate.Split('-');
                strConvDate = strDataARr[2] + "-" + strDataARr[1] + "-" + strDataARr[0];
            }
            catch (Exception)
            {
                try
                {
                    //Convert to '2011-09-22'. Value passed is like '22/09/2011'
                    string[] strDataARr = strDate.Split('/');
                    strConvDate = strDataARr[2] + "-" + strDataARr[1] + "-" + strDataARr[0];
                }
                catch (Exception)
                {

                }

            }
            return strConvDate;
        }
        public static string convDate_yyymmdd3(string strDate)
        {
            string strConvDate = "";

            //Convert to '2011-09-22'. Value passed is like '09-22-2011'
            try
            {
                string[] strDataARr = strDate.Split('-');
                // Month-first input: part 2 is the year, part 0 the month and part 1 the day, and
                // the output puts them in year-month-day order.
                strConvDate = strDataARr[2] + "-" + strDataARr[0] + "-" + strDataARr[1];
            }
            catch (Exception)
            {
                try
                {
                    //Convert to '2011-09-22'. Value passed is like '09/22/2011'
                    string[] strDataARr = strDate.Split('/');
                    strConvDate = strDataARr[2] + "-" + strDataARr[0] + "-" + strDataARr[1];
                }
                catch (Exception)
                {

                }

            }
            return strConvDate;
        }
        /// <summary>
        /// Converts the date.
        /// </summary>
        public static string convertDate(string strDtValue)
        {
            // This cut is outside the try, so strings shorter than ten characters throw
            // ArgumentOutOfRangeException to the caller. Cutting to ten keeps a leading date such
            // as 22/09/2011 and drops a time part after it.
            strDtValue = strDtValue.Substring(0, 10);
            string tmpdate;
            try
            {
                // Swaps the first two parts and pads single digits, so 22/09/2011 gives
                // 09/22/2011. A string with no '/' throws at splitdate[1] and is retried with '-'.
                string[] splitdate = strDtValue.Split('/');
                if (splitdate[0].Length == 1)
                {
                    splitdate[0] = "0" + splitdate[0];
                }
                if (splitdate[1].Length == 1)
                {
                    splitdate[1] = "0" + splitdate[1];
                }
                tmpdate = splitdate[1] + "/" + splitdate[0] + "/" + splitdate[2];
                return tmpdate;
            }
            catch (Exception)
            {
                // Exceptions raised in this catch block are not caught again and reach the caller.
                string[] splitdate = strDtValue.Split('-');
                if (splitdate[0].Length == 1)
                {
                    splitdate[0] = "0" + splitdate[0];
                }
                if (splitdate[1].Length == 1)
                {
                    splitdate[1] = "0" + splitdate[1];
                }
                tmpdate = splitdate[1] + "/" + splitdate[0] + "/" + splitdate[2];
                return tmpdate;
            }

        }

        public static string convertDate2(string strDtValue)
        {
            // As in convertDate the input is first cut to ten characters, but here the part order
            // is kept and only the first four characters of the last part are taken as the year.
            strDtValue = strDtValue.Substring(0, 10);
            string tmpdate;
            try
            {
                string[] splitdate = strDtValue.Split('/');
                if (splitdate[0].Length == 1)
                {
                    splitdate[0] = "0" + splitdate[0];
                }
                if (splitdate[1].Length == 1)
                {
                    splitdate[1] = "0" + splitdate[1];
                }
                // For 5/3/2014 10:00 the cut gives 5/3/2014 1, the split gives 5, 3 and 2014 1,
                // and the result is 05/03/2014. A last part shorter than four characters throws.
                tmpdate = splitdate[0] + "/" + splitdate[1] + "/" + splitdate[2].Substring(0, 4);
                return tmpdate;
            }
            catch (Exception)
            {
                string[] splitdate = strDtValue.Split('-');
                if (splitdate[0].Length == 1)
                {
                    splitdate[0] = "0" + splitdate[0];
                }
                if (splitdate[1].Length == 1)
                {
                    splitdate[1] = "0" + splitdate[1];
                }
                tmpdate = splitdate[0] + "/" + splitdate[1] + "/" + splitdate[2].Substring(0, 4);
                return tmpdate;
            }

        }
        public static string convertDatenew(string strDtValue)
        {
            string tmpdate;
            try
            {
                // No cut to ten characters here: the first two parts are swapped and padded and
                // the year is the first four characters of the last part, so 5/3/2014 10:00:00
                // gives 03/05/2014.
                string[] splitdate = strDtValue.Split('/');
                if (splitdate[0].Length == 1)
                {
                    splitdate[0] = "0" + splitdate[0];
                }
                if (splitdate[1].Length == 1)
                {
                    splitdate[1] = "0" + splitdate[1];
                }
                tmpdate = splitdate[1] + "/" + splitdate[0] + "/" + splitdate[2].Substring(0, 4);
                return tmpdate;
            }
            catch (Exception)
            {
                // Reached when there is no '/' (index 1 throws) or the year part is shorter than
                // four characters. Errors raised here reach the caller.
                string[] splitdate = strDtValue.Split('-');
                if (splitdate[0].Length == 1)
                {
                    splitdate[0] = "0" + splitdate[0];
                }
                if (splitdate[1].Length == 1)
                {
                    splitdate[1] = "0" + splitdate[1];
                }
                tmpdate = splitdate[1] + "/" + splitdate[0] + "/" + splitdate[2].Substring(0, 4);
                return tmpdate;
            }

        }
        public static string convDateFrmDataTable_yyymmdd(DateTime dtDate)
        {
            string strConvDate = "";
            string strDate = "";
            // In a custom format, '/' stands for the current culture's date separator, so the text
            // may use '-' or another separator. That is why a '-' split is tried when the '/'
            // split fails; any other separator leaves the result empty. dd and MM pad, so day 5 of
            // month 3 gives 05 and 03.
            strDate = dtDate.ToString("dd/MM/yyyy");
            //Convert to '2011-09-22'
            try
            {
                string[] strDataARr = strDate.Split('/');
                strConvDate = strDataARr[2] + "-" + strDataARr[1] + "-" + strDataARr[0];
            }
            catch (Exception)
            {
                try
                {
                    string[] strDataARr = strDate.Split('-');
                    strConvDate = strDataARr[2] + "-" + strDataARr[1] + "-" + strDataARr[0];
                }
                catch (Exception)
                {

                }
            }
            return strConvDate;
        }
        /// <summary>
        /// If age of child is below 13 months disable and reset medicine combos
        /// </summary>
        public static void setDdlEnblDsbl(string strContDt, string strDOBDt, DropDownList ddlMVaccine, DropDownList ddlVitaA, DropDownList ddlDeworming)
        {
            try
            {
                // Both strings must be day/month/year. A bad format, an impossible date or a null
                // throws and is swallowed, leaving the three lists as they were.
                string[] strfromdate = strContDt.Split('/');
                DateTime dtfromdate = new DateTime(int.Parse(strfromdate[2]), int.Parse(strfromdate[1]), int.Parse(strfromdate[0]));

                string[] strToDate = strDOBDt.Split('/'); //Convert date of birth from string to datetime
                DateTime dttodate = new DateTime(int.Parse(strToDate[2]), int.Parse(strToDate[1]), int.Parse(strToDate[0]));    //Convert date of birth from string to datetime

                // ageCalculator is false both under 13 months and when the birth date is not
                // before the contact date, so either case disables and resets the lists. At 13
                // months or more, nothing here re-enables them.
                if (!clsContant.ageCalculator(dtfromdate, dttodate)) //If age is less than 13 months then
                {
                    ddlMVaccine.Enabled = false;
                    ddlVitaA.Enabled = false;
                    ddlDeworming.Enabled = false;
                    ddlMVaccine.SelectedIndex = 0;
                    ddlVitaA.SelectedIndex = 0;
                    ddlDeworming.SelectedIndex = 0;
                }
            }
            catch (Exception)
            {

            }
        }
        public static bool ageCalculator(DateTime dtFrom, DateTime dtTo)
        {
            // This local hides the static booAge field, which is left unchanged.
            bool booAge = false;
            try
            {
                // dtFrom must be later than dtTo; otherwise the result stays false.
                if (dtFrom > dtTo)
                {
                    double TotDays = (dtFrom - dtTo).TotalDays;
                    // Months are counted as 30-day blocks: 390 days gives 13.0 and returns true,
                    // while 389 days gives about 12.97 and returns false.
                    double diffmonth = TotDays / 30;
                    if (diffmonth >= 13)
                    {
                        booAge = true;
                    }
                    else
                    {
                        booAge = false;
                    }
                }
            }
            catch (Exception)
            {

            }
            return booAge;
        }
        public static void setDisableOnLoad(DropDownList drpSrc, string strmsg, TextBox objTxtBox)
        {
            try
            {
                // The text box is enabled only when the list's selected value equals strmsg and
                // the first item is not the selected one. Otherwise it is disabled and emptied.
                if (drpSrc.SelectedValue.ToString() != strmsg || drpSrc.SelectedIndex == 0) // If msg comes (in member status combo already have some value)
                {
                    objTxtBox.Enabled = false;
                    objTxtBox.Text = "";
                }
                else
                {
                    objTxtBox.Enabled = true;
                }
            }
            catch (Exception)
            {

            }
        }
        public static void setDisableOnLoad_chk(CheckBoxList objCntrlSrcID, string strmsg, TextBox objTxtBox)
        {
            try
            {
                // ListItem.ToString returns the item's Text, so strmsg is matched against display
                // text. Every matching item sets the box's state, so with duplicates the last
                // match decides; with no match the box is left as it was.
                for (int i = 0; i < objCntrlSrcID.Items.Count; i++)
                {
                    if (objCntrlSrcID.Items[i].ToString() == strmsg) // If msg comes (in member status combo already have some value)
                    {
                        if (objCntrlSrcID.Items[i].Selected == true)
                        {
                            objTxtBox.Enabled = true;
                        }
                        else
                        {
                            objTxtBox.Enabled = false;
                            objTxtBox.Text = "";
                        }
                    }
                }
            }
            catch (Exception)
            {

            }
        }
        public static void setDisableOnLoad(DropDownList drpSrc, string strmsg, DropDownList drpTar)
        {
            try
            {
                // strmsg lists the values that enable drpTar, separated by '~'. With A~B and B
                // selected, the first pass disables the target and the second enables it and
                // stops. An empty selection or no match leaves it disabled.
                string[] strdatarr = strmsg.Split('~');
                for (int i = 0; i < strdatarr.Length; i++)
                {
                    if (drpSrc.SelectedValue.ToString() != strdatarr[i].ToString() || drpSrc.SelectedValue.ToString() == "")
                    {
                        drpTar.Enabled = false;
                    }
                    else if (drpSrc.SelectedValue.ToString() == strdatarr[i].ToString())
                    {
                        drpTar.Enabled = true;
                        break;
                    }
                }
            }
            catch (Exception)
            {

            }
        }
        public static void setDisbCntrlOnLoad(TextBox objTextBox, DropDownList objDrpDwnList)
        {
            try
            {
                // The || stops before int.Parse on empty text. A value of 7 or less, negatives
                // included, enables the list and one above 7 disables it. Non-numeric text throws
                // and is swallowed, leaving the list unchanged.
                if (objTextBox.Text == "" || int.Parse(objTextBox.Text) > 7)
                {
                    objDrpDwnList.Enabled = false;
                }
                else
                {
                    objDrpDwnList.Enabled = true;
                }
            }
            catch (Exception)
            {

            }
        }

        public static string convDate_dmy(DateTime dtDate)
        {
            string tmpdate = "";
            try
            {
                // "00".Substring(0, 2 - length) yields one zero for a one-digit value and none for
                // two digits, so day 5 of month 11 gives 05/11 followed by the year, which is not
                // padded.
                tmpdate = "00".Substring(0, "00".Length - dtDate.Day.ToString().Length) + dtDate.Day.ToString() + "/" + "00".Substring(0, "00".Length - dtDate.Month.ToString().Length) + dtDate.Month.ToString() + "/" + dtDate.Year.ToString();
            }
            catch (Exception)
            {


            }
            return tmpdate;
        }
        private static string escapeSql(string strValue)
        {
            // MySqlHelper.EscapeString escapes quote and backslash characters so the text can sit
            // inside a single-quoted literal. A null becomes an empty string.
            return strValue == null ? "" : MySqlHelper.EscapeString(strValue);
        }
        /// <summary>
        /// Only the row matching both obj_code and file_name gets the new code. The file is copied
        /// first, so a copy error, for example when a target file with that name already exists,
        /// is swallowed before any update is made.
        /// </summary>
        public static void setPicName(string strPicFileNm, string strChldId)
        {
            DataTransaction objData = new DataTransaction();
            // This local hides the static objDBcon, so the shared field is not touched.
            MySqlConnection objDBcon = null;
            try
            {
                string strPictureCode = "";
                objDBcon = objData.CreateDbConnections();
                DataTable dtchld = objData.SelectDataTable("select obj_code, pic_code from survey_details where obj_code = '" + escapeSql(strChldId) + "' AND pic_code IS NOT NULL", objDBcon);
                // A null table means the select failed and was logged. The method returns, and the
                // finally block still closes the connection.
                if (dtchld == null) return;
                // Only rows for this obj_code that already have a pic_code are counted; when there
                // are none the suffix is _1.
                if (dtchld.Rows.Count == 0)
                {
                    strPictureCode = strChldId + "_1";
                }
                else
                {
                    //Get the row count and add one to it.
                    //If rowcount = 4 then strPictureCode = 293_5
                    strPictureCode = strChldId + "_" + (dtchld.Rows.Count + 1).ToString();
                }
                //Copy the uploaded pic in the server under its pic code name
                if (System.IO.File.Exists(HttpContext.Current.Server.MapPath("~") + @"\uploadfile\" + strPicFileNm + ".jpg") == true)
                {
                    System.IO.File.Copy(HttpContext.Current.Server.MapPath("~") + @"\uploadfile\" + strPicFileNm + ".jpg", HttpContext.Current.Server.MapPath("~") + @"\uploadfile\" + strPictureCode + ".jpg");
                }

                //Update pic_code field. This field to be used to get the pic in the app.
                int intUpdPic = objData.executeNonSelectSQL("update survey_details set pic_code = '" + escapeSql(strPictureCode) + "' where obj_code = '" + escapeSql(strChldId) + "' and file_name='" + escapeSql(strPicFileNm) + "'", objDBcon);
            }
            catch (Exception)
            {

            }
            finally
            {
                // Runs on every exit, including the early return, so the connection opened above
                // is closed.
                if (objDBcon != null) objData.closeDBConnection(objDBcon);
            }
        }
        public static System.Drawing.Image getImageRotate(string fileName)
        {

            System.Drawing.Image img = null;

            // A missing or locked file throws to the caller, since nothing is caught here.
            using (FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read))
            {
                // The whole file is read into memory and the image is built from a MemoryStream,
                // so the file is closed when the using block ends rather than held for the image's
                // lifetime. The MemoryStream is not disposed because a GDI+ image needs its stream
                // for as long as the image is used.
                byte[] bytes = new byte[fs.Length];
                fs.Read(bytes, 0, bytes.Length);
                fs.Close();
                img = System.Drawing.Image.FromStream(new MemoryStream(bytes));
                bytes = null;
            }
            GC.Collect();
            return img;
        }
        //'if '01/04/2014' is selected as '31/03/2015' then financial year should be 2014-2015
        public static string getFinancialYr(DateTime dtDate)
        {
            // April starts the year: March 2015 gives "2014-2015" and April 2015 gives
            // "2015-2016".
            string strFinYear = "";
            try
            {

                if (dtDate.Month < 4)
                {
                    strFinYear = (dtDate.Year - 1).ToString() + "-" + dtDate.Year.ToString();
                }
                else if (dtDate.Month >= 4)
                {
                    strFinYear = dtDate.Year.ToString() + "-" + (dtDate.Year + 1).ToString();
                }
            }
            catch (Exception)
            {

            }
            return strFinYear;
        }
        //Gets distinct values to fill dropdown.
        public static DataTable GetUniqueValues(DataTable dtSourceTbl, string strFilterField)
        {
            DataTable dt;
            try
            {
                // With distinct set to true, ToTable keeps one row per distinct value of
                // strFilterField and only that column, in the DefaultView's order. An unknown
                // column name gives null.
                dt = dtSourceTbl.DefaultView.ToTable(true, new string[] { strFilterField });
            }
            catch (Exception)
            {
                dt = null;
            }
            return dt;
        }
        public static string sendMail(string toList, string from, string ccList, string subject, string body)
        {
            //toList - 'to'mailid
            //ccList - 'cc'mailid
            //subject - Mail subject
            //body content

            // Get the time zone
            TimeZoneInfo indianZone = TimeZoneInfo.FindSystemTimeZoneById("India Standard Time");
            // Print it in a readable format 
            string indiandatetime = TimeZoneInfo.ConvertTimeFromUtc(DateTime.UtcNow, indianZone).ToString("dd/MM/yyyy HH:mm:ss");

            MailMessage message = new MailMessage();
            SmtpClient smtpClient = new SmtpClient();

            string msg = string.Empty;
            try
            {
                MailAddress fromAddress = new MailAddress("noreply@mailer.example");
                message.From = fromAddress;
                // MailAddressCollection.Add accepts one address or a comma-separated list. The CC
                // list is added only when it is non-empty.
                message.To.Add(toList);
                if (ccList != null && ccList != string.Empty)
                    message.CC.Add(ccList);
                message.Subject = subject;
                message.IsBodyHtml = true; //to make message body as html  
                message.Body = body;
                smtpClient.Host = "smtp.mailer.example";
                smtpClient.Port = 587;
                smtpClient.UseDefaultCredentials = true;
                smtpClient.Credentials = new NetworkCredential("noreply@mailer.example", "<SMTP_PASSWORD>");
                smtpClient.Send(message);
                // The outcome is returned as text rather than thrown: this message on success, or
                // the exception message followed by a fixed note on failure. Callers therefore
                // have to inspect the string.
                msg = "Mail send successfully.";
            }
            catch (Exception ex)
            {
                msg = ex.Message + "Problem occured.";
            }
            return msg;
        }

        public static string sendMailWithAttachment(string toList, string from, string ccList, string subject, string body, string PathToAttachment)
        {
            //toList - 'to'mailid
            //ccList - 'cc'mailid
            //subject - Mail subject
            //body content

            MailMessage message = new MailMessage();
            SmtpClient smtpClient = new SmtpClient();

            string msg = string.Empty;
            try
            {
                // Get the time zone
                TimeZoneInfo indianZone = TimeZoneInfo.FindSystemTimeZoneById("India Standard Time");
                // Print it in a readable format 
                string indiandatetime = TimeZoneInfo.ConvertTimeFromUtc(DateTime.UtcNow, indianZone).ToString("dd/MM/yyyy HH:mm:ss");

                MailAddress fromAddress = new MailAddress("noreply@mailer.example");
                message.From = fromAddress;
                message.To.Add(toList);
                if (ccList != null && ccList != string.Empty)
                    message.CC.Add(ccList);
                message.Subject = subject;
                message.IsBodyHtml = true; //to make message body as html  
                message.Body = body;
                // Attachment opens the file at PathToAttachment. A missing file throws here and is
                // reported in the returned text like any send failure.
                message.Attachments.Add(new Attachment(PathToAttachment));
                smtpClient.Host = "smtp.mailer.example";
                smtpClient.Port = 587;
                smtpClient.UseDefaultCredentials = true;
                smtpClient.Credentials = new NetworkCredential("noreply@mailer.example", "<SMTP_PASSWORD>");
                smtpClient.Send(message);
                msg = "Mail send successfully.";
            }
            catch (Exception ex)
            {
                msg = ex.Message + "Problem occured.";
            }
            finally
            {
                // Disposing the message also closes the attachment's file.
                message.Dispose();
                smtpClient.Dispose();
            }
            return msg;
        }
        public static string getControlVal(Control objCtrl)
        {
            string strCtrlTyp = "";
            string strVal = "";
            try
            {
                // Controls are matched on their exact runtime type name, so a subclass of one of
                // these controls, or any other type, falls through and gives an empty string.
                strCtrlTyp = objCtrl.GetType().Name;
                // Each branch produces SQL literal text: the unquoted word null when there is no
                // value, otherwise the escaped value in single quotes, ready to splice into a
                // statement.
                if (strCtrlTyp == "TextBox")
                {
                    if (((TextBox)objCtrl).Text == "")
                    {
                        strVal = "null";
                        return strVal;
                    }
                    else
                    {
                        strVal = "'" + escapeSql(((TextBox)objCtrl).Text) + "'";
                    }
                }
                // TextBox is tested in its own if, so a TextBox also runs through this if-else
                // chain, which none of its names match.
                if (strCtrlTyp == "Label")
                {
                    if (((Label)objCtrl).Text == "")
                    {
                        strVal = "null";
                        return strVal;
                    }
                    else
                    {
                        strVal = "'" + escapeSql(((Label)objCtrl).Text) + "'";
                    }
                }
                else if (strCtrlTyp == "DropDownList")
                {
                    // Index 0 is treated as the placeholder, so it gives null even when that item
                    // has a value.
                    if (((DropDownList)objCtrl).SelectedIndex == 0)
                    {
                        strVal = "null";
                        return strVal;
                    }
                    else
                    { strVal = "'" + escapeSql(((DropDownList)objCtrl).SelectedValue.ToString().Trim()) + "'"; }
                }
                else if (strCtrlTyp == "CheckBoxList")
                {
                    if (((CheckBoxList)objCtrl).SelectedValue == "")
                    {
                        strVal = "null";
                        return strVal;
                    }
                    else
                    {
                        for (int i = 0; i < ((CheckBoxList)objCtrl).Items.Count; i++)
                        {
                            if (((CheckBoxList)objCtrl).Items[i].Selected == true)
                            {
                                // Selected item texts are joined with '~' and the last '~' is cut
                                // off, so selecting A and C gives 'A~C'.
                                strVal = strVal + ((CheckBoxList)objCtrl).Items[i].Text + "~";
                            }
                        }
                        strVal = "'" + escapeSql(strVal.Substring(0, strVal.LastIndexOf('~'))) + "'";
                    }
                }
                else if (strCtrlTyp == "RadioButtonList")
                {
                    if (((RadioButtonList)objCtrl).SelectedValue == "")
                    {
                        strVal = "null";
                        return strVal;
                    }
                    else
                    {
                        // For a list control, Text returns the selected value, so this writes the
                        // value rather than the display text.
                        strVal = "'" + escapeSql(((RadioButtonList)objCtrl).Text) + "'";
                    }
                }

            }
            catch (Exception)
            {

            }
            return strVal;
        }
        public static string getControlValChk(Control objCtrl)
        {
            string strCtrlTyp = "";
            string strVal = "";
            try
            {
                strCtrlTyp = objCtrl.GetType().Name;
                if (strCtrlTyp == "CheckBoxList")
                {
                    if (((CheckBoxList)objCtrl).SelectedValue == "")
                    {
                        strVal = "null";
                        return strVal;
                    }
                    else
                    {
                        for (int i = 0; i < ((CheckBoxList)objCtrl).Items.Count; i++)
                        {
                            if (((CheckBoxList)objCtrl).Items[i].Selected == true)
                            {
                                // Works like the CheckBoxList branch of getControlVal, except that
                                // item values rather than texts are joined. Any other control type
                                // gives an empty string.
                                strVal = strVal + ((CheckBoxList)objCtrl).Items[i].Value + "~";
                            }
                        }
                        strVal = "'" + escapeSql(strVal.Substring(0, strVal.LastIndexOf('~'))) + "'";
                    }
                }
            }
            catch (Exception)
            {

            }
            return strVal;
        }


        public static void preparePictureFileNm(DataTable objDataTable, string strCurFile)
        {
            try
            {
                // An empty target name leaves every file untouched.
                if (strCurFile == "") return;
                string strPath = @"\uploadfile\";
                for (int i = 0; i < objDataTable.Rows.Count; i++)
                {
                    // Rows are tried in order: the first whose file_name has a .jpg under
                    // uploadfile is copied over strCurFile's file, replacing it if present, and
                    // the loop stops. A missing file_name column throws and is swallowed.
                    string strOldFileNm = objDataTable.Rows[i]["file_name"].ToString();
                    if (System.IO.File.Exists(HttpContext.Current.Server.MapPath("~") + strPath + strOldFileNm + ".jpg") == true)
                    {
                        System.IO.File.Copy(HttpContext.Current.Server.MapPath("~") + strPath + strOldFileNm + ".jpg", HttpContext.Current.Server.MapPath("~") + strPath + strCurFile + ".jpg", true);
                        break;
                    }
                }
            }
            catch (Exception)
            {

            }
        }

        public static bool IsOdd(int value)
        {
            // The C# remainder keeps the sign of the dividend, so -3 % 2 is -1. Testing != 0
            // rather than == 1 keeps negative odd numbers odd.
            return value % 2 != 0;
        }
    }
}
