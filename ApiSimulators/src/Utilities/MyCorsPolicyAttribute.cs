using System;
using System.Configuration;
using System.Linq;
using System.Net.Http;
using System.Web.Http.Filters;
using Cytevia.Bl;

namespace ApiSimulators.Utilities
{
    /// <summary>
    /// CORS policy of the simulators' controllers: an answer to a request whose Origin is one of
    /// the origins stored for the environment of the setting CorsEnvironment carries that origin
    /// in Access-Control-Allow-Origin. Preflights are answered by CorsPreflightHandler.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class MyCorsPolicyAttribute : ActionFilterAttribute
    {
        public override void OnActionExecuted(HttpActionExecutedContext context)
        {
            var origin = AllowedOrigin(context.Request);
            if (origin != null && context.Response != null)
            {
                context.Response.Headers.Add("Access-Control-Allow-Origin", origin);
            }
        }

        /// <summary>The request's Origin when it is one of the allowed origins, else null.</summary>
        public static string AllowedOrigin(HttpRequestMessage request)
        {
            var origin = request.Headers.Contains("Origin") ? request.Headers.GetValues("Origin").First() : null;
            if (origin == null)
            {
                return null;
            }
            var origins = new GenericBl().GetOriginsCors(int.Parse(ConfigurationManager.AppSettings["CorsEnvironment"])) ?? "";
            return origins.Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries).Any(x => x.Trim().Equals(origin, StringComparison.OrdinalIgnoreCase)) ? origin : null;
        }
    }
}
