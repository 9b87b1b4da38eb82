using System.Windows.Controls;

namespace PelnoNor.WPF.devices.NorviNix.ui.icons
{
    /// <summary>
    /// Interaction logic for NorviNixTopRightIcon.xaml
    /// </summary>
    public partial class NorviNixTopRightIcon : UserControl
    {
        public NorviNixTopRightIcon()
        {
            InitializeComponent();
        }
    }
}
