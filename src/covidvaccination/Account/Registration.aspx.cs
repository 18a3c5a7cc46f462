/*
 * Page class named ChangePasswordSuccess whose load handler is empty, so loading it runs no code
 * of its own.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.Security;
using System.Web.UI.HtmlControls;
using MySql.Data.MySqlClient;

namespace covidvaccination.Account
{
    public partial class ChangePasswordSuccess : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
       
        }
    }
}
