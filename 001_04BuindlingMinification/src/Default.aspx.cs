/*
 * Code-behind page class; its empty Page_Load adds no server-side behaviour.
 */
using System;

namespace _04_Buindling_Minification
{
    public partial class Default : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }
    }
}
