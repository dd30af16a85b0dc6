/*
 * Registers the MVC areas, which hold the help page, then runs WebApiConfig.Register on the Web
 * API's global configuration at start-up.
 */
using System.Web;
using System.Web.Http;
using System.Web.Mvc;

namespace ApiSimulators
{
    public class WebApiApplication : HttpApplication
    {
        protected void Application_Start()
        {
            AreaRegistration.RegisterAllAreas();
            GlobalConfiguration.Configure(WebApiConfig.Register);
        }
    }
}
