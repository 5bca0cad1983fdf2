using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace TimeAttendance.Tests
{
    /// <summary>
    /// A browser session against the running site: sign in, GET a page, post a Web Forms form back
    /// (view state and event validation carried over), and the site's own settings for direct calls.
    /// </summary>
    public class Site : IDisposable
    {
        public static readonly string BaseUrl = Environment.GetEnvironmentVariable("TA_URL") ?? "http://127.0.0.1:8080/";
        public static readonly string Root = Environment.GetEnvironmentVariable("TA_SITE")
            ?? Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../site"));

        readonly HttpClient client;
        public string Url { get; private set; }
        public string Html { get; private set; }
        public HttpStatusCode Status { get; private set; }

        static Site()
        {
            // Direct calls to App_Code read the connection string of the site's web.config.
            string cs = XDocument.Load(Path.Combine(Root, "web.config")).Descendants("add")
                .First(e => (string)e.Attribute("name") == "TimeAttendance").Attribute("connectionString").Value;
            ConnectionStringSettingsCollection all = ConfigurationManager.ConnectionStrings;
            if (all["TimeAttendance"] == null)
            {
                for (Type t = all.GetType(); t != null; t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.NonPublic))
                        if (f.FieldType == typeof(bool) && f.Name.ToLower().Contains("readonly"))
                            f.SetValue(all, false);
                all.Add(new ConnectionStringSettings("TimeAttendance", cs));
            }
        }

        /// <summary>Sets up the site's settings for a test that only calls App_Code directly.</summary>
        public static void Configure()
        {
        }

        public Site()
        {
            client = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer(), AllowAutoRedirect = true });
            client.BaseAddress = new Uri(BaseUrl);
            client.Timeout = TimeSpan.FromMinutes(3);
        }

        /// <summary>Signs in with a seeded login (password ta123) and returns the page it lands on.</summary>
        public static Site SignIn(string loginId)
        {
            Site site = new Site();
            site.Get("Index.aspx");
            site.PostBack(new Dictionary<string, string> { { "txtLoginId", loginId }, { "txtPassword", "ta123" }, { "btnLogin", "Sign in" } });
            if (!site.Url.Contains("TransactionLandingPage.aspx"))
                throw new InvalidOperationException("Sign-in failed for " + loginId + ": " + site.Text);
            return site;
        }

        /// <summary>GETs a page; with a user agent given, as that browser (Mono renders the validators' script only for a browser).</summary>
        public string Get(string url, string userAgent = null)
        {
            HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Get, url);
            if (userAgent != null)
                request.Headers.Add("User-Agent", userAgent);
            return Send(request);
        }

        /// <summary>Posts the current page's form back with its hidden fields and the given fields (control names).</summary>
        public string PostBack(IDictionary<string, string> fields, string eventTarget = null, string eventArgument = null)
        {
            return Read(PostBackRaw(fields, eventTarget, eventArgument));
        }

        /// <summary>
        /// The raw response of a post back (for downloads) of a page's form (the current page unless html is given).
        /// The form is encoded here: a grid's view state is longer than FormUrlEncodedContent takes on .NET Framework.
        /// </summary>
        public HttpResponseMessage PostBackRaw(IDictionary<string, string> fields, string eventTarget = null, string eventArgument = null, string html = null)
        {
            Dictionary<string, string> form = HiddenFields(html ?? Html);
            foreach (KeyValuePair<string, string> f in fields)
                form[f.Key] = f.Value;
            if (eventTarget != null)
            {
                form["__EVENTTARGET"] = eventTarget;
                form["__EVENTARGUMENT"] = eventArgument ?? "";
            }
            string body = string.Join("&", form.Select(f => WebUtility.UrlEncode(f.Key) + "=" + WebUtility.UrlEncode(f.Value)));
            return client.PostAsync(Url, new StringContent(body, Encoding.UTF8, "application/x-www-form-urlencoded")).Result;
        }

        /// <summary>The raw response of a request (for downloads).</summary>
        public HttpResponseMessage Raw(string url)
        {
            return client.GetAsync(url).Result;
        }

        string Send(HttpRequestMessage request)
        {
            return Read(client.SendAsync(request).Result);
        }

        string Read(HttpResponseMessage response)
        {
            Status = response.StatusCode;
            Url = response.RequestMessage.RequestUri.ToString();
            Html = response.Content.ReadAsStringAsync().Result;
            return Html;
        }

        public static Dictionary<string, string> HiddenFields(string html)
        {
            Dictionary<string, string> fields = new Dictionary<string, string>();
            foreach (Match m in Regex.Matches(html ?? "", "<input[^>]*type=\"hidden\"[^>]*>", RegexOptions.IgnoreCase))
            {
                Match name = Regex.Match(m.Value, "name=\"([^\"]*)\"");
                Match value = Regex.Match(m.Value, "value=\"([^\"]*)\"");
                if (name.Success)
                    fields[name.Groups[1].Value] = value.Success ? WebUtility.HtmlDecode(value.Groups[1].Value) : "";
            }
            return fields;
        }

        /// <summary>The page as text, tags removed.</summary>
        public string Text
        {
            get { return WebUtility.HtmlDecode(Regex.Replace(Regex.Replace(Html ?? "", "<script.*?</script>|<[^>]+>", " ", RegexOptions.Singleline), @"\s+", " ")); }
        }

        /// <summary>Runs the action while the active year ends on the given day, then puts the year's end back.</summary>
        public static void WithYearEnd(DateTime end, Action action)
        {
            object toDate = DataAccess.Scalar("SELECT ToDate FROM YearSettings WHERE IsActive = 1");
            DataAccess.Execute("UPDATE YearSettings SET ToDate = @p0 WHERE IsActive = 1", end);
            try
            {
                action();
            }
            finally
            {
                DataAccess.Execute("UPDATE YearSettings SET ToDate = @p0 WHERE IsActive = 1", toDate);
            }
        }

        /// <summary>The mail files the site wrote to its pickup folder.</summary>
        public static string[] Mails()
        {
            string dir = Path.Combine(Root, "App_Data", "mail");
            return Directory.Exists(dir) ? Directory.GetFiles(dir, "*.eml").Select(File.ReadAllText).ToArray() : new string[0];
        }

        public void Dispose()
        {
            client.Dispose();
        }
    }
}
