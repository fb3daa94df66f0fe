namespace ValmeNia.Demos
{
    public partial class _02ModelBinder
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.WebControls.GridView Products;
    }
}
