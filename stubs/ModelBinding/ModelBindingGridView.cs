// Stand-in for ASP.NET 4.5 model binding, which Mono lacks: [QueryString], and a GridView with SelectMethod and
// UpdateMethod, put in place of asp:GridView by <tagMapping> in Web.config.
using System.Collections;
using System.Linq;
using System.Web.ModelBinding;

namespace System.Web.ModelBinding
{
    public sealed class QueryStringAttribute : Attribute
    {
    }
}

namespace System.Web.UI.WebControls
{
    public class ModelBindingGridView : GridView
    {
        // The page's method that gives the rows; each parameter marked [QueryString] gets that value of its name.
        public string SelectMethod { get; set; }

        // The page's method that saves a row, given an object of its parameter's type made from the row's values.
        public string UpdateMethod { get; set; }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (!Page.IsPostBack)
                Bind();
        }

        protected override void OnRowEditing(GridViewEditEventArgs e)
        {
            EditIndex = e.NewEditIndex;
            Bind();
        }

        protected override void OnRowCancelingEdit(GridViewCancelEditEventArgs e)
        {
            EditIndex = -1;
            Bind();
        }

        protected override void OnRowUpdating(GridViewUpdateEventArgs e)
        {
            var method = Page.GetType().GetMethod(UpdateMethod);
            var type = method.GetParameters()[0].ParameterType;
            object item = Activator.CreateInstance(type);
            foreach (var values in new[] { e.Keys, e.NewValues })
                foreach (DictionaryEntry value in values)
                {
                    var property = type.GetProperty((string)value.Key);
                    // As in ASP.NET's model binder, an empty string binds as null.
                    bool empty = value.Value == null || "".Equals(value.Value);
                    property.SetValue(item, empty ? null : Convert.ChangeType(value.Value, property.PropertyType), null);
                }
            method.Invoke(Page, new[] { item });
            OnRowCancelingEdit(null);
        }

        private void Bind()
        {
            var method = Page.GetType().GetMethod(SelectMethod);
            DataSource = method.Invoke(Page, method.GetParameters()
                .Select(p => p.IsDefined(typeof(QueryStringAttribute), false) ? Page.Request.QueryString[p.Name] : null)
                .ToArray());
            DataBind();
        }
    }
}
