namespace BravoLia.Modules.VinDecoder.Requests;

public record LoginRequest(string Username, string Password);
