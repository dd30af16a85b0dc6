/*
 * Checks the help pages over real HTTP against the program running on PORT or 8080, since the
 * in-memory client in Api has no ASP.NET host.
 */
using System.Net;
using System.Net.Http;
using Xunit;

namespace Cytevia.Tests
{
    /// <summary>What needs the ASP.NET host, through the program started by scripts/start.sh.</summary>
    public class HostTests
    {
        private static readonly HttpClient Host = new HttpClient { BaseAddress = new System.Uri("http://127.0.0.1:" + (System.Environment.GetEnvironmentVariable("PORT") ?? "8080") + "/") };

        [Fact]
        public void HelpListsTheRoutesAndShowsOneWithTheBsonSample()
        {
            var index = Host.GetStringAsync("Help").Result;
            Assert.Contains("/Help/Api/GET-api-generic-getpaso_paso_idSimulador", index);
            var api = Host.GetStringAsync("Help/Api/GET-api-generic-getpaso_paso_idSimulador").Result;
            Assert.Contains("<td>idSimulador</td><td>Int32</td>", api);
            Assert.Contains("application/bson", api);
            // An unknown API id on the help route gives 404.
            Assert.Equal(HttpStatusCode.NotFound, Host.GetAsync("Help/Api/GET-nothing").Result.StatusCode);
        }
    }
}
