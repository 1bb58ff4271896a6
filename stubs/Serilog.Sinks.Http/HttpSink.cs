// Stand-in for the Serilog.Sinks.Http package, which the registry does not serve:
// only the member Logger calls. Serilog batches the events; each batch is posted as one JSON array.
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Serilog.Configuration;
using Serilog.Core;
using Serilog.Events;
using Serilog.Formatting.Json;

namespace Serilog
{
    /// <summary>
    /// Posts each batch that Serilog hands over as one JSON array of events with their rendered
    /// message, through one HttpClient that every sink shares; a response without a success status
    /// throws.
    /// </summary>
    public static class HttpSinkExtensions
    {
        public static LoggerConfiguration Http(this LoggerSinkConfiguration sinkConfiguration, string requestUri, int batchPostingLimit = 1000)
        {
            return sinkConfiguration.Sink(new HttpSink(requestUri), new BatchingOptions { BatchSizeLimit = batchPostingLimit });
        }
    }

    internal class HttpSink : IBatchedLogEventSink
    {
        private static readonly HttpClient Client = new HttpClient();

        private static readonly JsonFormatter Formatter = new JsonFormatter(closingDelimiter: "", renderMessage: true);

        private readonly string RequestUri;

        public HttpSink(string requestUri)
        {
            RequestUri = requestUri;
        }

        public async Task EmitBatchAsync(IReadOnlyCollection<LogEvent> batch)
        {
            var json = new StringWriter();
            json.Write('[');
            var separator = "";
            foreach (var logEvent in batch)
            {
                json.Write(separator);
                Formatter.Format(logEvent, json);
                separator = ",";
            }
            json.Write(']');

            var response = await Client.PostAsync(RequestUri, new StringContent(json.ToString(), Encoding.UTF8, "application/json"));
            response.EnsureSuccessStatusCode();
        }

        public Task OnEmptyBatchAsync()
        {
            return Task.CompletedTask;
        }
    }
}
