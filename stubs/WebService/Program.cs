// Stand-in for the vendor's web service (licence, usage, newest version), which can't be had here:
// a small local server at the address that the add-in's setting Resources/Setting/WebService.json
// names. Its licence answer is always a refusal. Each usage record is appended to
// usage-records.jsonl in the current folder and answered with the newest version given on the
// command line.
// Usage: WebService <newest version> [setting file, by default src/Resources/Setting/WebService.json]
using System;
using System.IO;
using System.Net;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace WebService
{
    internal static class Program
    {
        private static int Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.WriteLine("Usage: WebService <newest version> [setting file]");
                return 2;
            }

            var settingFile = args.Length > 1 ? args[1] : Path.Combine("src", "Resources", "Setting", "WebService.json");
            var address = JObject.Parse(File.ReadAllText(settingFile)).Value<string>("Address");
            var listener = new HttpListener();
            listener.Prefixes.Add(address);
            listener.Start();
            Console.WriteLine("Listening at " + address);
            while (true)
            {
                var context = listener.GetContext();
                string body;
                using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8)) body = reader.ReadToEnd();
                Console.WriteLine(context.Request.Url.AbsolutePath + " " + body);

                object answer;
                if (context.Request.Url.AbsolutePath.EndsWith("/licence"))
                {
                    answer = new { Licensed = false };
                }
                else if (context.Request.Url.AbsolutePath.EndsWith("/usage"))
                {
                    File.AppendAllText("usage-records.jsonl", JObject.Parse(body).ToString(Formatting.None) + Environment.NewLine);
                    answer = new { NewestVersion = args[0] };
                }
                else
                {
                    context.Response.StatusCode = 404;
                    answer = new { };
                }

                var bytes = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(answer));
                context.Response.ContentType = "application/json";
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }
    }
}
