using BravoLia.Modules.Commons.Models;
using Prism.Navigation.Regions;

namespace BravoLia.Modules.VinDecoder.Models
{
    internal class VinDecoderNavigationItem : SmsMediaNavigationItem
    {
        public VinDecoderNavigationItem(IRegionManager rm) :
            base(rm, "VinDecoder", "VinDecoderSyncPage")
        {
        }
    }
}
