namespace BravoLia.Modules.VinDecoder.Models;

public record VinInsertModel
{
    public string AMake { get; set; }
    public string AModel { get; set; }
    public string ASubModel { get; set; }
    public bool Success { get; set; }
    public string Vin10 { get; set; }
    public string Vin8 { get; set; }
    public int Year { get; set; }
}
