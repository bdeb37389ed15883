using System;

namespace BravoLia.Modules.Kukui.Models;

/// <summary>
/// The account's URL redirects to a page that is not a Kukui review page.
/// </summary>
public class NotKukuiException(string url, string location)
    : Exception($"{url} redirects to {location}, which is not a Kukui review page")
{
}
