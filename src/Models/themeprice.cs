/*
 * Maps a theme name to its whole-number price.
 */
namespace MVC_MEGA_Project.Models
{
    public partial class themeprice
    {
        public string theme { get; set; }
        public int price { get; set; }
    }
}
