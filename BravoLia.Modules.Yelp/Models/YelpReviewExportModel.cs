using BravoLia.Modules.Commons.Models;

namespace BravoLia.Modules.Yelp.Models;

internal class YelpReviewExportModel : ReviewExportModel
{
	public string City { get; set; }= string.Empty;
	public string State { get; set; }= string.Empty;
}
