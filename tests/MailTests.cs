/*
 * Posts the contact and SendEmail forms, then finds the delivered message in the log file named by
 * MAIL_LOG and checks its headers and body. CheckUserName is different: its reply is the whole
 * page, either "true" or "false".
 */
using Xunit;

public class MailTests
{
    readonly Site site = new Site();
    /// <summary>
    /// A new random name makes the text unique to this test instance, so Single finds just this
    /// message even when the log holds mail from other tests or runs, and it throws if there is
    /// none or more than one.
    /// </summary>
    readonly string words = "Hello " + Site.NewName();

    // The message that the stand-in mail server printed with these words in it.
    string Delivered() => File.ReadAllText(Environment.GetEnvironmentVariable("MAIL_LOG")!)
        .Split("MESSAGE FOLLOWS").Single(m => m.Contains(words));

    [Fact]
    public async Task ContactFormMailsWhatTheVisitorWrote()
    {
        var (path, page) = await site.Post("/Home/contact", ("txtName", "Ann"), ("email", "ann@site.example"),
            ("ddlSubject", "Booking"), ("txtMessage", words), ("msg", "SUBMIT"));
        // After a successful send the site redirects to its root.
        Assert.Equal("/", path);
        Assert.Contains("Message Sent", page);
        var mail = Delivered();
        Assert.Contains("To: contact@site.example", mail);
        Assert.Contains("Subject: Booking", mail);
        // The body joins the name, the email and the message with <br /> tags.
        Assert.Contains("Ann<br />ann@site.example<br />" + words, mail);
    }

    [Fact]
    public async Task ContactFormMailsABlankEmailAsNotProvided()
    {
        await site.Post("/Home/contact", ("txtName", "Ann"), ("email", ""), ("ddlSubject", "Other"), ("txtMessage", words), ("msg", "SUBMIT"));
        Assert.Contains("Ann<br />Not Provided<br />", Delivered());
    }

    [Fact]
    public async Task SendEmailMailsItsSubjectAndMessage()
    {
        await site.Post("/Home/SendEmail", ("toAddress", "bob@site.example"), ("fromAddress", "ann@site.example"),
            ("subject", "Party"), ("message", words));
        var mail = Delivered();
        Assert.Contains("To: bob@site.example", mail);
        Assert.Contains("Subject: Party", mail);
    }

    [Theory]
    [InlineData("a", "b", "c", "true")]
    [InlineData("a", "", "c", "false")]
    public async Task CheckUserNameAnswersWhetherAllThreeAreFilled(string user, string email, string msg, string answer)
    {
        // The page is compared as a whole, so it must be exactly the word and nothing else.
        Assert.Equal(answer, (await site.Post("/Home/CheckUserName", ("UserName", user), ("email", email), ("msg", msg))).Page);
    }
}
