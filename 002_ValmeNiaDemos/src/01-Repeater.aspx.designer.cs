namespace ValmeNia.Demos
{
    public partial class _01_Repeater
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.WebControls.Repeater Customers;
    }
}
