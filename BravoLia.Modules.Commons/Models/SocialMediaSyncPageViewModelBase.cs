/*
 * Binds the shared sync page base to social media credentials, adding nothing.
 */
namespace BravoLia.Modules.Commons.Models
{
    public abstract class SocialMediaSyncPageViewModelBase : SyncPageViewModelBase<SocialMediaCredentialsModel>
    {
    }
}
