/*
 * Maps a food choice name to its whole-number price.
 */
namespace MVC_MEGA_Project.Models
{
    public partial class foodprice
    {
        public string eventfood { get; set; }
        public int price { get; set; }
    }
}
