using System.Windows.Controls;

namespace PelnoNor.WPF.devices.NorviNix.ui.icons
{
    /// <summary>
    /// Interaction logic for NorviNixBottomLeftIcon.xaml
    /// </summary>
    public partial class NorviNixBottomLeftIcon : UserControl
    {
        public NorviNixBottomLeftIcon()
        {
            InitializeComponent();
        }
    }
}
