using System.Web.UI;
using System.Web;

namespace ValmeNia.Demos {
}
