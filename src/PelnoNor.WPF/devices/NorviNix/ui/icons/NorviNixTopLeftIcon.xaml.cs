using System.Windows.Controls;

namespace PelnoNor.WPF.devices.NorviNix.ui.icons
{
    /// <summary>
    /// Interaction logic for NorviNixTopLeftIcon.xaml
    /// </summary>
    public partial class NorviNixTopLeftIcon : UserControl
    {
        public NorviNixTopLeftIcon()
        {
            InitializeComponent();
        }
    }
}
