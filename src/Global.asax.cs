/*
 * Declares the application class with no event handlers of its own.
 */
using System.Web;
using System.Web.Routing;

namespace evberex
{
    public class MvcApplication : System.Web.HttpApplication
    {
    }
}
