/*
 * Drives the login page over HTTP the way a browser would. Each test fetches the page, copies its
 * hidden state fields into a form post, and then checks the redirect target or the script in the
 * reply. Users are inserted straight into the site's SQLite database with the sqlite3 tool, each
 * under a fresh name so tests don't collide. Each user's password and email are built from that
 * name. Mail tests read smtp.log at the repository root.
 */
using System.Diagnostics;
using System.Net;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using Xunit;

// Runs against the site that ./start serves: ./start dotnet test tests
public class VisitorTests
{
    const string Url = "http://127.0.0.1:8088/auditionbuilder.aspx";
    /// <summary>
    /// Page addresses controls inside the content placeholder and Master those on the master page,
    /// so each form is tried in both places.
    /// </summary>
    const string Page = "ctl00$ContentPlaceHolder1$", Master = "ctl00$";
    /// <summary>
    /// Two directories up from this source file is the repository root, above tests/.
    /// </summary>
    static readonly string Root = Path.GetDirectoryName(Path.GetDirectoryName(Here()))!;

    /// <summary>
    /// CallerFilePath fills in the path of the file being compiled, so Root does not depend on the
    /// working directory at run time.
    /// </summary>
    static string Here([CallerFilePath] string path = "") => path;

    static string AddUser(string role)
    {
        // Twelve hex digits of a GUID give each test its own user, e.g. "u" followed by 12
        // characters.
        string name = "u" + Guid.NewGuid().ToString("N")[..12];
        // The values go in through sqlite3 .parameter so the INSERT binds them. The password is
        // name + "pw" and the email is name + "@example.com", which the login and mail tests
        // rebuild. WaitForExit makes sure the row exists before the page is requested.
        Process.Start("sqlite3", new[] { Path.Combine(Root, "src/App_Data/casting.db"),
            $".parameter set @n \"'{name}'\"", $".parameter set @r \"'{role}'\"",
            "INSERT INTO users (user_name, password, email_id, user_role) VALUES (@n, @n || 'pw', @n || '@example.com', @r)" })!.WaitForExit();
        return name;
    }

    static async Task<HttpResponseMessage> PostBack(params string[] fields)
    {
        // Redirects are not followed so the test can read the Location header of the reply itself.
        var client = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false });
        string page = await client.GetStringAsync(Url);
        var form = new Dictionary<string, string>();
        // Fields come as name/value pairs: ("a", "1", "b", "2") gives a=1 and b=2.
        for (int i = 0; i < fields.Length; i += 2)
            form[fields[i]] = fields[i + 1];
        // The view state and event validation must come from a GET of the same page. HtmlDecode
        // undoes the entity escaping in the attribute. If an input is absent, the group value is
        // an empty string.
        foreach (string hidden in new[] { "__VIEWSTATE", "__EVENTVALIDATION" })
            form[hidden] = WebUtility.HtmlDecode(Regex.Match(page, $"id=\"{hidden}\" value=\"([^\"]*)\"").Groups[1].Value);
        return await client.PostAsync(Url, new FormUrlEncodedContent(form));
    }

    /// <summary>
    /// Posting the button's name with its text is what makes the server raise that button's click.
    /// </summary>
    static Task<HttpResponseMessage> LogIn(string prefix, string name, string password) =>
        PostBack(prefix + "TextBox1", name, prefix + "TextBox2", password, prefix + "Button1", "Log in");

    static Task<HttpResponseMessage> Send(string prefix, string email) =>
        PostBack(prefix + "TextBox3", email, prefix + "Button3", "Send");

    [Theory]
    [InlineData(Page, "admin", "/Admin/viewdirectors.aspx")]
    [InlineData(Master, "Admin", "/Admin/Home.aspx")]
    public async Task AdminLogsIn(string prefix, string name, string location)
    {
        var response = await LogIn(prefix, name, "admin123");
        Assert.Equal(location, response.Headers.Location?.OriginalString);
    }

    [Theory]
    [InlineData(Page, "Talent", "/Talents/viewprofile.aspx")]
    [InlineData(Page, "Agent", "/Agents/talents.aspx")]
    [InlineData(Page, "Director", "/Directors/talents.aspx")]
    [InlineData(Master, "Talent", "/Talents/viewprofile.aspx")]
    [InlineData(Master, "Agent", "/Agents/talents.aspx")]
    [InlineData(Master, "Director", "/Director/talents.aspx")]
    public async Task UserIsSentToTheAreaOfTheirRole(string prefix, string role, string location)
    {
        string name = AddUser(role);
        var response = await LogIn(prefix, name, name + "pw");
        Assert.Equal(location, response.Headers.Location?.OriginalString);
    }

    [Fact]
    public async Task WrongPasswordIsRefused()
    {
        string name = AddUser("Talent");
        var response = await LogIn(Page, name, "wrong");
        Assert.Null(response.Headers.Location);
        Assert.Contains("alert('Please Enter Correct Username And Password....')", await response.Content.ReadAsStringAsync());
    }

    [Fact]
    public async Task SignUpLinkGoesToSignUp()
    {
        // __EVENTTARGET names the link button whose postback is simulated, as its script link
        // would.
        var response = await PostBack("__EVENTTARGET", Page + "LinkButton3");
        Assert.Equal("/signup.aspx", response.Headers.Location?.OriginalString);
    }

    [Theory]
    [InlineData("LinkButton1")]
    [InlineData("LinkButton2")]
    [InlineData("LinkButton4")]
    public async Task InfoLinksTellWhereToSendInfo(string link)
    {
        var response = await PostBack("__EVENTTARGET", Page + link);
        Assert.Contains("alert('Please Send Your Info at mail@castingsite.example');", await response.Content.ReadAsStringAsync());
    }

    [Theory]
    [InlineData(Page)]
    [InlineData(Master)]
    public async Task KnownEmailGetsTheAccountDetails(string prefix)
    {
        string name = AddUser("Talent");
        var response = await Send(prefix, name + "@example.com");
        Assert.Contains("Username & Password Send to your EmailId", await response.Content.ReadAsStringAsync());
        // The whole log is searched, so the match rests on this test's unique name rather than on
        // the last message.
        string mail = File.ReadAllText(Path.Combine(Root, "smtp.log"));
        Assert.Contains($"To: {name}@example.com", mail);
        Assert.Contains($"User name: {name}</p>", mail);
        Assert.Contains($"Password: {name}pw</p>", mail);
    }

    [Fact]
    public async Task UnknownEmailIsRefused()
    {
        // This name is never inserted, so the address matches no user and must not appear in the
        // mail log.
        string name = "u" + Guid.NewGuid().ToString("N");
        var response = await Send(Page, name + "@example.com");
        Assert.Contains("Please Enter Your Correct Email address", await response.Content.ReadAsStringAsync());
        Assert.DoesNotContain(name, File.ReadAllText(Path.Combine(Root, "smtp.log")));
    }
}
