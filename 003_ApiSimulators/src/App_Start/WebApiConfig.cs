using System.Web.Http;

namespace ApiSimulators
{
    /// <summary>Web API configuration: the controllers' attribute routes, answered in JSON.</summary>
    public static class WebApiConfig
    {
        public static void Register(HttpConfiguration config)
        {
            config.MapHttpAttributeRoutes();
            config.Formatters.Remove(config.Formatters.XmlFormatter);
        }
    }
}
