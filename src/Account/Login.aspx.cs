/*
 * Signs users in against the user_master table and mails a fresh password to users who cannot log
 * in. Page_Load opens the database connections on every request and sends a user who already has a
 * session to the home page. The login handler checks the inputs, logs the browser and IP, and then
 * calls ValidateUser. ValidateUser fills the shared dtUserInfo field, and the handler reads the
 * session values from it afterwards. Stored passwords are PBKDF2 strings from HashPassword, and a
 * plain-text password is replaced by such a string on its first successful use.
 */
using System;
using System.Web;
using System.Data;
using System.Linq;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Security.Cryptography;
using MySql.Data.MySqlClient;
namespace evberex.Account
{
    public partial class Login : System.Web.UI.Page
    {
        int intVisitor = 0;
        /// <summary>
        /// Holds the row for the last looked-up user. cmdLogin_Click reads Rows[0] only after
        /// ValidateUser returns true, so the lookup must run first.
        /// </summary>
        DataTable dtUserInfo;
        DbTransactionUsingPooling objDataTransaction = new DbTransactionUsingPooling();
        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                // Runs on postbacks too, so the connections exist before any click handler
                // queries.
                objDataTransaction.createDbConnections();
                if (!IsPostBack)
                {
                    txtUserName.Focus();
                    // An existing session skips the form. Redirecting with true ends the response
                    // here.
                    if (Session["user_id"] != null)
                    {
                        Response.Redirect("~/default.aspx", true);
                    }
                }
            }
            catch (Exception ex)
            {
                clsLogWriter.writeEx(ex, this);
            }
        }

        private bool ValidateUser(string userName, string passWord)
        {
            string userPass = null;

            try
            {
                // The user name is escaped before it is placed inside the quoted literal.
                dtUserInfo = objDataTransaction.SelectDataTable("select * from user_master where user_id='" + MySqlHelper.EscapeString(userName) + "'");

                if (dtUserInfo.Equals(null) == false)
                {
                    // When no row matches, Rows[0] throws. The catch below absorbs it, userPass
                    // stays null and the method returns false.
                    userPass = dtUserInfo.Rows[0]["password"].ToString();
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine("[ValidateUser] Exception " + ex.Message);
                clsLogWriter.writeEx(ex, this);
            }
            // Three cases. A value starting with "PBKDF2$" is re-hashed with its own salt and
            // compared as a whole string. Any other value is compared directly as plain text,
            // case-sensitively, and a match triggers an upgrade. Anything else fails.
            if (userPass == null)
                return false;
            else if (userPass.StartsWith("PBKDF2$"))
                return String.Compare(userPass, HashPassword(passWord, Convert.FromBase64String(userPass.Split('$')[1])), false) == 0;
            else if (String.Compare(userPass, passWord, false) == 0)
            {
                // A password still stored as plain text is replaced by its hash when it is used.
                StorePassword(dtUserInfo.Rows[0]["user_id"].ToString(), passWord);
                return true;
            }
            else
                return false;


        }

        /// <summary>
        /// The stored form of a password: "PBKDF2$", the salt, "$" and the PBKDF2 (HMAC-SHA256)
        /// hash, both in Base64. A null salt draws a new random one.
        /// </summary>
        private static string HashPassword(string passWord, byte[] salt)
        {
            // A null salt is the signal to create a new one. Verification passes the stored salt,
            // so the rebuilt string matches only if the password is the same.
            if (salt == null)
            {
                salt = new byte[16];
                using (RandomNumberGenerator rng = RandomNumberGenerator.Create()) rng.GetBytes(salt);
            }
            // 16 salt bytes give 24 Base64 characters and 32 hash bytes give 44, for example
            // "PBKDF2$" + 24 chars + "$" + 44 chars. Split('$')[1] therefore yields exactly the
            // salt.
            using (Rfc2898DeriveBytes pbkdf2 = new Rfc2898DeriveBytes(passWord, salt, 10000, HashAlgorithmName.SHA256))
            {
                return "PBKDF2$" + Convert.ToBase64String(salt) + "$" + Convert.ToBase64String(pbkdf2.GetBytes(32));
            }
        }

        private int StorePassword(string userId, string passWord)
        {
            // Always hashes with a fresh salt. Returns the affected row count, so 0 means no
            // user_id matched.
            return objDataTransaction.executeNonSelectSQL("update user_master set password=@password where user_id=@user_id", new MySqlParameter("@password", HashPassword(passWord, null)), new MySqlParameter("@user_id", userId));
        }

        protected void cmdLogin_Click(object sender, EventArgs e)
        {
            try
            {
                // Only exactly empty strings are caught here. A space-only entry goes on to
                // validation.
                if (txtUserName.Text.Equals("") == true && txtUserPass.Text.Equals("") == true)
                {
                    lblMsg.Text = "Please provide the username and password.";
                    return;
                }
                else if (txtUserName.Text.Equals("") == true && txtUserPass.Text.Equals("") == false)
                {
                    lblMsg.Text = "Please provide the username.";
                    return;
                }
                else if (txtUserName.Text.Equals("") == false && txtUserPass.Text.Equals("") == true)
                {
                    lblMsg.Text = "Please provide the password.";
                    return;
                }
                HttpBrowserCapabilities objBrowser = Request.Browser;
                string strBrowserType = objBrowser.Browser.ToString();
                HttpRequest currentRequest = HttpContext.Current.Request;
                string sIPAddress = string.Empty;

                // A forwarded header takes precedence over the socket address and is logged as the
                // raw header text. Without either, the IP stays empty.
                if (System.Web.HttpContext.Current.Request.ServerVariables["HTTP_X_FORWARDED_FOR"] != null)
                {
                    sIPAddress = System.Web.HttpContext.Current.Request.ServerVariables["HTTP_X_FORWARDED_FOR"].ToString();

                }
                else if (System.Web.HttpContext.Current.Request.UserHostAddress.Length != 0)
                {
                    sIPAddress = System.Web.HttpContext.Current.Request.UserHostAddress;
                }
                // Every attempt is logged before validation, whatever its outcome.
                clsLogWriter.writeExMsg("UserName : " + txtUserName.Text.ToString() + " : Browser : " + objBrowser.Browser.ToString() + " : Version : " + objBrowser.Version.ToString() + " : IP : " + sIPAddress, this);
                // Must precede the session assignments, which read the row this call loads into
                // dtUserInfo.
                if (ValidateUser(txtUserName.Text, txtUserPass.Text) == true)
                {
                    Session["user_id"] = dtUserInfo.Rows[0]["user_id"].ToString();
                    Session["name"] = dtUserInfo.Rows[0]["name"].ToString();
                    Session["role"] = dtUserInfo.Rows[0]["role"].ToString();
                    // Issues a persistent forms-authentication ticket for the typed name.
                    FormsAuthentication.RedirectFromLoginPage(txtUserName.Text, true);
                    Response.Redirect("~/default.aspx", false);
                }
                else
                {
                    lblMsg.Text = "Your login attempt was not successful. Please try again.";
                    clsLogWriter.writeExMsg("Login Failed", this);
                }
            }
            catch (Exception ex)
            {
                clsLogWriter.writeEx(ex, this);
            }
        }

        protected void LinkButtonCantLogIn_Click(object sender, EventArgs e)
        {
            lblMsg.Visible = false;
            try
            {
                if (txtUserName.Text.ToString() == "")
                {
                    lblMsg.Text = "Please Enter User.";
                    lblMsg.Visible = true;
                    return;
                }
                string email_id = null;
                string userpass = null;
                // This lookup uses users_info, not user_master, and it overwrites dtUserInfo.
                dtUserInfo = objDataTransaction.SelectDataTable("select a.user_id, a.disp_name,a.password, a.email_id from users_info AS a where a.user_id = '" + MySqlHelper.EscapeString(txtUserName.Text.ToString()) + "'");
                if (dtUserInfo.Equals(null) == false)
                {
                    // No matching row shows "Unauthorized User.". A row with an empty email sets
                    // no message, so the label stays hidden.
                    if (dtUserInfo.Rows.Count > 0)
                    {
                        if (dtUserInfo.Rows[0]["email_id"]!=null)
                        {
                            email_id = dtUserInfo.Rows[0]["email_id"].ToString();
                            if ( email_id !="" )
                            {
                                // Only a hash of the password is kept, so a new password is mailed, and
                                // it replaces the old one once the mail has gone.
                                byte[] arrNewPass = new byte[9];
                                // 9 random bytes encode to exactly 12 Base64 characters with no
                                // padding.
                                using (RandomNumberGenerator rng = RandomNumberGenerator.Create()) rng.GetBytes(arrNewPass);
                                userpass = Convert.ToBase64String(arrNewPass);
                                int result = sendMail(email_id, "Forgot Password", "Your Password is " + userpass);
                                // The new password is stored only after sendMail reports success.
                                // A failed mail leaves the old password in place and shows the
                                // error text set in sendMail.
                                if (result == 1 && StorePassword(dtUserInfo.Rows[0]["user_id"].ToString(), userpass) > 0)
                                {
                                    lblMsg.Text = "Password has been sent to your email address.";
                                    lblMsg.Visible = true;
                                }
                            }
                        }
                    }
                    else
                    {
                        lblMsg.Text = "Unauthorized User.";
                        lblMsg.Visible = true;
                    }
                   
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine("[ValidateUser] Exception " + ex.Message);
                clsLogWriter.writeEx(ex, this);
            }
        }

        /// <summary>
        /// Returns 1 when the send call completes and 0 when it throws. It also drives lblMsg as a
        /// side effect.
        /// </summary>
        public int sendMail(string mailTo, string mailSub, string mailBody)
        {
            try
            {
                System.Web.Mail.SmtpMail.SmtpServer = "mail.sender.example";
                System.Web.Mail.MailMessage objmessage = new System.Web.Mail.MailMessage();
                objmessage.From = "noreply@sender.example";
                objmessage.To = mailTo;
                objmessage.Subject = mailSub;
                objmessage.Body = mailBody;
                // The waiting text is hidden on success and replaced by the error text on failure.
                lblMsg.Text = "Please wait.....";
                lblMsg.Visible = true;
                System.Web.Mail.SmtpMail.Send(objmessage);
                lblMsg.Visible = false;
                return 1;
            }
            catch (Exception ex)
            {
                lblMsg.Text = "Mail could not be sent. Please try again later.";
                clsLogWriter.writeEx(ex, this);
                return 0;
            }
        }
    }
}
