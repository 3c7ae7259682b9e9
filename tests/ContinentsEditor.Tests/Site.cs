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
    using System.Threading.Tasks;
    using Npgsql;
    using Xunit;

    /// <summary>
    /// The site started as the README starts it (serve.sh: nginx and fastcgi-mono-server4) on free
    /// loopback ports, against the database that setup.sh made.
    /// </summary>
    public sealed class Site : IDisposable
    {
        private readonly Process server;
        private readonly string log = Path.GetTempFileName();

        public Site()
        {
            var root = AppContext.BaseDirectory;
            while (!File.Exists(Path.Combine(root, "serve.sh")))
            {
                root = Path.GetDirectoryName(root.TrimEnd('/'));
            }
            var httpPort = FreePort();
            Url = "http://127.0.0.1:" + httpPort + "/";
            server = Process.Start(new ProcessStartInfo(
                "bash", "-c \"exec ./serve.sh " + httpPort + " " + FreePort() + " > " + log + " 2>&1\"") { WorkingDirectory = root });
            using (var client = new HttpClient())
            {
                for (var tries = 0; tries < 180; tries++)
                {
                    try
                    {
                        if (client.GetAsync(Url).Result.IsSuccessStatusCode)
                        {
                            return;
                        }
                    }
                    catch (AggregateException)
                    {
                    }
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
        /// Runs SQL on the site's database with values as parameters @p0, @p1, ... and returns the
        /// first column of the first row.
        /// </summary>
        public static object Sql(string sql, params object[] values)
        {
            using (var connection = new NpgsqlConnection("Host=localhost;Database=worlddb;Username=worlddb;Password=worlddb"))
            using (var command = new NpgsqlCommand(sql, connection))
            {
                for (var i = 0; i < values.Length; i++)
                {
                    command.Parameters.AddWithValue("p" + i, values[i]);
                }
                connection.Open();
                return command.ExecuteScalar();
            }
        }
    }

    /// <summary>
    /// Opens pages and posts their forms back as a browser does, keeping the session cookie.
    /// </summary>
    public sealed class Browser
    {
        private readonly HttpClient client;

        public Browser(Site site)
        {
            client = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer() })
            {
                BaseAddress = new Uri(site.Url)
            };
        }

        public string Html { get; private set; }

        public void Get(string path)
        {
            Html = Read(client.GetAsync(path));
        }

        /// <summary>
        /// Posts the form with the page's hidden fields, the event target and argument, and the given fields.
        /// </summary>
        public void Post(string path, string target, string argument, params string[] fields)
        {
            var form = Regex.Matches(Html, "<input type=\"hidden\" name=\"([^\"]*)\" id=\"[^\"]*\" value=\"([^\"]*)\"")
                .ToDictionary(m => m.Groups[1].Value, m => WebUtility.HtmlDecode(m.Groups[2].Value));
            form["__EVENTTARGET"] = target;
            form["__EVENTARGUMENT"] = argument;
            for (var i = 0; i < fields.Length; i += 2)
            {
                form[fields[i]] = fields[i + 1];
            }
            Html = Read(client.PostAsync(path, new FormUrlEncodedContent(form)));
        }

        /// <summary>
        /// The event target of the first link whose id ends with the given control id.
        /// </summary>
        public string Link(string id)
        {
            return Regex.Match(Html, "__doPostBack\\(&#39;([^&]*" + id + ")&#39;").Groups[1].Value;
        }

        private static string Read(Task<HttpResponseMessage> request)
        {
            var response = request.Result;
            var html = response.Content.ReadAsStringAsync().Result;
            Assert.True(response.IsSuccessStatusCode, html);
            return html;
        }
    }
}
