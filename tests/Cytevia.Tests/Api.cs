/*
 * Builds one in-memory HttpClient over the program's Web API setup and gives the tests helpers to
 * send requests, check success, fetch demo users' tokens and run SQL on the test database. Send
 * assembles a request with an optional JSON body, bearer token and CORS headers, stores the
 * response in LastResponse and returns status and body text. Get and Post pass that result through
 * Ok, which throws on any status but 200 or 204 and parses the body as JSON. The client is built
 * once, and the assembly attribute turns off xUnit parallel runs, so tests run one at a time
 * against the shared static client, LastResponse and database rows.
 */
using System;
using System.Configuration;
using System.Data.Entity.Core.EntityClient;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Web.Http;
using MySqlConnector;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Cytevia.Tests
{
    /// <summary>
    /// Sends requests through the program's own Web API configuration, in memory, against the
    /// test database (scripts/db.sh --reset), and reads that database directly.
    /// </summary>
    public static class Api
    {
        /// <summary>
        /// Built once by the type initializer; if CreateClient throws, every later use of Api fails
        /// with a TypeInitializationException.
        /// </summary>
        private static readonly HttpClient Client = CreateClient();

        private static HttpClient CreateClient()
        {
            // EF is started before the Web API loads System.Web: under Mono, EF's look-up of an
            // ASP.NET host would otherwise switch the configuration to the (absent) web one.
            using (var context = new Cytevia.Dal.SimuladoresEntities())
            {
                // Reading ObjectContext is what makes the DbContext initialize; the variable
                // itself is never used.
                var objectContext = ((System.Data.Entity.Infrastructure.IObjectContextAdapter)context).ObjectContext;
            }
            var config = new HttpConfiguration();
            ApiSimulators.WebApiConfig.Register(config);
            // With full error details, a 500 body carries the exception text, which Ok then puts
            // in the message it throws.
            config.IncludeErrorDetailPolicy = IncludeErrorDetailPolicy.Always;
            config.EnsureInitialized();
            // HttpServer is the handler, so requests never leave the process, and the base address
            // lets tests pass relative routes such as "api/generic/token".
            return new HttpClient(new HttpServer(config)) { BaseAddress = new Uri("http://localhost/") };
        }

        public static (HttpStatusCode Status, string Body) Send(HttpMethod method, string url, object body = null, string token = null, string origin = null, string preflightMethod = null)
        {
            var request = new HttpRequestMessage(method, url);
            if (body != null)
            {
                // A string body is sent verbatim, so passing "null" posts the JSON literal null;
                // any other object is serialized with Json.NET.
                request.Content = new StringContent(body as string ?? JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json");
            }
            if (token != null)
            {
                request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", token);
            }
            if (origin != null)
            {
                request.Headers.Add("Origin", origin);
            }
            if (preflightMethod != null)
            {
                request.Headers.Add("Access-Control-Request-Method", preflightMethod);
                // Preflight requests always ask to send the authorization header.
                request.Headers.Add("Access-Control-Request-Headers", "authorization");
            }
            var response = Client.SendAsync(request).Result;
            LastResponse = response;
            // A response without content gives a null Body instead of an exception.
            return (response.StatusCode, response.Content?.ReadAsStringAsync().Result);
        }

        public static HttpResponseMessage LastResponse { get; private set; }

        public static JToken Get(string url, string token = null) => Ok(Send(HttpMethod.Get, url, null, token));

        public static JToken Post(string url, object body, string token = null) => Ok(Send(HttpMethod.Post, url, body, token));

        private static JToken Ok((HttpStatusCode Status, string Body) answer)
        {
            // 204 counts as success; an empty body then yields a C# null, while a body of "null"
            // yields a JToken of type Null.
            if (answer.Status != HttpStatusCode.OK && answer.Status != HttpStatusCode.NoContent)
            {
                throw new Exception(answer.Status + ": " + answer.Body);
            }
            return string.IsNullOrEmpty(answer.Body) ? null : JToken.Parse(answer.Body);
        }

        /// <summary>The token of a demo user (stubs/Database/usuarios.sql) from api/generic/token.</summary>
        public static string Token(string guid) => Get("api/generic/token?guid=" + guid).Value<string>();

        /// <summary>
        /// Fixed demo-user guids passed to Token; each student guid stands for a user id such as
        /// est1 used in the SQL.
        /// </summary>
        public const string Tutor = "t0000000-0000-0000-0000-000000000001";
        public const string Student1 = "e0000000-0000-0000-0000-000000000001";
        public const string Student2 = "e0000000-0000-0000-0000-000000000002";
        public const string Student3 = "e0000000-0000-0000-0000-000000000003";

        /// <summary>
        /// Takes the provider part of the EF connection string and opens a new connection per call;
        /// for DELETE statements ExecuteScalar returns null, and COUNT(*) comes back as a long.
        /// </summary>
        public static object Scalar(string sql, params (string Name, object Value)[] parameters)
        {
            var entity = new EntityConnectionStringBuilder(ConfigurationManager.ConnectionStrings["SimuladoresEntities"].ConnectionString);
            using (var connection = new MySqlConnection(entity.ProviderConnectionString))
            {
                connection.Open();
                var command = new MySqlCommand(sql, connection);
                foreach (var parameter in parameters)
                {
                    command.Parameters.AddWithValue(parameter.Name, parameter.Value);
                }
                return command.ExecuteScalar();
            }
        }
    }
}
