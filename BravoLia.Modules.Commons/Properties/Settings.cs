using System.Configuration;

namespace BravoLia.Modules.Commons.Properties;

/// <summary>
/// The user's settings for the pages: the delay after each account's sync, in milliseconds, and
/// whether a scraper goes through the proxy.
/// </summary>
public sealed class Settings : ApplicationSettingsBase
{
    public static Settings Default { get; } = (Settings)Synchronized(new Settings());

    [UserScopedSetting, DefaultSettingValue("0")]
    public int GoogleSyncDelay { get => (int)this[nameof(GoogleSyncDelay)]; set => this[nameof(GoogleSyncDelay)] = value; }

    [UserScopedSetting, DefaultSettingValue("False")]
    public bool GoogleUseProxy { get => (bool)this[nameof(GoogleUseProxy)]; set => this[nameof(GoogleUseProxy)] = value; }

    [UserScopedSetting, DefaultSettingValue("0")]
    public int AutoVitalsSyncDelay { get => (int)this[nameof(AutoVitalsSyncDelay)]; set => this[nameof(AutoVitalsSyncDelay)] = value; }

    [UserScopedSetting, DefaultSettingValue("False")]
    public bool AutoVitalsUseProxy { get => (bool)this[nameof(AutoVitalsUseProxy)]; set => this[nameof(AutoVitalsUseProxy)] = value; }

    [UserScopedSetting, DefaultSettingValue("0")]
    public int YelpSyncDelay { get => (int)this[nameof(YelpSyncDelay)]; set => this[nameof(YelpSyncDelay)] = value; }

    [UserScopedSetting, DefaultSettingValue("False")]
    public bool YelpUseProxy { get => (bool)this[nameof(YelpUseProxy)]; set => this[nameof(YelpUseProxy)] = value; }

    [UserScopedSetting, DefaultSettingValue("0")]
    public int KukuiSyncDelay { get => (int)this[nameof(KukuiSyncDelay)]; set => this[nameof(KukuiSyncDelay)] = value; }

    [UserScopedSetting, DefaultSettingValue("False")]
    public bool KukuiUseProxy { get => (bool)this[nameof(KukuiUseProxy)]; set => this[nameof(KukuiUseProxy)] = value; }

    [UserScopedSetting, DefaultSettingValue("False")]
    public bool VinDecoderUseProxy { get => (bool)this[nameof(VinDecoderUseProxy)]; set => this[nameof(VinDecoderUseProxy)] = value; }
}
