/*
 * Runs the site's public pages: sign-in, registration and password change share one Index action
 * that branches on which submit field the form posts, and placeorder prices an event order before
 * saving it. One Entity Framework context field serves every lookup and save. Session carries the
 * signed-in name from Index into placeorder. The chk flag ties a priced order view to the submit
 * that follows it, so a repeated submit gets an error flag instead of a second save. contact and
 * SendEmail send mail over SMTP; contact reports failure through ViewBag, and SendEmail writes it
 * into the response.
 */
using System;
using System.Linq;
using System.Net;
using System.Web;
using System.Web.Mvc;
using MVC_MEGA_Project.Models;
using System.Net.Mail;
using System.Security.Cryptography;

namespace MVC_MEGA_Project.Controllers
{
    /// <summary>
    /// Fields such as db are set up again with each controller instance, so anything that must
    /// outlast a request, like chk and uname, is kept in Session.
    /// </summary>
    public class HomeController : Controller
    {
        // GET: /Home/
        Database1Entities2 db = new Database1Entities2();


        // store chk variable in the user's session in case of refresh and wrong operation 
        int chk { get { return Session["chk"] as int? ?? 0; } set { Session["chk"] = value; } }

        // passwords are stored as "salt:hash" (PBKDF2, base 64); a stored one lends its salt to the check
        static string Hash(string password, string stored = null)
        {
            // With no stored value, a fresh 16-byte random salt is drawn. Otherwise the salt is
            // the base 64 text before the first colon of stored, so hashing the right password
            // again rebuilds the stored string exactly, and callers compare whole strings. A null
            // password hashes as an empty one, and a stored value whose first part is not base 64
            // throws FormatException.
            using (var kdf = stored == null ? new Rfc2898DeriveBytes(password ?? "", 16, 10000)
                : new Rfc2898DeriveBytes(password ?? "", Convert.FromBase64String(stored.Split(':')[0]), 10000))
                return Convert.ToBase64String(kdf.Salt) + ":" + Convert.ToBase64String(kdf.GetBytes(32));
        }


        // default actoin method of home controller (login and regitration functioning 
        public ActionResult Index()
        {
            // Index checks three independent buttons in turn: log, then reg, then uppass. Every
            // sign-in attempt returns early, while registration and password change fall through
            // to the same plain view.
            string btn;
            btn = Request["log"];
            if (btn == "SUBMIT")
            {
                string usern, passw;

                // when user trying to login into the system

                usern = Request["user"];
                passw = Request["pass"];

                login result;
                // Find looks up by entity key, so the user name is the key of login.
                result = db.logins.Find(usern);

                //checking for user name 

                if (result != null)
                {
                    // checking for password

                    if (result.password.Equals(Hash(passw, result.password)))
                    {

                        //valid user password then move to next page...
                        Session["uname"] = usern;


                        //Admin...

                        if (result.username.Equals("admin") && passw.Equals("admin"))
                        {

                            // Only the account named admin whose typed password is literally admin
                            // goes to the admin area. Any other verified user, including admin
                            // with a different password, goes to Welcome.
                            return RedirectToAction("control", "Admin");
                        }

                        //user....

                        else
                        {

                            return RedirectToAction("Welcome", "Home");
                        }


                    }

                    // invalid password..
                    else
                    {

                        // A wrong password and an unknown name set the same flag, so the view
                        // cannot tell them apart.
                        ViewBag.login = "error";
                        return View();

                    }
                }
               // name not in database 
                else
                {
                    ViewBag.login = "error";


                    return View();
                }





            }
            // incase the work is not defined for login click it (initialize data)

            Session["uname"] = null;




            // Getting here means no sign-in was posted, and uname has just been cleared, so any
            // request that is not a sign-in signs the user out.
            string btnreg;

            //when user trying to register to MEGA

            btnreg = Request["reg"];
            if (btnreg == "SUBMIT")
            {

                // validating the input fields
                if (Request["user"] == "" || Request["pass"] == "" || Request["email"] == "" || Request["cont"] == "" || Request["user"] == "Username" || Request["pass"] == "Password" || Request["email"] == "Email Id" || Request["cont"] == "Contact")
                {


                    // Blank fields and the form's placeholder words count as empty. A field
                    // missing from the request is null and passes this check.
                    ViewBag.reg = "empty";


                    return View();

                }


                string username, password, email, contactText;
                int contact;

                username = Request["user"];
                password = Request["pass"];
                email = Request["email"];
                contactText = Request["cont"];

                // Contact must fit a 32-bit int, so 9876543210 (above 2147483647) fails just like
                // non-digits. A name already present also fails, and both cases share the
                // "invalid" flag.
                if (!int.TryParse(contactText, out contact) || db.logins.Find(username) != null)
                {
                    ViewBag.reg = "invalid";
                    return View();
                }

                login log = new login();


                log.username = username;
                // Only the salted hash is kept, never the typed password.
                log.password = Hash(password);
                log.email = email;
                log.contact = contact;

                // insert record into the db

                db.logins.Add(log);
                // Success sets no ViewBag flag; the request continues to the password-change check
                // and the plain view.
                db.SaveChanges();

            }



            string btnpass;

            // when user changes the password (the current one proves who it is)


            btnpass = Request["uppass"];

            // cpass must equal nwpass. opass is then checked against the stored hash of the user
            // named in the username field.
            if (btnpass == "SUBMIT")
            {
                string cpass, nppass,name;

                cpass = Request["cpass"];
                nppass = Request["nwpass"];
                name = Request["username"];


                // validating both passwords(current and new )
                if (cpass != nppass)
                {

                    // not match then pop the msg
                    ViewBag.fpassword = "not match";

                }

                else
                {
                    login status;

                    // get the data from db by finding username
                   
                    status = db.logins.Find(name);

                    // invalid user name or current password then pop the msg 

                    if (status == null || !status.password.Equals(Hash(Request["opass"], status.password)))
                    {

                        // An unknown user and a wrong current password share this one message.
                        ViewBag.error = "Invalid";

                    }
                    // if username exists then update a column by new password
                    else
                    {
                        // Hash draws a new salt here, so the stored string changes even if the new
                        // password equals the old one.
                        status.password = Hash(nppass);
                        // Setting the state to Modified marks every column changed, so SaveChanges
                        // writes the whole row.
                        db.Entry(status).State = System.Data.Entity.EntityState.Modified;
                        db.SaveChanges();
                        ViewBag.fpassword = "success";

                    }

                }
            }

            return View();
        }

        /// <summary>
        /// All fields are read up front. A request without msg=SUBMIT just shows the form.
        /// </summary>
        public ActionResult contact()
        {

            string btn;
            btn = Request["msg"];
            string txtName;
            string email;
            string txtMessage;
            string ddlSubject;
            txtName = Request["txtName"];
            email = Request["email"];
            txtMessage = Request["txtMessage"];
            ddlSubject = Request["ddlSubject"];


            if (btn == "SUBMIT")
            {

                // A missing email or subject is replaced by the text "Not Provided" so the body
                // and subject line are never empty.
                if (String.IsNullOrWhiteSpace(email))
                {
                    email = "Not Provided";

                }
                if (String.IsNullOrWhiteSpace(ddlSubject))
                {
                    ddlSubject = "Not Provided";

                }
                string receiver = "contact@site.example";


                try
                {
                    if (ModelState.IsValid)
                    {

                        var fromAddress = new MailAddress("sender@gmail.com", "By Sample.com");




                        var toAddress = new MailAddress(receiver);
                        string fromPassword = "password";
                        // The body is HTML (IsBodyHtml below), so the three parts are split onto
                        // separate lines with <br />.
                        string body = txtName + "<br />" + email + "<br />" + txtMessage;

                        var smtp = new SmtpClient
                        {

                            DeliveryMethod = SmtpDeliveryMethod.Network,

                            UseDefaultCredentials = false,

                            Credentials = new NetworkCredential(fromAddress.Address, fromPassword)



                        };
                        var message = new MailMessage(fromAddress, toAddress)
                        {




                            IsBodyHtml = true,

                            Subject = ddlSubject,

                            Body = body


                        };

                        // Timeout is in milliseconds: 200000 gives Send 200 seconds before it
                        // throws.
                        smtp.Timeout = 200000;





                        // Both objects are disposed after Send, including when Send throws into
                        // the catch below.
                        using (smtp) using (message) smtp.Send(message);

                    }



                }



                catch (Exception)
                {

                    // Any exception while building or sending the mail shows the form again with
                    // the Error flag, and no redirect takes place.
                    ViewBag.Error = "Problem";
                    return View();


                }

                // TempData outlives the redirect, so the Index page can read "Sent" once.
                TempData["message"] = "Sent";
                return RedirectToAction("index", "Home");
            }
            else
            {
                return View();
            }

        }

        public ActionResult Login()
        {



            return View();
        }

        public JsonResult CheckUserName()
        {
            // Only an empty string counts as missing; a field absent from the request is null and
            // still yields true.
            string username = Request["UserName"];
            string em = Request["email"];
            string msg = Request["msg"];

            if (username!="" && em!="" && msg!="")
            {

                // AllowGet is needed because MVC refuses to return JSON to a GET request without
                // it.
                return Json(true, JsonRequestBehavior.AllowGet);
            }
            else
            {
                return Json(false, JsonRequestBehavior.AllowGet);
            }



        }

        public ActionResult gallery()
        {


            return View();
         }

        //function used to place order from Home page 
        public ActionResult placeorder()
        {
            // Two buttons share this action: vorder prices the order and shows it, and porder
            // saves it.
            string vob;

            // used two btns in view page
            string po=Request["porder"];

            vob = Request["vorder"];
            //when used submit btn ( calculate the total )
            if (vob== "View Order")
            {
                // validating the input fields...
                if (Request["date"] == "" || Request["peo"] == "" || Request["ename"] == "" || Request["efood"] == "" || Request["etheme"] == "")
                {


                    ViewBag.msg = "empty";


                    return View();

                }

                // taking the user info for order for allover the website

                DateTime d = Convert.ToDateTime(Request["date"]);
                // The date and the people count are converted without checks, so text that is not
                // a date or an integer throws.
                string p = Request["peo"];
                string en = Request["ename"];
                string ef = Request["efood"];
                string eth = Request["etheme"];

                order o = new order();

                o.eventdate = d;
                o.eventname = en;
                o.eventfood = ef;
                o.people = Convert.ToInt32(p);
                o.theme = eth;

                Object name = Session["uname"];
                o.username = (string)name;


                // Event, food and theme names are keys of their price tables. If any name is
                // unknown, the "empty" flag is reused.
                eventprice ep = db.eventprices.Find(en);
                foodprice fp = db.foodprices.Find(ef);
                themeprice tp = db.themeprices.Find(eth);
                if (ep == null || fp == null || tp == null)
                {
                    ViewBag.msg = "empty";
                    return View();
                }

                int price_of_event = ep.price;
                int price_of_food = fp.price;

                ViewBag.EP = price_of_event;
                ViewBag.FP = price_of_food;


                // The theme is a flat charge, while food and event are charged per person. For
                // example, theme 500, food 20, event 100 and 10 people give 500 + 20*10 + 100*10 =
                // 1700.
                int price_of_theme = tp.price;

                // calculatinf the total 

                int total = (price_of_theme) + (price_of_food) * o.people + (price_of_event) * o.people;

                ViewBag.TP = price_of_theme;
                ViewBag.TOTAL = total;

                // Setting chk marks a priced order as pending in Session. The view receives o to
                // show it.
                chk = 1;


                   return View(o);

                   

            }

            // in the case of submit
            else if (po == "SUBMIT"&&chk==1)
            {
                // chk is cleared before saving, so a second submit, or one sent without viewing
                // the order first, falls into the error branch.
                chk = 0;

                // save the order data posted back from the view
                DateTime d =Convert.ToDateTime(Request["d"]);
                // The posted-back values are saved without being priced again or looked up in the
                // price tables.
                string p = Request["p"];
                string en = Request["en"];
                string ef = Request["ef"];
                string eth = Request["eth"];
                order o = new order();

                o.eventdate = d;
                o.eventname = en;
                o.eventfood = ef;
                o.people = Convert.ToInt32(p);
                o.theme = eth;

                Object name = Session["uname"];
                o.username = (string)name;
                // With no signed-in name, nothing is saved. chk is already cleared, so the order
                // must be viewed again before it can be submitted.
                if (name == null) return RedirectToAction("Login");
                db.orders.Add(o);
                db.SaveChanges();

                ViewBag.msg = "Submit";
            }

            // if page referesh in after in run time then popup this msg it is based on chk variable
            else if (po == "SUBMIT" && chk == 0){

                ViewBag.msg = "error";
            }
            // Both submit outcomes, and any other request, render the view without a model.
            return View();
        }


        public ActionResult Welcome()
        {

            return View();
         }




        public ActionResult about()
        {



            return View();
        }

        public void SendEmail(string toAddress, string fromAddress, string subject, string message)
        {
            try
            {
                using (MailMessage mail = new MailMessage())
                {
                    NetworkCredential AuthenticationDetails = new System.Net.NetworkCredential("username@yahoo.com", "password!");

                    mail.From = new MailAddress(fromAddress);
                    mail.To.Add(new MailAddress(toAddress));
                    mail.Subject = subject;
                    mail.Body = message;
                    mail.IsBodyHtml = true;
                    // the mail server named by Web.config (system.net/mailSettings)
                    try
                    {
                        // No host is set in code, so the client is disposed after this single
                        // send.
                        using (SmtpClient client = new SmtpClient())
                        {
                            client.UseDefaultCredentials = false;
                            client.Credentials = AuthenticationDetails;

                            client.Send(mail);
                        }

                    }
                    finally
                    {
                        mail.Dispose();
                    }

                }
            }
            catch (SmtpFailedRecipientsException ex)
            {
                // Each busy or unavailable recipient adds a line to the response and a 5000 ms
                // pause, so three such recipients hold the request for about 15 seconds. Other
                // status codes are passed over silently.
                foreach (SmtpFailedRecipientException t in ex.InnerExceptions)
                {
                    var status = t.StatusCode;
                    if (status == SmtpStatusCode.MailboxBusy ||
                        status == SmtpStatusCode.MailboxUnavailable)
                    {
                        Response.Write("Delivery failed - retrying in 5 seconds.");
                        System.Threading.Thread.Sleep(5000);
                    }
                }
            }
            catch (SmtpException Se)
            {
                // These catch clauses run from most to least specific, since
                // SmtpFailedRecipientsException derives from SmtpException, which derives from
                // Exception. Putting a broader catch first would not compile.
                Response.Write(Se.ToString());
            }

            catch (Exception ex)
            {
                Response.Write(ex.ToString());
            }
        }
    }
    
} 
