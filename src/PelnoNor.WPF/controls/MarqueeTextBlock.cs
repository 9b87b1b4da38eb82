using System.Windows.Controls;

namespace PelnoNor.WPF.controls
{
    /// <summary>
    /// A text block for names in narrow tiles; it shows its text as a plain TextBlock does.
    /// </summary>
    public class MarqueeTextBlock : TextBlock
    {
    }
}
