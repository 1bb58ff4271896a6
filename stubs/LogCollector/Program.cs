// Stand-in for the ELK HTTP endpoint and the Sentry server, which can't be had here.
// Usage: LogCollector PORT [FILE]. Listens on 127.0.0.1:PORT, answers each POST with 200 and {},
// and writes down each request's path and body (ungzipped) to FILE, or to standard output.
using System;
using System.IO;
using System.IO.Compression;
using System.Net;

namespace LogCollector
{
    static class Program
    {
        static void Main(string[] args)
        {
            var listener = new HttpListener();
            listener.Prefixes.Add($"http://127.0.0.1:{args[0]}/");
            listener.Start();
            Console.WriteLine($"Listening on http://127.0.0.1:{args[0]}/");

            while (true)
            {
                var context = listener.GetContext();
                var body = context.Request.InputStream;
                if (context.Request.Headers["Content-Encoding"] == "gzip")
                {
                    body = new GZipStream(body, CompressionMode.Decompress);
                }

                var record = $"{context.Request.HttpMethod} {context.Request.Url.AbsolutePath}{Environment.NewLine}{new StreamReader(body).ReadToEnd()}{Environment.NewLine}";
                if (args.Length > 1)
                {
                    File.AppendAllText(args[1], record);
                }
                else
                {
                    Console.Write(record);
                }

                context.Response.ContentType = "application/json";
                using (var writer = new StreamWriter(context.Response.OutputStream))
                {
                    writer.Write("{}");
                }
            }
        }
    }
}
