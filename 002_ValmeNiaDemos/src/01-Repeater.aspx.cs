/*
 * Builds a fixed list of three customers in memory on every page load, postbacks included, and
 * binds it to the Customers repeater declared for the page.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace ValmeNia.Demos
{
    public partial class _01_Repeater : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            Customers.DataSource = new Customer[]
            {
                new Customer()
                {
                    ID = 1,
                    FirstName = "Luca",
                    LastName = "Verdi",
                    IsActive = true
                },
                new Customer()
                {
                    ID = 2,
                    FirstName = "Marco",
                    LastName = "Verdi",
                    IsActive = false
                },
                new Customer()
                {
                    ID = 3,
                    FirstName = "Paolo",
                    LastName = "Verdi",
                    IsActive = true
                },
            };
            // Setting DataSource alone renders nothing; DataBind enumerates the array and creates
            // the repeater's items from it.
            Customers.DataBind();
        }
    }

    /// <summary>
    /// A plain property holder whose values come only from the array built in Page_Load.
    /// </summary>
    public class Customer
    {
        public int ID { get; set; }
        public bool IsActive { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
    }
}
