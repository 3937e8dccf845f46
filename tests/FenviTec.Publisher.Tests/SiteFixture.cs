/*
 * Runs the site under test for xUnit and drives it over HTTP. The fixture copies the repository's
 * src tree to a fresh temporary directory, starts start.sh with a free port, that copy and a run
 * directory, and blocks until the home page serves its footer. A Browser keeps one cookie
 * container and records the last response, URL and HTML; Post and PostBack build the next request
 * from that HTML, so each one needs a page fetched first. Forms holds static regex helpers that
 * pull rows, commands, box names and postback targets out of a page's HTML.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

namespace FenviTec.Publisher.Tests
{
    /// <summary>
    /// Starts the site with start.sh on a temporary copy of the served root and a free port,
    /// and stops all it started; the tracked data files never change.
    /// </summary>
    public sealed class SiteFixture : IDisposable
    {
        /// <summary>
        /// The bash process running start.sh; Dispose sends it TERM.
        /// </summary>
        private readonly Process _process;

        public SiteFixture()
        {
            string repository = RepositoryRoot();
            // A new GUID per fixture gives each run its own copy, so tests can write into Root
            // while the files under src stay unchanged.
            Root = Path.Combine(Path.GetTempPath(), "fenvitec-site-" + Guid.NewGuid().ToString("N"));
            RunDirectory = Root + "-run";
            // The site is served from this copy, and directories named obj are left out.
            CopyDirectory(Path.Combine(repository, "src"), Root);

            int port = FreePort();
            BaseUrl = "http://127.0.0.1:" + port + "/";
            // Passes start.sh path, port, served root and run directory as arguments, with the
            // paths quoted so spaces survive.
            _process = Process.Start(new ProcessStartInfo("bash", string.Format("\"{0}\" {1} \"{2}\" \"{3}\"", Path.Combine(repository, "start.sh"), port, Root, RunDirectory))
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true
            });
            // Redirected output has to be drained or the child can block on a full pipe; the
            // handlers throw the lines away.
            _process.OutputDataReceived += (sender, e) => { };
            _process.ErrorDataReceived += (sender, e) => { };
            _process.BeginOutputReadLine();
            _process.BeginErrorReadLine();

            // Connection errors are retried once a second. The filter lets an exception escape the
            // constructor once five minutes pass or the process exits.
            DateTime deadline = DateTime.UtcNow.AddMinutes(5);
            while (true)
            {
                try
                {
                    // The footer marker shows the page rendered fully, not just that the port
                    // accepted a connection.
                    if (new Browser(BaseUrl).Get("Default.aspx").Contains("id=\"footer\""))
                    {
                        return;
                    }
                }
                catch (Exception) when (DateTime.UtcNow < deadline && !_process.HasExited)
                {
                }

                Thread.Sleep(1000);
            }
        }

        public string BaseUrl { get; private set; }

        /// <summary>Gets the physical path of the served copy.</summary>
        public string Root { get; private set; }

        public string RunDirectory { get; private set; }

        public Browser NewBrowser()
        {
            return new Browser(BaseUrl);
        }

        /// <summary>Returns a new browser logged in as the given person.</summary>
        public Browser LogIn(string username, string password)
        {
            Browser browser = NewBrowser();
            browser.Get("Login.aspx");
            browser.Post(Forms.Fields("UsernameField", username, "PasswordField", password), "SubmitButton");
            return browser;
        }

        /// <summary>
        /// Returns the mails in the sink that contain the text, waiting a little for them to arrive.
        /// </summary>
        public List<string> Mails(string text)
        {
            // The mail sink is read from the run directory's mail/new folder, one file per mail.
            string directory = Path.Combine(RunDirectory, "mail", "new");
            // Polls up to 20 times at 500 ms, about ten seconds, then returns an empty list rather
            // than throwing.
            for (int i = 0; i < 20; i++)
            {
                List<string> mails = Directory.Exists(directory)
                                         ? Directory.GetFiles(directory).Select(File.ReadAllText).Where(m => m.Contains(text)).ToList()
                                         : new List<string>();
                if (mails.Count > 0)
                {
                    return mails;
                }

                Thread.Sleep(500);
            }

            return new List<string>();
        }

        public void Dispose()
        {
            // Sends SIGTERM through the kill command and then gives the process up to 20 seconds
            // to exit before both directories are deleted.
            Process.Start("kill", "-TERM " + _process.Id).WaitForExit();
            _process.WaitForExit(20000);
            Directory.Delete(Root, true);
            Directory.Delete(RunDirectory, true);
        }

        /// <summary>
        /// Walks up from the test binaries' directory, one parent at a time, until it finds a
        /// directory containing start.sh.
        /// </summary>
        internal static string RepositoryRoot()
        {
            var directory = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (!File.Exists(Path.Combine(directory.FullName, "start.sh")))
            {
                directory = directory.Parent;
            }

            return directory.FullName;
        }

        /// <summary>
        /// Recursive copy that skips every subdirectory named obj at any depth; File.Copy does not
        /// overwrite, so the target is expected to be new.
        /// </summary>
        private static void CopyDirectory(string source, string target)
        {
            Directory.CreateDirectory(target);
            foreach (string file in Directory.GetFiles(source))
            {
                File.Copy(file, Path.Combine(target, Path.GetFileName(file)));
            }

            foreach (string directory in Directory.GetDirectories(source).Where(d => Path.GetFileName(d) != "obj"))
            {
                CopyDirectory(directory, Path.Combine(target, Path.GetFileName(directory)));
            }
        }

        /// <summary>
        /// Tries random ports in 20000–39999 until the port and the next two are all bindable; for
        /// example, 25000 needs 25000, 25001 and 25002 free.
        /// </summary>
        private static int FreePort()
        {
            var random = new Random();
            while (true)
            {
                int port = random.Next(20000, 40000);
                if (Enumerable.Range(port, 3).All(IsFree))
                {
                    return port;
                }
            }
        }

        /// <summary>
        /// Binds and releases a loopback listener; a SocketException, such as address in use,
        /// counts as taken.
        /// </summary>
        private static bool IsFree(int port)
        {
            try
            {
                var listener = new TcpListener(IPAddress.Loopback, port);
                listener.Start();
                listener.Stop();
                return true;
            }
            catch (SocketException)
            {
                return false;
            }
        }
    }

    /// <summary>
    /// xUnit creates one SiteFixture for every test class in the "Site" collection and disposes it
    /// after the last one, and tests in a collection do not run in parallel.
    /// </summary>
    [CollectionDefinition("Site")]
    public class SiteCollection : ICollectionFixture<SiteFixture>
    {
    }

    /// <summary>
    /// A browser of the site: keeps its cookies, follows redirects, and posts forms with their hidden fields
    /// and current values as a browser does.
    /// </summary>
    public class Browser
    {
        private readonly HttpClient _client;

        public Browser(string baseUrl)
        {
            Cookies = new CookieContainer();
            // The handler's cookie container keeps the session between requests, and
            // HttpClientHandler follows redirects by default.
            _client = new HttpClient(new HttpClientHandler { CookieContainer = Cookies }) { BaseAddress = new Uri(baseUrl), Timeout = TimeSpan.FromMinutes(3) };
        }

        public CookieContainer Cookies { get; private set; }

        /// <summary>Gets the URL of the last page, after redirects.</summary>
        public Uri Url { get; private set; }

        /// <summary>Gets the last page.</summary>
        public string Html { get; private set; }

        public HttpResponseMessage Response { get; private set; }

        public string Get(string url)
        {
            return Send(new HttpRequestMessage(HttpMethod.Get, url));
        }

        /// <summary>
        /// Posts the last page's form; fields are named by the end of their name (e.g. UsernameField),
        /// the button by the end of its name as well.
        /// </summary>
        public string Post(IDictionary<string, string> fields, string button)
        {
            // Starts from what the page already holds, hidden fields included, so given fields
            // only override or add.
            Dictionary<string, string> values = FormValues();
            foreach (KeyValuePair<string, string> field in fields)
            {
                values[FullName(field.Key)] = field.Value;
            }

            if (button != null)
            {
                string name = FullName(button);
                // Only the clicked button is sent, with the value read from its tag; if no tag
                // matches, the value is empty.
                values[name] = Regex.Match(Html, "name=\"" + Regex.Escape(name) + "\" value=\"([^\"]*)\"").Groups[1].Value;
            }

            return PostValues(values);
        }

        /// <summary>
        /// Posts back an event of a control as its javascript link does (e.g. a grid's Sort$Name).
        /// </summary>
        public string PostBack(string target, string argument, IDictionary<string, string> fields = null)
        {
            Dictionary<string, string> values = FormValues();
            // A null fields argument posts the page's values unchanged.
            foreach (KeyValuePair<string, string> field in fields ?? new Dictionary<string, string>())
            {
                values[FullName(field.Key)] = field.Value;
            }

            values["__EVENTTARGET"] = FullName(target);
            values["__EVENTARGUMENT"] = argument;
            return PostValues(values);
        }

        /// <summary>Returns the full name of the form field whose name ends with the given part.</summary>
        public string FullName(string part)
        {
            // The first name on the page ending in "$" plus the part wins, e.g.
            // "ctl00$Main$UsernameField" for "UsernameField"; with no match the part is used as
            // is.
            Match match = Regex.Match(Html, "name=\"([^\"]*\\$" + Regex.Escape(part) + ")\"");
            return match.Success ? match.Groups[1].Value : part;
        }

        private string PostValues(Dictionary<string, string> values)
        {
            // The form's action is HTML-decoded (e.g. &amp;) and resolved against the last URL; an
            // empty action posts back to that URL.
            var action = WebUtility.HtmlDecode(Regex.Match(Html, "<form[^>]*action=\"([^\"]*)\"").Groups[1].Value);
            var request = new HttpRequestMessage(HttpMethod.Post, new Uri(Url, action)) { Content = new FormUrlEncodedContent(values) };
            return Send(request);
        }

        /// <summary>
        /// Gathers values as a browser would submit them, by scanning inputs, then selects, then
        /// textareas; a later match with the same name overwrites an earlier one.
        /// </summary>
        private Dictionary<string, string> FormValues()
        {
            var values = new Dictionary<string, string>();
            foreach (Match input in Regex.Matches(Html, "<input[^>]*>"))
            {
                string tag = input.Value;
                string name = Attribute(tag, "name");
                string type = Attribute(tag, "type") ?? "text";
                // Buttons are left to Post, and a checkbox or radio is sent only when its tag
                // contains "checked".
                if (name == null || type == "submit" || type == "image" || ((type == "checkbox" || type == "radio") && !tag.Contains("checked")))
                {
                    continue;
                }

                // A checked checkbox is sent as "on" whatever its value attribute says; inputs
                // without a type count as text.
                values[name] = type == "checkbox" ? "on" : WebUtility.HtmlDecode(Attribute(tag, "value") ?? string.Empty);
            }

            foreach (Match select in Regex.Matches(Html, "<select[^>]*name=\"([^\"]*)\"[^>]*>(.*?)</select>", RegexOptions.Singleline))
            {
                // Takes the first option marked selected, else the first option, else an empty
                // string.
                Match option = Regex.Match(select.Groups[2].Value, "<option[^>]*selected[^>]*value=\"([^\"]*)\"");
                if (!option.Success)
                {
                    option = Regex.Match(select.Groups[2].Value, "<option[^>]*value=\"([^\"]*)\"");
                }

                values[select.Groups[1].Value] = WebUtility.HtmlDecode(option.Groups[1].Value);
            }

            foreach (Match area in Regex.Matches(Html, "<textarea[^>]*name=\"([^\"]*)\"[^>]*>(.*?)</textarea>", RegexOptions.Singleline))
            {
                // Leading line breaks are dropped, as browsers ignore the newline right after the
                // opening tag.
                values[area.Groups[1].Value] = WebUtility.HtmlDecode(area.Groups[2].Value.TrimStart('\r', '\n'));
            }

            return values;
        }

        private static string Attribute(string tag, string name)
        {
            // The leading whitespace keeps "name" from matching inside, e.g., "data-name"; only
            // double-quoted values are read.
            Match match = Regex.Match(tag, "\\s" + name + "=\"([^\"]*)\"");
            return match.Success ? match.Groups[1].Value : null;
        }

        private string Send(HttpRequestMessage request)
        {
            // Blocks on the response, then updates Response, Url and Html together so the next
            // Post reads this page.
            Response = _client.SendAsync(request).Result;
            Url = Response.RequestMessage.RequestUri;
            Html = Response.Content.ReadAsStringAsync().Result;
            return Html;
        }
    }

    /// <summary>
    /// Reads the site's forms and grids.
    /// </summary>
    public static class Forms
    {
        /// <summary>
        /// Reads alternating names and values, e.g. Fields("A", "1", "B", "2"); a repeated name
        /// keeps its last value.
        /// </summary>
        public static Dictionary<string, string> Fields(params string[] namesAndValues)
        {
            var fields = new Dictionary<string, string>();
            for (int i = 0; i < namesAndValues.Length; i += 2)
            {
                fields[namesAndValues[i]] = namesAndValues[i + 1];
            }

            return fields;
        }

        public static string Row(string html, string text)
        {
            // Returns the first table row containing the text; First throws
            // InvalidOperationException when no row has it.
            return Regex.Matches(html, "<tr.*?</tr>", RegexOptions.Singleline).Cast<Match>().First(m => m.Value.Contains(text)).Value;
        }

        /// <summary>Returns a grid command's argument (e.g. Edit$3) in the row that shows the text.</summary>
        public static string RowCommand(string html, string text, string command)
        {
            // Matches the command name followed by "$" and digits inside that row, e.g. "Edit"
            // gives "Edit$3"; an empty string if absent.
            return Regex.Match(Row(html, text), command + "\\$[0-9]+").Value;
        }

        /// <summary>Returns the name of the text box of a bound field, which has the field's header as its title.</summary>
        public static string Box(string html, string title)
        {
            // Needs the name attribute directly followed by the title attribute; otherwise it
            // returns an empty string.
            return Regex.Match(html, "name=\"([^\"]+)\" title=\"" + Regex.Escape(title) + "\"").Groups[1].Value;
        }

        /// <summary>Returns the postback target of a link such as Update or Insert.</summary>
        public static string Link(string html, string text)
        {
            // Matches a postback link with encoded quotes and an empty argument whose text follows
            // the closing tag of the opening anchor.
            return Regex.Match(html, "__doPostBack\\(&#39;([^&]+)&#39;,&#39;&#39;\\)\">" + text + "<").Groups[1].Value;
        }
    }
}
