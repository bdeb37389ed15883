using System.Windows.Controls;

namespace BravoLia.Modules.VinDecoder.Views;

public partial class VinDecoderSyncPage : UserControl
{
    public VinDecoderSyncPage()
    {
        InitializeComponent();
    }
}
