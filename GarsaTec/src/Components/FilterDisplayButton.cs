/*
 * A fixed 30×30 filter icon button whose bindable IsPressed dependency property forwards each
 * change to the base button's SetPressed.
 */
using Microsoft.UI.Xaml;
using GarsaTec.Properties;

namespace GarsaTec.Components
{
    public class FilterDisplayButton : IconButton
    {
        
        public FilterDisplayButton(): base(30, 30, 0, 0, "../Assets/Navigation/icon_filter.png", Properties.Resources.Filter)
        {
            
        }

        /// <summary>
        /// The default is false. OnIsPressedChanged runs only when the value actually changes, so
        /// setting the same value again does not call SetPressed.
        /// </summary>
        public static readonly DependencyProperty IsPressedProperty =
            DependencyProperty.Register(
                nameof(IsPressed),
                typeof(bool),
                typeof(FilterDisplayButton),
                new PropertyMetadata(false, OnIsPressedChanged));

        public bool IsPressed
        {
            get => (bool)GetValue(IsPressedProperty);
            set => SetValue(IsPressedProperty, value);
        }
        
        private static void OnIsPressedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The cast holds because the property is registered with FilterDisplayButton as its
            // owner.
            var button = (FilterDisplayButton)d;
            bool pressed = (bool)e.NewValue;
            button.SetPressed(pressed);
        }
    }
}
