/*
 * Application class that, once at application start, registers bundles through the global
 * BundleTable.
 */
using System;
using System.Web;
using System.Web.Optimization;

namespace _04_Buindling_Minification
{
    public class Global : System.Web.HttpApplication
    {

        protected void Application_Start(object sender, EventArgs e)
        {
            RegisterBundles();
        }

        void RegisterBundles()
        {
            // Acts on the static bundle collection shared by the whole application.
            BundleTable.Bundles.EnableDefaultBundles();
        }
    }
}
