using System.Windows.Controls;

namespace PelnoNor.WPF.devices.NorviNix.ui.icons
{
    /// <summary>
    /// Interaction logic for NorviNixBottomRightIcon.xaml
    /// </summary>
    public partial class NorviNixBottomRightIcon : UserControl
    {
        public NorviNixBottomRightIcon()
        {
            InitializeComponent();
        }
    }
}
