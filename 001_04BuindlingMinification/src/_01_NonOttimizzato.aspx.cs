/*
 * Page class whose empty Page_Load adds no server-side logic.
 */
using System;

namespace _04_Buindling_Minification
{
    public partial class _01_NonOttimizzato : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }
    }
}
