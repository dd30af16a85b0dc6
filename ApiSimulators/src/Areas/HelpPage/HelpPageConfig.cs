/*
 * Builds readable identifiers for Web API descriptions and sets a fixed help page sample for BSON.
 */
using System.Net.Http.Headers;
using System.Web.Http;

namespace ApiSimulators.Areas.HelpPage
{
    public static class ApiDescriptionExtensions
    {
        /// <summary>
        /// Joins the HTTP method and the route with dashes, drops the braces, and then appends the
        /// query keys; for example, GET with api/values/{id}?format={format} gives
        /// GET-api-values-id_format.
        /// </summary>
        public static string GetFriendlyId(this System.Web.Http.Description.ApiDescription description)
        {
            string path = description.RelativePath;
            string[] urlParts = path.Split('?');
            string localPath = urlParts[0];
            string queryKeyString = null;
            if (urlParts.Length > 1)
            {
                string query = urlParts[1];
                // Only the query keys are kept and joined by underscores, so values such as
                // {format} are discarded.
                string[] queryKeys = System.Web.HttpUtility.ParseQueryString(query).AllKeys;
                queryKeyString = string.Join("_", queryKeys);
            }

            System.Text.StringBuilder friendlyPath = new System.Text.StringBuilder();
            friendlyPath.AppendFormat("{0}-{1}",
                description.HttpMethod.Method,
                localPath.Replace("/", "-").Replace("{", string.Empty).Replace("}", string.Empty));
            if (queryKeyString != null)
            {
                // Dots in key names become dashes here.
                friendlyPath.AppendFormat("_{0}", queryKeyString.Replace('.', '-'));
            }

            return friendlyPath.ToString();
        }
    }

    public static class HelpPageConfig
    {
        public static void Register(HttpConfiguration config)
        {
            // Makes the help page show this fixed text for application/bson instead of a generated
            // sample.
            config.SetSampleForMediaType(new TextSample("Binary JSON content. See http://bsonspec.org for details."), new MediaTypeHeaderValue("application/bson"));
        }
    }
}
