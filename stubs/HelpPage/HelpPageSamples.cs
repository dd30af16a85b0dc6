// Stand-in for the parts of the Microsoft.AspNet.WebApi.HelpPage source package that
// HelpPageConfig calls (the package is not served here): a text sample and the setting of a
// sample for a media type, kept in the configuration's properties for the help page to read.
using System.Collections.Generic;
using System.Net.Http.Headers;
using System.Web.Http;

namespace ApiSimulators.Areas.HelpPage
{
    public class TextSample
    {
        public TextSample(string text)
        {
            Text = text;
        }

        public string Text { get; }

        public override string ToString() => Text;
    }

    public static class HelpPageConfigurationExtensions
    {
        private const string SamplesKey = "HelpPage.SamplesForMediaType";

        public static void SetSampleForMediaType(this HttpConfiguration config, object sample, MediaTypeHeaderValue mediaType)
        {
            GetSamplesForMediaType(config)[mediaType.MediaType] = sample;
        }

        public static IDictionary<string, object> GetSamplesForMediaType(this HttpConfiguration config)
        {
            return (IDictionary<string, object>)config.Properties.GetOrAdd(SamplesKey, _ => new Dictionary<string, object>());
        }
    }
}
