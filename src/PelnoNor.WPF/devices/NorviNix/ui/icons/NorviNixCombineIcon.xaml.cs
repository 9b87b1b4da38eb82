using System.Windows.Controls;

namespace PelnoNor.WPF.devices.NorviNix.ui.icons
{
    /// <summary>
    /// Interaction logic for NorviNixCombineIcon.xaml
    /// </summary>
    public partial class NorviNixCombineIcon : UserControl
    {
        public NorviNixCombineIcon()
        {
            InitializeComponent();
        }
    }
}
