using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

namespace Site.Tests;

/// <summary>Small helpers the tests share: form fields from name/value pairs, and the site's password hash.</summary>
public static class Forms
{
    public static Dictionary<string, string> F(params string[] pairs)
    {
        var d = new Dictionary<string, string>();
        for (int i = 0; i < pairs.Length; i += 2)
        {
            d[pairs[i]] = pairs[i + 1];
        }
        return d;
    }

    /// <summary>Uppercase hex MD5, as the site stores passwords.</summary>
    public static string Md5(string text) => Convert.ToHexString(System.Security.Cryptography.MD5.HashData(Encoding.UTF8.GetBytes(text)));
}

[CollectionDefinition("site")]
public class SiteCollection : ICollectionFixture<SiteFixture> { }

/// <summary>Starts the site from run.sh on a free loopback port, against a fresh copy of the web root and database.</summary>
public sealed class SiteFixture : IDisposable
{
    public string Root { get; }
    public string WebRoot { get; }
    public int Port { get; }
    private readonly Process process;

    public SiteFixture()
    {
        Root = AppContext.BaseDirectory;
        while (!File.Exists(Path.Combine(Root, "Site.csproj")))
        {
            Root = Path.GetDirectoryName(Root);
        }
        WebRoot = Path.Combine(Path.GetTempPath(), "site-test-" + Guid.NewGuid().ToString("N"));
        CopyDirectory(Path.Combine(Root, "site"), WebRoot);
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        Port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        var start = new ProcessStartInfo("bash", $"run.sh \"{WebRoot}\" {Port}")
        {
            WorkingDirectory = Root,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
        };
        start.Environment["SKIP_BUILD"] = "1";
        process = Process.Start(start);
        process.OutputDataReceived += (s, e) => { };
        process.ErrorDataReceived += (s, e) => { };
        process.BeginOutputReadLine();
        process.BeginErrorReadLine();
        using var client = new HttpClient { Timeout = TimeSpan.FromSeconds(60) };
        var until = DateTime.Now.AddMinutes(4);
        while (true)
        {
            try
            {
                if (client.GetAsync(Url("/default.aspx")).Result.StatusCode == HttpStatusCode.OK)
                {
                    break;
                }
            }
            catch (Exception) when (DateTime.Now < until)
            {
            }
            if (DateTime.Now > until || process.HasExited)
            {
                throw new InvalidOperationException("the site did not start");
            }
            Thread.Sleep(500);
        }
    }

    public string Url(string path) => $"http://127.0.0.1:{Port}{path}";

    public Client NewClient() => new Client(this);

    /// <summary>Runs SQL on the site's database with the sqlite3 tool; returns its output (rows as lines, columns split by '|').</summary>
    public string Sql(string sql)
    {
        var start = new ProcessStartInfo("sqlite3", $"\"{Path.Combine(WebRoot, "App_Data", "site.db")}\"")
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            StandardOutputEncoding = Encoding.UTF8,
        };
        start.Environment["LANG"] = "C.UTF-8";
        using var p = Process.Start(start);
        p.StandardInput.Write(".timeout 5000\n" + sql + ";\n");
        p.StandardInput.Close();
        string output = p.StandardOutput.ReadToEnd();
        p.WaitForExit();
        return output.Trim();
    }

    /// <summary>Runs action with field <paramref name="field"/> of data row <paramref name="name"/> set to value, then restores the row.</summary>
    public void WithData(string name, int field, string value, Action action)
    {
        string old = Sql($"select [values] from data where name='{name}'");
        var parts = old.Split(',');
        parts[field] = value;
        Sql($"update data set [values]='{string.Join(",", parts).Replace("'", "''")}' where name='{name}'");
        try { action(); }
        finally { Sql($"update data set [values]='{old.Replace("'", "''")}' where name='{name}'"); }
    }

    /// <summary>Serves the home page from a template holding the given body; the active template row is restored after.</summary>
    public string Render(string body, string language = "cn")
    {
        string file = "/templet/test-" + Guid.NewGuid().ToString("N") + ".html";
        File.WriteAllText(WebRoot + file, "<html><body>" + body + "</body></html>");
        string column = language == "en" ? "enindex" : "[index]";
        string old = Sql($"select {column} from templet where state='√'");
        Sql($"update templet set {column}='{file}' where state='√'");
        try
        {
            return NewClient().Get("/default.aspx?action=" + language);
        }
        finally
        {
            Sql($"update templet set {column}='{old}' where state='√'");
        }
    }

    public void Dispose()
    {
        try
        {
            process.Kill(true);
        }
        catch (InvalidOperationException)
        {
        }
        Directory.Delete(WebRoot, true);
    }

    private static void CopyDirectory(string from, string to)
    {
        Directory.CreateDirectory(to);
        foreach (string dir in Directory.GetDirectories(from))
        {
            string name = Path.GetFileName(dir);
            if (name != "App_Data")
            {
                CopyDirectory(dir, Path.Combine(to, name));
            }
        }
        foreach (string file in Directory.GetFiles(from))
        {
            File.Copy(file, Path.Combine(to, Path.GetFileName(file)));
        }
    }
}

/// <summary>A browser-like client: keeps cookies, and posts a WebForms form back with its hidden fields.</summary>
public sealed class Client
{
    private readonly SiteFixture site;
    // A browser keeps at least 50 cookies a site (RFC 6265); the admin login alone sets 19.
    public CookieContainer Cookies { get; } = new CookieContainer(3000, 50, 4096);
    private readonly HttpClient http;

    public Client(SiteFixture site)
    {
        this.site = site;
        // Latin-1 both ways sends cookie bytes back as they came (the member cookies sf may hold raw UTF-8 Chinese), as a browser does.
        http = new HttpClient(new SocketsHttpHandler { CookieContainer = Cookies, AllowAutoRedirect = false, RequestHeaderEncodingSelector = (_, _) => Encoding.Latin1 }) { Timeout = TimeSpan.FromSeconds(60) };
    }

    public HttpResponseMessage Last { get; private set; }

    public string Get(string path) => Send(new HttpRequestMessage(HttpMethod.Get, site.Url(path)));

    public byte[] GetBytes(string path)
    {
        Last = http.GetAsync(site.Url(path)).Result;
        return Last.Content.ReadAsByteArrayAsync().Result;
    }

    public string Post(string path, IDictionary<string, string> fields)
    {
        var request = new HttpRequestMessage(HttpMethod.Post, site.Url(path)) { Content = new FormUrlEncodedContent(fields) };
        return Send(request);
    }

    /// <summary>Posts the page's form back to path: its hidden fields, the given fields, and the button pressed (name = its value).</summary>
    public string PostBack(string path, string page, IDictionary<string, string> fields, string button = null, IDictionary<string, (string name, byte[] data)> files = null)
    {
        var all = Hidden(page);
        foreach (var f in fields)
        {
            all[f.Key] = f.Value;
        }
        if (button != null)
        {
            all[button] = "x";
        }
        HttpContent content;
        if (files == null)
        {
            content = new FormUrlEncodedContent(all);
        }
        else
        {
            var multipart = new MultipartFormDataContent();
            foreach (var f in all)
            {
                multipart.Add(new StringContent(f.Value, Encoding.UTF8), f.Key);
            }
            foreach (var f in files)
            {
                multipart.Add(new ByteArrayContent(f.Value.data), f.Key, f.Value.name);
            }
            content = multipart;
        }
        return Send(new HttpRequestMessage(HttpMethod.Post, site.Url(path)) { Content = content });
    }

    public static Dictionary<string, string> Hidden(string page)
    {
        var fields = new Dictionary<string, string>();
        foreach (Match m in Regex.Matches(page, "<input[^>]*type=\"hidden\"[^>]*>"))
        {
            var name = Regex.Match(m.Value, "name=\"([^\"]*)\"");
            var value = Regex.Match(m.Value, "value=\"([^\"]*)\"");
            if (name.Success)
            {
                fields[name.Groups[1].Value] = WebUtility.HtmlDecode(value.Success ? value.Groups[1].Value : "");
            }
        }
        return fields;
    }

    /// <summary>Follows redirects itself so that tests can also see the redirect.</summary>
    private string Send(HttpRequestMessage request)
    {
        Last = http.SendAsync(request).Result;
        int hops = 0;
        while ((int)Last.StatusCode >= 300 && (int)Last.StatusCode < 400 && Last.Headers.Location != null && hops++ < 5)
        {
            var next = new Uri(request.RequestUri, Last.Headers.Location);
            request = new HttpRequestMessage(HttpMethod.Get, next);
            Last = http.SendAsync(request).Result;
        }
        return Last.Content.ReadAsStringAsync().Result;
    }

    /// <summary>Logs in through admin/adminlogin.aspx with the captcha the site sets; returns the page answered.</summary>
    public string AdminLogin(string name = "admin", string password = "admin")
    {
        string page = Get("/admin/adminlogin.aspx");
        GetBytes("/checkcode.aspx");
        return PostBack("/admin/adminlogin.aspx", page, new Dictionary<string, string> { ["name"] = name, ["password"] = password, ["validate"] = Cookie("CheckCode") }, "login");
    }

    public string Cookie(string name) => Cookies.GetCookies(new Uri(site.Url("/")))[name]?.Value;

    /// <summary>The same browser after its session has ended on the server: its cookies, less the session's.</summary>
    public Client SessionEnded()
    {
        var ended = site.NewClient();
        foreach (Cookie cookie in Cookies.GetAllCookies().Where(c => c.Name != "ASP.NET_SessionId"))
        {
            ended.Cookies.Add(cookie);
        }
        return ended;
    }
}
