/*
 * Answers CORS preflight requests inside the Web API message pipeline. It matches the request to a
 * route and a controller itself, asks MyCorsPolicyAttribute.AllowedOrigin whether the Origin is
 * allowed, and replies 200 with the allow headers. Every other request goes on to the rest of the
 * pipeline unchanged.
 */
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Http;

namespace ApiSimulators.Utilities
{
    /// <summary>
    /// Answers a CORS preflight (OPTIONS with Access-Control-Request-Method) to a route of a
    /// controller that carries [MyCorsPolicy], from an allowed origin; other requests go on.
    /// </summary>
    public class CorsPreflightHandler : DelegatingHandler
    {
        protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            if (request.Method != HttpMethod.Options || !request.Headers.Contains("Access-Control-Request-Method"))
            {
                return base.SendAsync(request, cancellationToken);
            }
            var config = request.GetConfiguration();
            // Message handlers run before routing, so the route is looked up here; a URL that
            // matches no route falls through.
            var routeData = config.Routes.GetRouteData(request);
            if (routeData == null)
            {
                return base.SendAsync(request, cancellationToken);
            }
            // The controller selector reads the route data from the request, so it must be set
            // before SelectController is called.
            request.SetRouteData(routeData);
            var controller = config.Services.GetHttpControllerSelector().SelectController(request);
            var origin = MyCorsPolicyAttribute.AllowedOrigin(request);
            if (origin == null || !controller.GetCustomAttributes<MyCorsPolicyAttribute>().Any())
            {
                return base.SendAsync(request, cancellationToken);
            }
            var response = request.CreateResponse(HttpStatusCode.OK);
            response.Headers.Add("Access-Control-Allow-Origin", origin);
            // The allowed methods echo whatever the browser asked for, so no list of methods is
            // kept.
            response.Headers.Add("Access-Control-Allow-Methods", request.Headers.GetValues("Access-Control-Request-Method"));
            if (request.Headers.Contains("Access-Control-Request-Headers"))
            {
                response.Headers.Add("Access-Control-Allow-Headers", request.Headers.GetValues("Access-Control-Request-Headers"));
            }
            // Returning without calling base means no controller action runs for an answered
            // preflight.
            return Task.FromResult(response);
        }
    }
}
