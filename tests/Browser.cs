/*
 * Emulates a browser against the running site for the xUnit tests. Every response passes through
 * Read, which replaces the form state (posted fields and submit buttons) with what it scrapes from
 * the returned HTML. Set, Check and Attach edit that state; Click and PostBack copy it, add the
 * pressed button or the event target, and hand it to Post, which sends it to the form's action and
 * then calls Read again. One cookie container carries the session from request to request, so a
 * page must be fetched before its controls can be set or pressed. The assembly attribute makes the
 * test classes run one at a time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace evberex.Tests
{
    /// <summary>
    /// Drives the started site the way a browser does: it keeps the cookies, reads the form that
    /// each page sends, and posts it back with the hidden fields it received.
    /// </summary>
    public class Browser
    {
        /// <summary>
        /// Relative URLs such as "Account/Login.aspx" resolve against this base, so a value given
        /// through EVBEREX_URL with a path needs its trailing slash, or the last path segment is
        /// dropped.
        /// </summary>
        public static readonly string BaseUrl = Environment.GetEnvironmentVariable("EVBEREX_URL") ?? "http://127.0.0.1:8085/";

        /// <summary>
        /// Each Browser owns its own client and cookie container, so the sign-in cookie follows
        /// every later Get and Post of that instance, and two instances act as two separate users.
        /// </summary>
        private readonly HttpClient client = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer() }) { BaseAddress = new Uri(BaseUrl) };
        /// <summary>
        /// Rebuilt by Read from every page, so values set before a request are gone after it and
        /// must be set again on the new page.
        /// </summary>
        private Dictionary<string, string> fields = new Dictionary<string, string>();
        /// <summary>
        /// When this holds anything, Post sends a multipart body; Post empties it, so each attached
        /// file goes with one post only.
        /// </summary>
        private readonly Dictionary<string, (string Name, byte[] Bytes)> files = new Dictionary<string, (string, byte[])>();
        /// <summary>
        /// Kept apart from fields so that only the pressed button is posted, as a browser does.
        /// </summary>
        private List<string> buttons = new List<string>();

        public string Html { get; private set; } = "";
        public byte[] Body { get; private set; } = new byte[0];
        public HttpResponseMessage Response { get; private set; }
        /// <summary>
        /// HttpClient follows redirects by default and RequestMessage is the last request made, so
        /// this path shows where a login or logout finally landed.
        /// </summary>
        public string Path => Response.RequestMessage.RequestUri.AbsolutePath;
        /// <summary>The alerts that a browser runs: each must end its statement, so that two script blocks run one after the other.</summary>
        public IEnumerable<string> Alerts => Regex.Matches(Html, @"alert\('([^']*)'\)(?=;|//|\s)").Select(m => m.Groups[1].Value);

        /// <summary>
        /// Fails the test at once, by asserting the landing on /default.aspx, when the credentials
        /// are refused.
        /// </summary>
        public static async Task<Browser> SignIn(string user, string password)
        {
            Browser browser = new Browser();
            await browser.Get("Account/Login.aspx");
            browser.Set("txtUserName", user).Set("txtUserPass", password);
            await browser.Click("cmdLogin");
            Assert.Equal("/default.aspx", browser.Path);
            return browser;
        }

        public async Task Get(string url)
        {
            await Read(await client.GetAsync(url));
        }

        /// <summary>Sets a field whose name ends with the control's ID.</summary>
        public Browser Set(string id, string value)
        {
            // Looks only among names Read put into fields, so it reaches text inputs, hidden
            // fields and selects but throws for a disabled control or an unchecked box. An id such
            // as ddlULB matches a name ending in "$ddlULB".
            fields[FullName(id, fields.Keys)] = value;
            return this;
        }

        public Browser Check(string id, bool on)
        {
            // Searches every name attribute in the HTML, because an unchecked box is absent from
            // fields; switching it off removes the name, since a browser posts nothing for an
            // unchecked box.
            string name = FullName(id, Regex.Matches(Html, @"name=""([^""]+)""").Select(m => m.Groups[1].Value));
            if (on) fields[name] = "on"; else fields.Remove(name);
            return this;
        }

        public Browser Attach(string id, string fileName, byte[] bytes)
        {
            // The pattern expects type="file" directly before name, which is the attribute order
            // this lookup relies on.
            files[FullName(id, Regex.Matches(Html, @"type=""file"" name=""([^""]+)""").Select(m => m.Groups[1].Value))] = (fileName, bytes);
            return this;
        }

        /// <summary>
        /// Returns the decoded option texts of the matching select joined by "|": two options A and
        /// B give "A|B", and a select with no options, or no such select, gives "".
        /// </summary>
        public string Options(string id) => string.Join("|", Regex.Matches(SelectOf(id), @"<option[^>]*>([^<]*)</option>").Select(m => WebUtility.HtmlDecode(m.Groups[1].Value)));

        /// <summary>Presses a submit button or an image button.</summary>
        public Task Click(string id)
        {
            // Works on a copy, so the button's own entry is sent with this post only.
            Dictionary<string, string> post = new Dictionary<string, string>(fields);
            string name = FullName(id, buttons);
            // An image button is posted as click coordinates, name.x and name.y, rather than as a
            // name=value pair.
            if (Regex.IsMatch(Html, @"type=""image"" name=""" + Regex.Escape(name) + @""""))
            {
                post[name + ".x"] = "1";
                post[name + ".y"] = "1";
            }
            else
            {
                // A submit button posts its own value; the pattern needs value right after name,
                // and when it does not match an empty value is sent.
                post[name] = Regex.Match(Html, @"name=""" + Regex.Escape(name) + @""" value=""([^""]*)""").Groups[1].Value;
            }
            return Post(post);
        }

        /// <summary>Raises __doPostBack for a LinkButton or an AutoPostBack control.</summary>
        public Task PostBack(string id)
        {
            Dictionary<string, string> post = new Dictionary<string, string>(fields);
            // LinkButtons are not inputs, so their target is taken from the HTML-encoded
            // __doPostBack call, where &#39; stands for the quotes; the id may follow a
            // $-separated prefix.
            Match link = Regex.Match(Html, @"__doPostBack\(&#39;([^&]*\$?" + Regex.Escape(id) + @")&#39;");
            // Without such a call the id is looked up among the fields, which covers a select or
            // input that posts back on change.
            post["__EVENTTARGET"] = link.Success ? link.Groups[1].Value : FullName(id, fields.Keys);
            return Post(post);
        }

        private async Task Post(Dictionary<string, string> post)
        {
            // The action is decoded and resolved against the current page URL, so a relative
            // action with a query string goes where a browser would send it.
            string action = WebUtility.HtmlDecode(Regex.Match(Html, @"<form[^>]*action=""([^""]*)""").Groups[1].Value);
            Uri target = new Uri(Response.RequestMessage.RequestUri, action);
            HttpContent content;
            // A file input is only read from a multipart body; any other post is URL-encoded like
            // a plain form.
            if (files.Count > 0)
            {
                MultipartFormDataContent multipart = new MultipartFormDataContent();
                foreach (var pair in post) multipart.Add(new StringContent(pair.Value), pair.Key);
                foreach (var file in files) multipart.Add(new ByteArrayContent(file.Value.Bytes), file.Key, file.Value.Name);
                content = multipart;
            }
            else
            {
                content = new FormUrlEncodedContent(post);
            }
            // Cleared before the request is sent, so an attached file is not posted again even if
            // this request throws.
            files.Clear();
            await Read(await client.PostAsync(target, content));
        }

        /// <summary>
        /// Collects what a browser would submit: disabled inputs and selects are skipped, submit
        /// and image inputs are listed as buttons, checkboxes and radios count only when checked
        /// (value defaulting to "on"), file inputs are left to Attach, and other inputs keep their
        /// value or "".
        /// </summary>
        private async Task Read(HttpResponseMessage response)
        {
            Response = response;
            Body = await response.Content.ReadAsByteArrayAsync();
            string type = response.Content.Headers.ContentType?.MediaType ?? "";
            // A download leaves Html empty and so clears fields and buttons; a page has to be
            // fetched again before the next Click.
            Html = type == "text/html" ? System.Text.Encoding.UTF8.GetString(Body) : "";
            fields = new Dictionary<string, string>();
            buttons = new List<string>();
            foreach (Match input in Regex.Matches(Html, @"<input\b[^>]*>"))
            {
                string tag = input.Value;
                string name = Attribute(tag, "name");
                string kind = Attribute(tag, "type") ?? "text";
                // An input without a type counts as text, as in HTML.
                if (name == null || tag.Contains("disabled=")) continue;
                if (kind == "submit" || kind == "image") buttons.Add(name);
                else if (kind == "checkbox" || kind == "radio") { if (tag.Contains("checked=")) fields[name] = Attribute(tag, "value") ?? "on"; }
                else if (kind != "file") fields[name] = Attribute(tag, "value") ?? "";
            }
            foreach (Match select in Regex.Matches(Html, @"<select\b[^>]*>.*?</select>", RegexOptions.Singleline))
            {
                string name = Attribute(select.Value, "name");
                if (name == null || Regex.IsMatch(select.Value, @"^<select[^>]*disabled=")) continue;
                // Posts the selected option, else the first; the pattern expects
                // selected="selected" before value, and a select without options posts nothing.
                Match chosen = Regex.Match(select.Value, @"<option selected=""selected"" value=""([^""]*)""");
                if (!chosen.Success) chosen = Regex.Match(select.Value, @"<option[^>]*value=""([^""]*)""");
                if (chosen.Success) fields[name] = WebUtility.HtmlDecode(chosen.Groups[1].Value);
            }
        }

        private string SelectOf(string id) => Regex.Match(Html, @"<select\b[^>]*name=""[^""]*" + Regex.Escape(id) + @"""[^>]*>.*?</select>", RegexOptions.Singleline).Value;

        /// <summary>
        /// Returns the decoded value of the first such attribute, or null when the tag has none;
        /// the \b keeps "value" from matching inside a name such as "defaultvalue".
        /// </summary>
        private static string Attribute(string tag, string attribute)
        {
            Match m = Regex.Match(tag, @"\b" + attribute + @"=""([^""]*)""");
            return m.Success ? WebUtility.HtmlDecode(m.Groups[1].Value) : null;
        }

        /// <summary>
        /// Takes the first name equal to the id or ending with "$" plus the id, and throws when
        /// there is none. The "$" keeps "ddlULB" from matching "xddlULB", but two controls with the
        /// same id under different prefixes resolve to whichever comes first.
        /// </summary>
        private static string FullName(string id, IEnumerable<string> names)
        {
            return names.FirstOrDefault(n => n == id || n.EndsWith("$" + id)) ?? throw new InvalidOperationException("no field " + id);
        }
    }
}
