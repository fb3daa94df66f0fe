/*
 * Lists and edits products through model binding. One context, opened in Page_Load, is shared by
 * GetProducts and UpdateProduct and then disposed in OnUnload, so both methods must finish within
 * that span.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.ModelBinding;

namespace ValmeNia.Demos
{
    public partial class _02ModelBinder : System.Web.UI.Page
    {
        private bakeryEntities context;

        protected void Page_Load(object sender, EventArgs e)
        {
            context = new bakeryEntities();
        }

        public IQueryable<Product> GetProducts([QueryString] string keyword)
        {
            IQueryable<Product> query = context.Products;
            // A missing or empty keyword leaves the query unfiltered, returning every product.
            if (!string.IsNullOrEmpty(keyword))
            {
                query = query.Where(x => x.Name.Contains(keyword));
            }
            return query;
        }

        public bool UpdateProduct(Product p)
        {
            // Attaching the detached product and marking it Modified lets SaveChanges update its
            // row by Id without loading it first.
            context.AttachTo("Products", p);
            context.ObjectStateManager.ChangeObjectState(p, EntityState.Modified);
            context.SaveChanges();
            return true;
        }

        protected override void OnUnload(EventArgs e)
        {
            if (context != null)
                context.Dispose();
            base.OnUnload(e);
        }
    }
}
