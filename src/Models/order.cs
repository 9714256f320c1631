/*
 * Records one booking by a username: its date, event, food, theme and number of people.
 */
namespace MVC_MEGA_Project.Models
{
    using System;
    
    public partial class order
    {
        public System.DateTime eventdate { get; set; }
        public string eventname { get; set; }
        public string eventfood { get; set; }
        public int people { get; set; }
        public string theme { get; set; }
        public string username { get; set; }
    }
}
