using System.Web.Mvc;

namespace MVC_MEGA_Project.Controllers
{
    public class AdminController : Controller
    {
        // GET: /Admin/control (where the admin lands after logging in)
        public ActionResult control()
        {
            return View();
        }
    }
}
