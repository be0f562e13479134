/*
 * Gives every test class in the "site" collection one running site and helpers to drive it like a
 * browser. The constructor locates the repository by walking up to start.sh, copies src/ into a
 * temporary root, launches start.sh and polls until a page answers. Get, Post, Click and PostFile
 * rebuild a WebForms postback from the fields of a previously fetched page and return the next
 * page's HTML. Sql runs sqlite3 on the copy's database. Row, HasRow and RowText locate Repeater
 * rows by their hfId hidden field, and Dispose stops the server and removes the copy.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

namespace Microblog.Tests
{
    /// <summary>
    /// xUnit creates one Site for this collection, hands it to each test class's constructor and
    /// disposes it after all of them have run.
    /// </summary>
    [CollectionDefinition("site")]
    public class SiteCollection : ICollectionFixture<Site> { }

    /// <summary>
    /// Starts the site as start.sh does, on a port of its own, over a copy of src/ with a fresh database,
    /// and drives its pages as a browser does.
    /// </summary>
    public class Site : IDisposable
    {
        /// <summary>
        /// A new GUID per run keeps concurrent or leftover copies apart.
        /// </summary>
        public readonly string Root = Path.Combine(Path.GetTempPath(), "microblog-test-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Uses the default handler, which follows redirects itself and sends no credentials. Tests
        /// use it to see the authentication challenge.
        /// </summary>
        public readonly HttpClient Anonymous = new HttpClient { BaseAddress = new Uri("http://127.0.0.1:18080/manage/Microblog/") };
        /// <summary>
        /// Redirects are off here so Read can re-request through this same client, keeping the
        /// Basic header set in the constructor on the redirected request.
        /// </summary>
        readonly HttpClient admin = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false }) { BaseAddress = new Uri("http://127.0.0.1:18080/manage/Microblog/") };
        readonly Process process;

        public Site()
        {
            string repo = AppContext.BaseDirectory;
            // Walks up from the test binaries to the first folder holding start.sh. If there is
            // none, repo becomes null at the filesystem root and Path.Combine throws.
            while (!File.Exists(Path.Combine(repo, "start.sh")))
            {
                repo = Path.GetDirectoryName(repo);
            }
            Copy(Path.Combine(repo, "src"), Root);
            ProcessStartInfo info = new ProcessStartInfo("bash", Path.Combine(repo, "start.sh"));
            // The port matches the base address of both clients, and WEB_ROOT points the script at
            // the copy.
            info.Environment["PORT"] = "18080";
            info.Environment["WEB_ROOT"] = Root;
            process = Process.Start(info);
            admin.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic", Convert.ToBase64String(Encoding.UTF8.GetBytes("admin:admin888")));
            // Retries once a second while connecting fails with HttpRequestException, up to 120
            // failures. A non-success status also throws it through EnsureSuccessStatusCode, so
            // error pages are retried too. After that the exception escapes and the fixture fails
            // to start.
            for (int i = 0; ; i++)
            {
                try
                {
                    Get("ClassManage.aspx");
                    break;
                }
                catch (HttpRequestException) when (i < 120)
                {
                    Thread.Sleep(1000);
                }
            }
        }

        /// <summary>
        /// Recursively copies a tree, skipping files ending in ".db" and, at any depth, directories
        /// whose names end in "obj" or "UploadFiles".
        /// </summary>
        static void Copy(string from, string to)
        {
            Directory.CreateDirectory(to);
            foreach (string file in Directory.GetFiles(from).Where(f => !f.EndsWith(".db")))
            {
                File.Copy(file, Path.Combine(to, Path.GetFileName(file)));
            }
            foreach (string dir in Directory.GetDirectories(from).Where(d => !d.EndsWith("obj") && !d.EndsWith("UploadFiles")))
            {
                Copy(dir, Path.Combine(to, Path.GetFileName(dir)));
            }
        }

        public void Dispose()
        {
            // Sends SIGTERM to the bash process, waits up to ten seconds for it to exit, then
            // deletes the copied tree.
            Process.Start("kill", "-TERM " + process.Id).WaitForExit();
            process.WaitForExit(10000);
            Directory.Delete(Root, true);
        }

        public static string Unique(string prefix)
        {
            // Appends the first 8 hex digits of a new GUID, so "用户" becomes something like
            // "用户3f2a9c1e".
            return prefix + Guid.NewGuid().ToString("N").Substring(0, 8);
        }

        /// <summary>Runs SQL with sqlite3 on the site's database and returns what it prints.</summary>
        public string Sql(string sql)
        {
            // sqlite3's default output joins columns with "|" and rows with newlines, which the
            // tests' expected strings rely on. ArgumentList passes the SQL as one argument with no
            // shell quoting. Standard error is not captured, so a failing statement shows only as
            // missing output.
            ProcessStartInfo info = new ProcessStartInfo("sqlite3") { RedirectStandardOutput = true };
            info.ArgumentList.Add(Path.Combine(Root, "App_Data", "Microblog.db"));
            info.ArgumentList.Add(sql);
            using (Process p = Process.Start(info))
            {
                string output = p.StandardOutput.ReadToEnd().Trim();
                p.WaitForExit();
                return output;
            }
        }

        public string Get(string url)
        {
            // Blocks on the async call, so every helper here is synchronous.
            return Read(admin.GetAsync(url).Result);
        }

        /// <summary>Follows a redirect with the credentials, as a browser does.</summary>
        string Read(HttpResponseMessage response)
        {
            // Only 302 is followed. Location is resolved against the request URI and fetched
            // through Get, so chains of redirects are followed too. Any other non-2xx status
            // throws.
            if (response.StatusCode == HttpStatusCode.Found)
            {
                return Get(new Uri(response.RequestMessage.RequestUri, response.Headers.Location).ToString());
            }
            response.EnsureSuccessStatusCode();
            return response.Content.ReadAsStringAsync().Result;
        }

        /// <summary>Posts the page's form back with the given fields changed (null unchecks).</summary>
        public string Post(string url, string html, params string[] changes)
        {
            // Without a file, PostFile sends the fields URL-encoded.
            return PostFile(url, html, null, null, changes);
        }

        /// <summary>Posts back as a LinkButton or an AutoPostBack control does.</summary>
        public string Click(string url, string html, string target, params string[] changes)
        {
            // The event fields are appended after changes, so they override any same-named
            // entries. WebForms reads __EVENTTARGET to decide which control's event to raise.
            return Post(url, html, changes.Concat(new[] { "__EVENTTARGET", target, "__EVENTARGUMENT", "" }).ToArray());
        }

        public string PostFile(string url, string html, string fileName, byte[] file, params string[] changes)
        {
            // changes holds name/value pairs; an odd count throws at changes[i + 1]. Names not on
            // the page are added, and a null value drops the field, like an unchecked box.
            Dictionary<string, string> fields = Fields(html);
            for (int i = 0; i < changes.Length; i += 2)
            {
                fields[changes[i]] = changes[i + 1];
            }
            IEnumerable<KeyValuePair<string, string>> posted = fields.Where(f => f.Value != null);
            HttpContent content = new FormUrlEncodedContent(posted);
            // With a file, the same fields are sent as multipart parts plus the file under the
            // fixed field name FileUpload1. Names and the file name are quoted by hand.
            if (file != null)
            {
                MultipartFormDataContent form = new MultipartFormDataContent();
                foreach (KeyValuePair<string, string> field in posted)
                {
                    form.Add(new StringContent(field.Value), "\"" + field.Key + "\"");
                }
                form.Add(new ByteArrayContent(file), "\"FileUpload1\"", "\"" + fileName + "\"");
                content = form;
            }
            return Read(admin.PostAsync(url, content).Result);
        }

        /// <summary>The fields a browser posts: inputs, checked boxes, selected options, text areas.</summary>
        public static Dictionary<string, string> Fields(string html)
        {
            // An input counts only if it has a name, is not disabled, and is hidden, text (the
            // default when no type is given) or checked. A checked box with no value posts "on".
            // Buttons are left out, so tests must add the button they press.
            Dictionary<string, string> fields = new Dictionary<string, string>();
            foreach (Match m in Regex.Matches(html, "<input [^>]*>"))
            {
                Dictionary<string, string> a = Attributes(m.Value);
                string type = a.GetValueOrDefault("type", "text");
                if (a.ContainsKey("name") && !a.ContainsKey("disabled") && (type == "hidden" || type == "text" || a.ContainsKey("checked")))
                {
                    fields[a["name"]] = a.GetValueOrDefault("value", type == "text" ? "" : "on");
                }
            }
            // Takes the first option whose tag contains "selected", else the first option. A
            // select with no options is skipped, and a missing name or value throws.
            foreach (Match m in Regex.Matches(html, "<select ([^>]*)>(.*?)</select>", RegexOptions.Singleline))
            {
                List<Match> options = Regex.Matches(m.Groups[2].Value, "<option [^>]*>").ToList();
                Match chosen = options.FirstOrDefault(o => o.Value.Contains("selected")) ?? options.FirstOrDefault();
                if (chosen != null)
                {
                    fields[Attributes(m.Groups[1].Value)["name"]] = Attributes(chosen.Value)["value"];
                }
            }
            // Decodes the text and drops leading line breaks, as a browser's form data would.
            foreach (Match m in Regex.Matches(html, "<textarea ([^>]*)>(.*?)</textarea>", RegexOptions.Singleline))
            {
                fields[Attributes(m.Groups[1].Value)["name"]] = WebUtility.HtmlDecode(m.Groups[2].Value).TrimStart('\r', '\n');
            }
            return fields;
        }

        static Dictionary<string, string> Attributes(string tag)
        {
            // Reads only double-quoted name="value" pairs; names may contain $, : and -. A
            // repeated attribute name makes ToDictionary throw.
            return Regex.Matches(tag, "([\\w$:-]+)=\"([^\"]*)\"").ToDictionary(m => m.Groups[1].Value, m => WebUtility.HtmlDecode(m.Groups[2].Value));
        }

        /// <summary>The name of a control in the Repeater row whose hfId holds the id.</summary>
        public static string Row(string html, object id, string control)
        {
            // Swaps the hfId suffix for the wanted control, so a key such as repter$ctl01$hfId
            // becomes repter$ctl01$lbDel. First throws if no row holds the id.
            return Fields(html).First(f => f.Key.EndsWith("$hfId") && f.Value == id.ToString()).Key.Replace("$hfId", "$" + control);
        }

        public static bool HasRow(string html, object id)
        {
            // Same match as Row, but answers false instead of throwing when the id is absent.
            return Fields(html).Any(f => f.Key.EndsWith("$hfId") && f.Value == id.ToString());
        }

        /// <summary>The text of a Repeater row, one space between cells.</summary>
        public static string RowText(string html, object id)
        {
            // Takes the first chunk after a literal "<tr>" that contains the hfId name in quotes,
            // cut at "</tr>". Each tag becomes a space and whitespace runs collapse to one space.
            string name = Row(html, id, "hfId");
            string row = html.Split("<tr>").First(r => r.Contains("\"" + name + "\"")).Split("</tr>")[0];
            return Regex.Replace(Regex.Replace(row, "<[^>]+>", " "), "\\s+", " ").Trim();
        }
    }
}
