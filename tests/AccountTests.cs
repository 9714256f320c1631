/*
 * Checks registration, login and password change against the running site, each through its own
 * Site and each with a name from NewName, so no test meets an account left by another test or an
 * earlier run. Paths are compared after Site has followed redirects, so they show where each post
 * finally landed.
 */
using Xunit;

public class AccountTests
{
    /// <summary>
    /// xUnit builds a new instance for every test, so each test gets a new Site and starts with an
    /// empty cookie jar.
    /// </summary>
    readonly Site site = new Site();

    [Fact]
    public async Task RegisteredUserLogsInToWelcome()
    {
        var name = Site.NewName();
        await site.Register(name, "pw");
        var (path, page) = await site.LogIn(name, "pw");
        Assert.Equal("/Home/Welcome", path);
        Assert.Contains("Welcome " + name, page);
        // sqlite3 prints columns joined by '|', so this line would hold the name next to a plain
        // "pw" if the password had been stored as it was typed.
        Assert.DoesNotContain(name + "|pw", Site.Query("select username, password from logins"));
    }

    [Fact]
    public async Task AdminLogsInToControl()
    {
        // No account is created here, so this depends on the database already holding an "admin"
        // user whose password is "admin".
        Assert.Equal("/Admin/control", (await site.LogIn("admin", "admin")).Path);
    }

    [Theory]
    [InlineData("admin", "wrong")]
    [InlineData("nobody-here", "pw")]
    public async Task WrongPasswordOrUnknownUserShowsLoginError(string user, string pass)
    {
        var (path, page) = await site.LogIn(user, pass);
        Assert.Equal("/Home/Index", path);
        Assert.Contains("Login error", page);
    }

    [Fact]
    public async Task RegistrationWithAnEmptyFieldIsRefused()
    {
        var name = Site.NewName();
        // The form is posted by hand because Register always fills in an email.
        var (_, page) = await site.Post("/Home/Index", ("user", name), ("pass", "pw"), ("email", ""), ("cont", "1"), ("reg", "SUBMIT"));
        Assert.Contains("(empty)", page);
        // A failed login afterwards shows that the refused registration stored no account.
        Assert.Contains("Login error", (await site.LogIn(name, "pw")).Page);
    }

    [Fact]
    public async Task RegistrationWithATakenNameOrAWordForContactIsRefused()
    {
        var name = Site.NewName();
        await site.Register(name, "pw");
        Assert.Contains("(invalid)", (await site.Register(name, "other")).Page);
        // "ten" cannot be read as a number, which is what the contact field needs.
        var (_, page) = await site.Post("/Home/Index", ("user", Site.NewName()), ("pass", "pw"), ("email", "e"), ("cont", "ten"), ("reg", "SUBMIT"));
        Assert.Contains("(invalid)", page);
    }

    [Fact]
    public async Task PasswordChangeNeedsTheCurrentAndMatchingPasswordsAndThenLogsIn()
    {
        var name = Site.NewName();
        await site.Register(name, "old");
        // No current password is sent here, so "(not match)" is reported before the current
        // password is checked.
        var mismatch = await site.Post("/Home/Index", ("username", name), ("nwpass", "new"), ("cpass", "other"), ("uppass", "SUBMIT"));
        Assert.Contains("(not match)", mismatch.Page);
        var guessed = await site.Post("/Home/Index", ("username", name), ("opass", "guess"), ("nwpass", "new"), ("cpass", "new"), ("uppass", "SUBMIT"));
        Assert.Contains("Invalid", guessed.Page);
        var changed = await site.Post("/Home/Index", ("username", name), ("opass", "old"), ("nwpass", "new"), ("cpass", "new"), ("uppass", "SUBMIT"));
        Assert.Contains("Password changed", changed.Page);
        Assert.Equal("/Home/Welcome", (await site.LogIn(name, "new")).Path);
    }
}
