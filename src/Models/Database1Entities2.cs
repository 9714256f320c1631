/*
 * Entity Framework context exposing five sets: event, food and theme prices, logins, and orders.
 */
namespace MVC_MEGA_Project.Models
{
    using System.Data.Entity;
    using System.Data.Entity.Infrastructure;
    using System.Data.SqlClient;
    
    public partial class Database1Entities2 : DbContext
    {
        /// <summary>
        /// The "name=" form requires a connection string of exactly that name in the application
        /// configuration.
        /// </summary>
        public Database1Entities2()
            : base("name=Database1Entities2")
        {
        }
    
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            // Throwing blocks Code First model building, so the mapping must come from model
            // metadata.
            throw new UnintentionalCodeFirstException();
        }
    
        public DbSet<eventprice> eventprices { get; set; }
        public DbSet<foodprice> foodprices { get; set; }
        public DbSet<login> logins { get; set; }
        public DbSet<order> orders { get; set; }
        public DbSet<themeprice> themeprices { get; set; }
    }
}
