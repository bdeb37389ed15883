namespace BravoLia.Modules.VinDecoder.Models;

public class VinModel
{
    public string Vin { get; set; }
    public string Vin10 { get; set; }
    public string Vin8 { get; set; }
}
