namespace BravoLia.Modules.VinDecoder.Responses;

public class VehicleResponse
{
    public string Year { get; set; }
    public string Make { get; set; }
    public string Model { get; set; }
    public string Trim { get; set; }
}
