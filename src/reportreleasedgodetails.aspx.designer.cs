namespace evberex
{
    public partial class reportreleasedgodetails
    {
        protected global::System.Web.UI.ScriptManager ScriptManager_1;
        protected global::System.Web.UI.WebControls.Label lblUser;
        protected global::System.Web.UI.WebControls.LinkButton linkLogout;
        protected global::System.Web.UI.HtmlControls.HtmlAnchor A555;
        protected global::System.Web.UI.HtmlControls.HtmlAnchor A558;
        protected global::System.Web.UI.HtmlControls.HtmlAnchor A556;
        protected global::System.Web.UI.HtmlControls.HtmlAnchor A557;
        protected global::System.Web.UI.HtmlControls.HtmlAnchor A1;
        protected global::System.Web.UI.HtmlControls.HtmlAnchor A2;
        protected global::System.Web.UI.HtmlControls.HtmlAnchor A3;
        protected global::System.Web.UI.HtmlControls.HtmlAnchor A4;
        protected global::System.Web.UI.WebControls.DropDownList ddlULB;
        protected global::System.Web.UI.WebControls.Label lblAllULB;
        protected global::System.Web.UI.WebControls.CheckBox chkAllULB;
        protected global::System.Web.UI.WebControls.Button btnShow;
        protected global::System.Web.UI.WebControls.ImageButton btnExprotExcel;
        protected global::System.Web.UI.HtmlControls.HtmlTable tableReport;
    }
}
