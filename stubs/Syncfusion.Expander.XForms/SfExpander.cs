// Stand-in for Syncfusion's SfExpander (Syncfusion.Expander.XForms, namespace
// Syncfusion.XForms.Expander): a StackLayout of its Header and its Content, the Content shown
// while IsExpanded; a tap on the header (a TapGestureRecognizer) expands or collapses it unless
// the expander is disabled.
using Xamarin.Forms;

namespace Syncfusion.XForms.Expander
{
    /// <summary>
    /// Content appears or hides at once in this stub, and the header shows only what Header holds,
    /// while Syncfusion's SfExpander animates the change and adds an expand icon to the header.
    /// </summary>
    public class SfExpander : StackLayout
    {
        public static readonly BindableProperty HeaderProperty =
            BindableProperty.Create(nameof(Header), typeof(View), typeof(SfExpander), null,
                propertyChanged: (b, o, n) => ((SfExpander)b)._header.Content = (View)n);

        public static readonly BindableProperty ContentProperty =
            BindableProperty.Create(nameof(Content), typeof(View), typeof(SfExpander), null,
                propertyChanged: (b, o, n) => ((SfExpander)b)._content.Content = (View)n);

        public static readonly BindableProperty IsExpandedProperty =
            BindableProperty.Create(nameof(IsExpanded), typeof(bool), typeof(SfExpander), false, BindingMode.TwoWay,
                propertyChanged: (b, o, n) => ((SfExpander)b)._content.IsVisible = (bool)n);

        public static readonly BindableProperty HeaderBackgroundColorProperty =
            BindableProperty.Create(nameof(HeaderBackgroundColor), typeof(Color), typeof(SfExpander), Color.Default,
                propertyChanged: (b, o, n) => ((SfExpander)b)._header.BackgroundColor = (Color)n);

        private readonly ContentView _header = new ContentView();
        private readonly ContentView _content = new ContentView { IsVisible = false };

        public SfExpander()
        {
            Spacing = 0;
            _header.GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new Command(() =>
                {
                    if (IsEnabled)
                        IsExpanded = !IsExpanded;
                })
            });
            Children.Add(_header);
            Children.Add(_content);
        }

        public View Header
        {
            get => (View)GetValue(HeaderProperty);
            set => SetValue(HeaderProperty, value);
        }

        public View Content
        {
            get => (View)GetValue(ContentProperty);
            set => SetValue(ContentProperty, value);
        }

        public bool IsExpanded
        {
            get => (bool)GetValue(IsExpandedProperty);
            set => SetValue(IsExpandedProperty, value);
        }

        public Color HeaderBackgroundColor
        {
            get => (Color)GetValue(HeaderBackgroundColorProperty);
            set => SetValue(HeaderBackgroundColorProperty, value);
        }

        /// <summary>
        /// IconColor is only stored here because this stub draws no expand icon; Syncfusion's
        /// SfExpander paints its header icon in this colour.
        /// </summary>
        public Color IconColor { get; set; }
    }
}
