using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Microsoft.Xaml.Behaviors;

namespace PelnoNor.WPF.behaviors
{
    /// <summary>
    /// Keeps the wrapping panel of an ItemsControl within the control's own width (Vertical: the
    /// items wrap into rows that grow downwards) or height (Horizontal: columns that grow
    /// sideways), so the items wrap even where the panel would be measured without that bound.
    /// </summary>
    public class ItemsWrapBehavior : Behavior<ItemsControl>
    {
        public static readonly DependencyProperty OrientationProperty = DependencyProperty.Register(
            nameof(Orientation), typeof(Orientation), typeof(ItemsWrapBehavior), new PropertyMetadata(Orientation.Vertical));

        public Orientation Orientation
        {
            get => (Orientation) GetValue(OrientationProperty);
            set => SetValue(OrientationProperty, value);
        }

        protected override void OnAttached()
        {
            base.OnAttached();
            AssociatedObject.SizeChanged += OnSizeChanged;
        }

        protected override void OnDetaching()
        {
            AssociatedObject.SizeChanged -= OnSizeChanged;
            base.OnDetaching();
        }

        private void OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (FindItemsHost(AssociatedObject) is not { } panel)
            {
                return;
            }

            if (Orientation == Orientation.Vertical)
            {
                panel.MaxWidth = Math.Max(0, AssociatedObject.ActualWidth - panel.Margin.Left - panel.Margin.Right);
            }
            else
            {
                panel.MaxHeight = Math.Max(0, AssociatedObject.ActualHeight - panel.Margin.Top - panel.Margin.Bottom);
            }
        }

        private static Panel FindItemsHost(DependencyObject parent)
        {
            for (var i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i);
                if (child is Panel { IsItemsHost: true } panel)
                {
                    return panel;
                }

                if (FindItemsHost(child) is { } found)
                {
                    return found;
                }
            }

            return null;
        }
    }
}
