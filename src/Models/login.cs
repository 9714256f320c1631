/*
 * Plain holder for username, password, email and an integer contact.
 */
namespace MVC_MEGA_Project.Models
{
    public partial class login
    {
        public string username { get; set; }
        public string password { get; set; }
        public string email { get; set; }
        public int contact { get; set; }
    }
}
