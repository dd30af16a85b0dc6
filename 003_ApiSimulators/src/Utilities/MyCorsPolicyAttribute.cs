using System;
using System.Configuration;
using System.Linq;
using System.Web.Http.Filters;
using Cytevia.Bl;

namespace ApiSimulators.Utilities
{
    /// <summary>
    /// CORS policy of the simulators' controllers: an answer to a request whose Origin is one of
    /// the origins stored for the environment of the setting CorsEnvironment carries that origin
    /// in Access-Control-Allow-Origin.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class MyCorsPolicyAttribute : ActionFilterAttribute
    {
        public override void OnActionExecuted(HttpActionExecutedContext context)
        {
            var origin = context.Request.Headers.Contains("Origin") ? context.Request.Headers.GetValues("Origin").First() : null;
            if (origin == null || context.Response == null)
            {
                return;
            }
            var origins = new GenericBl().GetOriginsCors(int.Parse(ConfigurationManager.AppSettings["CorsEnvironment"])) ?? "";
            if (origins.Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries).Any(x => x.Trim().Equals(origin, StringComparison.OrdinalIgnoreCase)))
            {
                context.Response.Headers.Add("Access-Control-Allow-Origin", origin);
            }
        }
    }
}
