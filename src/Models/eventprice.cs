/*
 * Maps an event name to its whole-number price.
 */
namespace MVC_MEGA_Project.Models
{
    public partial class eventprice
    {
        public string eventname { get; set; }
        public int price { get; set; }
    }
}
