/*
 * All requests from one instance go through a single HttpClient whose cookie container keeps the
 * session between calls, so a LogIn has to come before the order posts on the same Site. Post
 * returns the path of the last request once redirects are followed, together with the page text.
 */
using System.Diagnostics;
using System.Net;

// Drives the site that run.sh started on 127.0.0.1:8080, as a browser with its own cookies would.
public class Site
{
    readonly HttpClient http = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer() })
        { BaseAddress = new Uri("http://127.0.0.1:8080") };

    /// <summary>
    /// "u" plus the first eight hex digits of a new GUID gives a 9-character name such as
    /// "u3f2a9c1b".
    /// </summary>
    public static string NewName() => "u" + Guid.NewGuid().ToString("N")[..8];

    public async Task<(string Path, string Page)> Post(string path, params (string, string)[] fields)
    {
        var response = await http.PostAsync(path, new FormUrlEncodedContent(
            fields.Select(f => new KeyValuePair<string, string>(f.Item1, f.Item2))));
        // HttpClient follows redirects, so RequestMessage is the final request and its path is
        // where the post ended up.
        return (response.RequestMessage!.RequestUri!.AbsolutePath, await response.Content.ReadAsStringAsync());
    }

    public Task<(string Path, string Page)> Register(string user, string pass) => Post("/Home/Index",
        ("user", user), ("pass", pass), ("email", user + "@site.example"), ("cont", "123"), ("reg", "SUBMIT"));

    // Rows that sqlite3 reads from the site's database.
    public static string[] Query(string sql)
    {
        // The database path from MEGA_DB and the SQL are passed as separate arguments to the
        // sqlite3 command.
        var sqlite = Process.Start(new ProcessStartInfo("sqlite3", new[] { Environment.GetEnvironmentVariable("MEGA_DB")!, sql })
            { RedirectStandardOutput = true })!;
        // Output ends with a newline, so the last element of the array is an empty string.
        return sqlite.StandardOutput.ReadToEnd().Split('\n');
    }

    public Task<(string Path, string Page)> LogIn(string user, string pass) =>
        Post("/Home/Index", ("user", user), ("pass", pass), ("log", "SUBMIT"));
}
