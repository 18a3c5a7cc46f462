/*
 * Serves a page only to signed-in users, showing the current name and showing or hiding navigation
 * controls by role. Page_Load sends requests with no user id in session to the login page and
 * opens database connections. It then takes the name from the request and stores it in session, so
 * later requests without a name reuse the stored value. Visibility by role is applied only on the
 * first request, not on postbacks. The logout handler clears the session keys and redirects to the
 * login page.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace evberex
{
    public partial class _default : System.Web.UI.Page
    {
        public string filename = "";
        public string strCurULB = "";
        public string strCurCode = "";
        DbTransactionUsingPooling objDataTransaction = new DbTransactionUsingPooling();
        protected void Page_Load(object sender, EventArgs e)
        {
            // The true argument ends the response, so no later code runs for visitors with no user
            // id.
            if (Session["user_id"] == null)
            {
                Response.Redirect("~/Account/Login.aspx", true);
            }

            HttpContext _httpContext = HttpContext.Current;
            objDataTransaction.createDbConnections();
            try
            {
                // A missing name makes ToString throw, which lands in the catch and keeps any name
                // already stored in session.
                strCurULB = (_httpContext.Request["name"]).ToString();
                Session["name"] = strCurULB;
            }
            catch (Exception ex)
            {
                if (Session["name"] == null)
                {
                    Response.Redirect("~/Account/Login.aspx", true);
                }
            }

            lblUser.Text = HttpUtility.HtmlEncode(Session["name"].ToString());
            if (!IsPostBack)
            {
                // Any role other than these two leaves every control's visibility as the markup
                // sets it.
                if (Convert.ToString(Session["role"]) == "Administrator")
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
                else if (Convert.ToString(Session["role"]) == "ULB")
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

        #region Logout Session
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
        #endregion
    }
}
