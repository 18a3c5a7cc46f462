namespace evberex
{
    public partial class _default
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl Span1;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl Span2;
        protected global::System.Web.UI.WebControls.Label lblUser;
        protected global::System.Web.UI.WebControls.LinkButton LinkButton2;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl Li1;
        protected global::System.Web.UI.HtmlControls.HtmlAnchor A555;
        protected global::System.Web.UI.HtmlControls.HtmlAnchor A558;
        protected global::System.Web.UI.HtmlControls.HtmlAnchor A556;
        protected global::System.Web.UI.HtmlControls.HtmlAnchor A557;
        protected global::System.Web.UI.HtmlControls.HtmlAnchor A958;
        protected global::System.Web.UI.HtmlControls.HtmlAnchor A959;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl Li2;
        protected global::System.Web.UI.HtmlControls.HtmlAnchor A1;
        protected global::System.Web.UI.HtmlControls.HtmlAnchor A2;
        protected global::System.Web.UI.HtmlControls.HtmlAnchor A3;
        protected global::System.Web.UI.HtmlControls.HtmlAnchor A4;
    }
}
