using System.Configuration;

namespace BackOfficeClass.Configuration
{
    public static class CConfiguration
    {
        // The back office's database, from the site's Web.config.
        public static string ConnectionString
        {
            // Throws NullReferenceException when Web.config has no "BackOffice" connection string.
            get { return ConfigurationManager.ConnectionStrings["BackOffice"].ConnectionString; }
        }
    }
}
