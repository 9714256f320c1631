/*
 * Exercises the order form for a freshly registered user who is logged in, because the order posts
 * rely on that user's session cookie. Viewing an order returns a page with hidden fields, and
 * submitting posts those same fields back.
 */
using System.Text.RegularExpressions;
using Xunit;

public class OrderTests
{
    readonly Site site = new Site();
    readonly string name = Site.NewName();

    /// <summary>
    /// Passing another Site sends the view with different cookies, as a second visitor would.
    /// </summary>
    async Task<string> ViewOrder(string date, Site? by = null) => (await (by ?? site).Post("/Home/placeorder", ("date", date), ("peo", "10"),
        ("ename", "Wedding"), ("efood", "Buffet"), ("etheme", "Beach"), ("vorder", "View Order"))).Page;

    async Task LogIn()
    {
        await site.Register(name, "pw");
        await site.LogIn(name, "pw");
    }

    [Fact]
    public async Task ViewedOrderShowsTheTotalOfTheSeededPrices()
    {
        await LogIn();
        Assert.Contains("total <b>52250</b>", await ViewOrder("2027-03-14")); // 2000 + (25 + 5000) * 10
    }

    [Fact]
    public async Task SubmittedOrderIsStoredOnceWithTheUsersName()
    {
        await LogIn();
        // Collects the name and value of each hidden input on the viewed page, then adds the
        // submit button so the order can be posted back as it was shown.
        var fields = Regex.Matches(await ViewOrder("2027-03-14"), "hidden\" name=\"(\\w+)\" value=\"([^\"]*)\"")
            .Select(m => (m.Groups[1].Value, m.Groups[2].Value)).Append(("porder", "SUBMIT")).ToArray();
        Assert.Contains("(Submit)", (await site.Post("/Home/placeorder", fields)).Page);
        // Posting the same fields a second time is refused.
        Assert.Contains("(error)", (await site.Post("/Home/placeorder", fields)).Page);
        await ViewOrder("2027-03-14", new Site()); // another visitor's view lets no second submit through here
        Assert.Contains("(error)", (await site.Post("/Home/placeorder", fields)).Page);
        // Exactly one row must match. The date is stored with a midnight time part.
        Assert.Single(Site.Query("select username, eventdate, eventname, eventfood, people, theme from orders"), name + "|2027-03-14 00:00:00|Wedding|Buffet|10|Beach");
    }

    [Fact]
    public async Task OrderWithAnEmptyFieldIsRefused()
    {
        await LogIn();
        // An empty date is enough to get "(empty)".
        Assert.Contains("(empty)", await ViewOrder(""));
    }
}
