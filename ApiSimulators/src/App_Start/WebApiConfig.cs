using System.Web.Http;
using ApiSimulators.Utilities;

namespace ApiSimulators
{
    /// <summary>Web API configuration: the controllers' attribute routes, answered in JSON, and the CORS preflights.</summary>
    public static class WebApiConfig
    {
        public static void Register(HttpConfiguration config)
        {
            config.MapHttpAttributeRoutes();
            config.MessageHandlers.Add(new CorsPreflightHandler());
            config.Formatters.Remove(config.Formatters.XmlFormatter);
        }
    }
}
