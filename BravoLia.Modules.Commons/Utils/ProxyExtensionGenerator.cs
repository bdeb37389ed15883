/*
 * Builds a Chrome extension that routes the browser through a fixed HTTP proxy and answers its
 * login prompts. Both files are filled from templates and zipped, and only the archive is kept.
 * One static lock makes all calls run one after another.
 */
using System.IO;
using System.IO.Compression;

namespace BravoLia.Modules.Commons.Utils;

internal class ProxyExtensionGenerator
{

    private const string BACKGROUND_JS = @"var config2 = {
mode: ""fixed_servers"",
rules: {
    singleProxy: {
        scheme: 'http',
        host: '@Host',
        port: @Port
    },
    bypassList: []
}
}
function proxyRequest(request_data)
{
    return {
        type: 'http',
        host: '@Host', 
        port: @Port
    };
}
chrome.proxy.settings.set({ value: config2, scope: ""regular""}, function() { });
function callbackFn(details) {return {authCredentials: {username: '@Username',password: '@Password'}}};
chrome.webRequest.onAuthRequired.addListener(
    callbackFn,
    { urls: [""<all_urls>""]},
    ['blocking']
);
chrome.proxy.onRequest.addListener(proxyRequest, { urls: [""<all_urls>""]})";

    /// <summary>
    /// Chrome loads the script named under background. It must match the file name written below.
    /// </summary>
    private const string MANIFEST_JSON = @"{
	""version"": ""1.1.0"",
	""manifest_version"": 2,
	""name"": ""Proxy Authentication"",
	""permissions"": [
		""browsingData"",
		""proxy"",
		""storage"",
		""tabs"",
		""webRequest"",
		""webRequestBlocking"",
		""downloads"",
		""notifications"",
		""<all_urls>"",
		""unlimitedStorage""
	],
	""background"": {
		""scripts"": [
			""background.js""
		]
	},
	""minimum_chrome_version"": ""50.0.0""
}";

    private static readonly Lock _gate = new();

    /// <summary>
    /// Creates one cache folder per host and port under the roaming application data folder, so
    /// parallel callers with the same proxy share a path; they build it one at a time.
    /// </summary>
    public static string CreateChromeExtensions(string host, string port, string username, string password)
    {
        // The lock is static, so calls for different hosts also wait for each other.
        using var _ = _gate.EnterScope();

        var appDataPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData);
        var proxyAuthPath = Path.Combine(appDataPath, "ProxyAuthCache", $"{host}_{port}");
        var directoryPath = Path.Combine(proxyAuthPath, "Details");
        if (!Directory.Exists(directoryPath))
        {
            Directory.CreateDirectory(directoryPath);
        }

        var backgroundData = BACKGROUND_JS
                .Replace("@Host", host)
                .Replace("@Port", port)
                .Replace("@Username", username)
                .Replace("@Password", password);
        File.WriteAllText(Path.Combine(directoryPath, "background.js"), backgroundData);
        File.WriteAllText(Path.Combine(directoryPath, "manifest.json"), MANIFEST_JSON);

        var extensionFilePath = Path.Combine(proxyAuthPath, "AuthChromeExtension.crx");
        // ZipFile.CreateFromDirectory throws an IOException when the target file already exists,
        // so the old archive is removed first.
        if (File.Exists(extensionFilePath))
        {
            File.Delete(extensionFilePath);
        }

        // Only the folder's contents are zipped, without the folder itself, so manifest.json sits
        // at the root of the archive.
        ZipFile.CreateFromDirectory(directoryPath, extensionFilePath);

        // Only the archive is left; the next call writes the plain files again.
        Directory.Delete(directoryPath, true);

        return extensionFilePath;
    }
}
