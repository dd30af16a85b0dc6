/*
 * Builds the help pages as HTML strings. Index reads every ApiDescription of the Web API's
 * ApiExplorer, sorted by relative path, and links each one to Api through its friendly id. Api
 * finds the description with that id and prints its parameters, then the samples that
 * SetSampleForMediaType keeps in the configuration's properties. Both actions read the Web API's
 * global configuration rather than any MVC setting, so they see the routes that
 * WebApiConfig.Register mapped.
 */
using System.Linq;
using System.Net;
using System.Text;
using System.Web.Http;
using System.Web.Http.Description;
using System.Web.Mvc;

namespace ApiSimulators.Areas.HelpPage.Controllers
{
    /// <summary>
    /// The help page of the API: Index lists every route of the Web API's ApiExplorer and Api
    /// shows one of them by its friendly id, with the samples that HelpPageConfig sets for
    /// every route.
    /// </summary>
    public class HelpController : Controller
    {
        private static HttpConfiguration Configuration => GlobalConfiguration.Configuration;

        public ActionResult Index()
        {
            var html = new StringBuilder("<html><head><title>API</title></head><body><h1>ApiSimulators</h1><table>");
            foreach (var api in Configuration.Services.GetApiExplorer().ApiDescriptions.OrderBy(d => d.RelativePath))
            {
                html.AppendFormat("<tr><td>{0}</td><td><a href=\"{1}\">{2}</a></td></tr>", api.HttpMethod.Method,
                    Url.Action("Api", new { apiId = api.GetFriendlyId() }), WebUtility.HtmlEncode(api.RelativePath));
            }
            return Content(html.Append("</table></body></html>").ToString(), "text/html");
        }

        public ActionResult Api(string apiId)
        {
            // The first description whose friendly id matches is shown; an unknown id gives 404.
            var api = Configuration.Services.GetApiExplorer().ApiDescriptions.FirstOrDefault(d => d.GetFriendlyId() == apiId);
            if (api == null)
            {
                return HttpNotFound();
            }
            var html = new StringBuilder("<html><head><title>API</title></head><body>");
            html.AppendFormat("<h1>{0} {1}</h1><h2>Parameters</h2><table>", api.HttpMethod.Method, WebUtility.HtmlEncode(api.RelativePath));
            foreach (var parameter in api.ParameterDescriptions)
            {
                // ParameterDescriptor may be null, which leaves the type cell empty; any source
                // other than FromUri is printed as Body.
                html.AppendFormat("<tr><td>{0}</td><td>{1}</td><td>{2}</td></tr>", parameter.Name,
                    WebUtility.HtmlEncode(parameter.ParameterDescriptor?.ParameterType.Name), parameter.Source == ApiParameterSource.FromUri ? "URI" : "Body");
            }
            html.Append("</table><h2>Samples</h2>");
            // One section is written per media type key, and the sample's ToString gives the text,
            // which for a TextSample is its own text.
            foreach (var sample in Configuration.GetSamplesForMediaType())
            {
                html.AppendFormat("<h3>{0}</h3><pre>{1}</pre>", sample.Key, WebUtility.HtmlEncode(sample.Value.ToString()));
            }
            return Content(html.Append("</body></html>").ToString(), "text/html");
        }
    }
}
