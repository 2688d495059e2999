/*
 * Database naming settings for the Site module: a fixed connection string name, plus a table
 * prefix and schema that stay settable.
 */
using Volo.Abp.Data;

namespace QuaviNia.XTime.Site
{
    public static class SiteDbProperties
    {
        public const string ConnectionStringName = "Site";
        /// <summary>
        /// 表助记符
        /// </summary>
        public static string DbTablePrefix { get; set; } = "Site"; 
        /// <summary>
        /// 库名
        /// </summary>
        public static string DbSchema { get; set; } = null; 
    }
}
