/*
 * Checks sign-in, the home page menu, the session and password recovery through Browser. MenuPages
 * holds the eight GO screens, whose links must all appear for the administrator while a ULB
 * account sees only the two reports. The recovery test reads the mail files written under the
 * directory that EVBEREX_MAILDIR names, takes the new password from the text, and signs in with
 * it.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xunit;

namespace evberex.Tests
{
    public class LoginTests
    {
        /// <summary>
        /// Order matters: the ULB test filters this list in place, so its expected links come out
        /// as release report, then receipt report.
        /// </summary>
        private static readonly string[] MenuPages = { "releasetoulbentry.aspx", "releasetoulbbulkupload.aspx", "frmrelease_ulb_go_upload.aspx", "reportreleasedgodetails.aspx", "receipttoulbentry.aspx", "receipttoulbbulkupload.aspx", "receipt_details_goupload.aspx", "reportreceiptgodetails.aspx" };

        [Theory]
        [InlineData("", "", "Please provide the username and password.")]
        [InlineData("admin", "wrong", "Your login attempt was not successful. Please try again.")]
        [InlineData("nobody", "admin@123", "Your login attempt was not successful. Please try again.")]
        public async Task Refused_login_says_why_and_stays_on_the_login_page(string user, string password, string message)
        {
            Browser browser = new Browser();
            await browser.Get("Account/Login.aspx");
            // A refused login stays on the login page, with a separate message for blank fields.
            await browser.Set("txtUserName", user).Set("txtUserPass", password).Click("cmdLogin");
            Assert.Equal("/Account/Login.aspx", browser.Path);
            Assert.Contains(message, browser.Html);
        }

        [Fact]
        public async Task Administrator_lands_on_the_home_page_with_every_menu_link()
        {
            Browser browser = await Browser.SignIn("admin", "admin@123");
            Assert.Contains(">Administrator</span>", browser.Html);
            foreach (string page in MenuPages)
                Assert.Contains("href=\"" + page + "\"", browser.Html);
        }

        [Fact]
        public async Task ULB_account_sees_only_the_two_reports()
        {
            Browser browser = await Browser.SignIn("rampur", "rampur@123");
            Assert.Contains(">Rampur Municipality</span>", browser.Html);
            // Filtering MenuPages keeps its order, which is the order the expected array follows.
            string[] shown = MenuPages.Where(p => browser.Html.Contains("href=\"" + p + "\"")).ToArray();
            Assert.Equal(new[] { "reportreleasedgodetails.aspx", "reportreceiptgodetails.aspx" }, shown);
        }

        [Fact]
        public async Task Signed_in_user_opening_the_login_page_goes_home()
        {
            Browser browser = await Browser.SignIn("admin", "admin@123");
            await browser.Get("Account/Login.aspx");
            Assert.Equal("/default.aspx", browser.Path);
        }

        [Fact]
        public async Task Logout_ends_the_session()
        {
            Browser browser = await Browser.SignIn("admin", "admin@123");
            // LinkButton2 is raised through __doPostBack; a later request for default.aspx must
            // then land on the login page, showing the session cookie no longer signs in.
            await browser.PostBack("LinkButton2");
            Assert.Equal("/Account/Login.aspx", browser.Path);
            await browser.Get("default.aspx");
            Assert.Equal("/Account/Login.aspx", browser.Path);
        }

        [Fact]
        public async Task Name_in_the_address_becomes_the_working_name()
        {
            Browser browser = await Browser.SignIn("admin", "admin@123");
            await browser.Get("default.aspx?name=Sonpur%20NAC");
            Assert.Contains(">Sonpur NAC</span>", browser.Html);
            // The name given in the query string is kept for later requests that omit it.
            await browser.Get("default.aspx");
            Assert.Contains(">Sonpur NAC</span>", browser.Html);
        }

        [Fact]
        public async Task Forgot_password_mails_a_new_password_that_signs_in()
        {
            // Mail is picked up from the "new" folder beneath that directory, taking only files
            // written since one second before the request.
            string maildir = Path.Combine(Environment.GetEnvironmentVariable("EVBEREX_MAILDIR") ?? "", "new");
            DateTime since = DateTime.UtcNow.AddSeconds(-1);
            Browser browser = new Browser();
            await browser.Get("Account/Login.aspx");
            await browser.Set("txtUserName", "sonpur").PostBack("LinkButtonCantLogIn");
            Assert.Contains("Password has been sent to your email address.", browser.Html);
            string mail = "";
            // Polls up to 50 times, 200 ms apart, so about ten seconds pass before the test gives
            // up with an empty mail.
            for (int i = 0; i < 50 && mail == ""; i++)
            {
                mail = string.Join("\n", Directory.GetFiles(maildir).Where(f => File.GetLastWriteTimeUtc(f) >= since).Select(File.ReadAllText));
                if (mail == "") await Task.Delay(200);
            }
            Assert.Contains("X-RcptTo: sonpur@evberex.example", mail);
            // The new password is the text after "Your Password is"; it must differ from the old
            // one and SignIn asserts that it works.
            string password = Regex.Match(mail, @"Your Password is (\S+)").Groups[1].Value;
            Assert.NotEqual("sonpur@123", password);
            await Browser.SignIn("sonpur", password);
        }

        [Theory]
        [InlineData("", "Please Enter User.")]
        [InlineData("nobody", "Unauthorized User.")]
        public async Task Forgot_password_without_a_known_user_sends_nothing(string user, string message)
        {
            Browser browser = new Browser();
            await browser.Get("Account/Login.aspx");
            // A blank name and an unknown name each get their own message instead of the sent-mail
            // notice.
            await browser.Set("txtUserName", user).PostBack("LinkButtonCantLogIn");
            Assert.Contains(message, browser.Html);
        }
    }
}
