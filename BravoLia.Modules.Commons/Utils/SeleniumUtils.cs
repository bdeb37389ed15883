/*
 * Starts Chrome under Selenium after WebDriverManager downloads an x64 chromedriver that matches
 * the installed browser. The proxy path adds the extension built by ProxyExtensionGenerator. A
 * helper gives a one-minute explicit wait for a driver.
 */
using System;
using OpenQA.Selenium;
using OpenQA.Selenium.Chrome;
using OpenQA.Selenium.Remote;
using OpenQA.Selenium.Support.UI;
using Serilog;
using WebDriverManager;
using WebDriverManager.DriverConfigs.Impl;
using WebDriverManager.Helpers;

namespace BravoLia.Modules.Commons.Utils;

public static class SeleniumUtils
{
    public static RemoteWebDriver GetChromeWebDriver(bool useProxy)
    {
        if (!useProxy)
            return GetChromeWebDriver();

        return GetChromeWebDriverWithProxy();
    }

    public static RemoteWebDriver GetChromeWebDriver()
    {
        Log.Verbose("Getting chrome web driver");

        // This reads the installed Chrome version so the downloaded driver matches it. Setting up
        // the driver first lets CreateDefaultService find the driver executable.
        var version = new ChromeConfig().GetMatchingBrowserVersion();
        new DriverManager().SetUpDriver(new ChromeConfig(), version, Architecture.X64);

        var options = new ChromeOptions();
        options.AddArguments("--start-maximized");

        var chromeDriverService = ChromeDriverService.CreateDefaultService();
        // These hide the driver's console window and its startup banner.
        chromeDriverService.HideCommandPromptWindow = true;
        chromeDriverService.SuppressInitialDiagnosticInformation = true;
        // This drops the switch ChromeDriver adds by default, so Chrome does not show its
        // automated-control notice. The proxy variant keeps that switch.
        options.AddExcludedArgument("enable-automation");

        Log.Verbose("Creating new chrome driver");
        return new ChromeDriver(chromeDriverService, options);
    }

    public static RemoteWebDriver GetChromeWebDriverWithProxy()
    {
        Log.Verbose("Getting chrome web driver");

        var version = new ChromeConfig().GetMatchingBrowserVersion();
        new DriverManager().SetUpDriver(new ChromeConfig(), version, Architecture.X64);

        var options = new ChromeOptions();
        options.AddArguments("--start-maximized");
        // Every call rewrites the same archive under the generator's lock. The file must still
        // exist when the driver starts, because the options read it then.
        var extFile = ProxyExtensionGenerator.CreateChromeExtensions(
            "us-dc.proxymesh.com",
            "31280",
            "<proxy-username>",
            "<proxy-password>");
        options.AddExtension(extFile);

        var chromeDriverService = ChromeDriverService.CreateDefaultService();
        chromeDriverService.HideCommandPromptWindow = true;
        chromeDriverService.SuppressInitialDiagnosticInformation = true;

        Log.Verbose("Creating new chrome driver");
        return new ChromeDriver(chromeDriverService, options);
    }

    public static WebDriverWait GetWebDriverWaiter(IWebDriver driver)
    {
        // A page that never shows the awaited element fails the wait with a WebDriverTimeoutException
        // after a minute, instead of hanging the sync.
        return new WebDriverWait(driver, TimeSpan.FromMinutes(1));
    }
}
