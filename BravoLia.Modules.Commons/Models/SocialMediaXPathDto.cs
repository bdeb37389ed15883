/*
 * Carries a scrape parameter name and its value as two strings.
 */
namespace BravoLia.Modules.Commons.Models
{
    public class SocialMediaXPathDto
    {
        public string ScrapeParam { get; set; }
        public string ScrapeValue { get; set; }
    }
}
