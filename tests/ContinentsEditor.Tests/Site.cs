namespace ContinentsEditor.Tests
{
    using System;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.Net.Http;
    using System.Net.Sockets;
    using System.Text.RegularExpressions;
    using System.Threading;
    using Npgsql;
    using Xunit;

    /// <summary>
    /// The site started as the README starts it (serve.sh) on free loopback ports, against the
    /// database that setup.sh made.
    /// </summary>
    public sealed class Site : IDisposable
    {
        private readonly Process server;

        public Site()
        {
            var root = AppContext.BaseDirectory;
            while (!File.Exists(Path.Combine(root, "serve.sh")))
            {
                root = Path.GetDirectoryName(root.TrimEnd('/'));
            }
            var log = Path.GetTempFileName();
            var ports = new[] { FreePort(), FreePort() };
            Url = "http://127.0.0.1:" + ports[0] + "/";
            server = Process.Start(new ProcessStartInfo("bash", $"-c \"exec ./serve.sh {ports[0]} {ports[1]} > {log} 2>&1\"")
            {
                WorkingDirectory = root
            });
            for (var tries = 0; tries < 180; tries++)
            {
                try
                {
                    new HttpClient().GetStringAsync(Url).Wait();
                    return;
                }
                catch (AggregateException)
                {
                    Thread.Sleep(1000);
                }
            }
            Dispose();
            throw new InvalidOperationException("The site did not start:\n" + File.ReadAllText(log));
        }

        public string Url { get; }

        public void Dispose()
        {
            server.Kill(true);
        }

        private static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        public static string Unique(string kind)
        {
            return kind + " " + Guid.NewGuid().ToString("N").Substring(0, 8);
        }

        /// <summary>
        /// Runs SQL on the site's database with the values as parameters @p0, @p1, ...; returns the first value.
        /// </summary>
        public static object Sql(string sql, params object[] values)
        {
            using var connection = new NpgsqlConnection("Host=localhost;Database=worlddb;Username=worlddb;Password=worlddb");
            using var command = new NpgsqlCommand(sql, connection);
            for (var i = 0; i < values.Length; i++)
            {
                command.Parameters.AddWithValue("p" + i, values[i]);
            }
            connection.Open();
            return command.ExecuteScalar();
        }
    }

    /// <summary>
    /// Opens pages and posts their forms back as a browser does, keeping the session cookie.
    /// </summary>
    public sealed class Browser(Site site)
    {
        private readonly HttpClient client = new HttpClient { BaseAddress = new Uri(site.Url) };

        public string Html { get; private set; }

        public void Get(string path)
        {
            Read(client.GetAsync(path).Result);
        }

        /// <summary>
        /// Posts the page's hidden fields, the event target and argument, and the given name and value pairs.
        /// </summary>
        public void Post(string path, string target, string argument, params string[] fields)
        {
            var form = Regex.Matches(Html, "type=\"hidden\" name=\"([^\"]*)\" id=\"[^\"]*\" value=\"([^\"]*)\"")
                .ToDictionary(m => m.Groups[1].Value, m => WebUtility.HtmlDecode(m.Groups[2].Value));
            form["__EVENTTARGET"] = target;
            form["__EVENTARGUMENT"] = argument;
            for (var i = 0; i < fields.Length; i += 2)
            {
                form[fields[i]] = fields[i + 1];
            }
            Read(client.PostAsync(path, new FormUrlEncodedContent(form)).Result);
        }

        /// <summary>
        /// The event target of the first link whose id ends with the given one.
        /// </summary>
        public string Link(string id)
        {
            return Regex.Match(Html, "__doPostBack\\(&#39;([^&]*" + id + ")&#39;").Groups[1].Value;
        }

        private void Read(HttpResponseMessage response)
        {
            Html = response.Content.ReadAsStringAsync().Result;
            Assert.True(response.IsSuccessStatusCode, Html);
        }
    }
}
