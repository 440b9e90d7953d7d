// Stand-in for Syncfusion's SfBadgeView (Syncfusion.SfBadgeView.XForms, namespace
// Syncfusion.XForms.BadgeView): a Grid holding its Content with the badge over it, a label showing
// BadgeText that is hidden while the text is empty; the badge's look (BadgeSettings) is kept.
using Xamarin.Forms;

namespace Syncfusion.XForms.BadgeView
{
    public enum BadgeType { Primary, None }

    [ContentProperty(nameof(Content))]
    public class SfBadgeView : Grid
    {
        public static readonly BindableProperty BadgeTextProperty =
            BindableProperty.Create(nameof(BadgeText), typeof(string), typeof(SfBadgeView), null,
                propertyChanged: (b, o, n) => ((SfBadgeView)b).ShowBadge());

        public static readonly BindableProperty ContentProperty =
            BindableProperty.Create(nameof(Content), typeof(View), typeof(SfBadgeView), null,
                propertyChanged: (b, o, n) => ((SfBadgeView)b).ShowContent((View)o, (View)n));

        private readonly Label _badge = new Label { IsVisible = false, HorizontalOptions = LayoutOptions.End, VerticalOptions = LayoutOptions.Start };

        public SfBadgeView()
        {
            Children.Add(_badge);
        }

        public string BadgeText
        {
            get => (string)GetValue(BadgeTextProperty);
            set => SetValue(BadgeTextProperty, value);
        }

        public View Content
        {
            get => (View)GetValue(ContentProperty);
            set => SetValue(ContentProperty, value);
        }

        /// <summary>
        /// BadgeSettings is only stored: the badge label here always keeps the Label defaults,
        /// while Syncfusion's SfBadgeView styles the badge from these settings.
        /// </summary>
        public BadgeSetting BadgeSettings { get; set; } = new BadgeSetting();

        private void ShowContent(View oldContent, View newContent)
        {
            if (oldContent != null)
                Children.Remove(oldContent);
            if (newContent != null)
                Children.Insert(0, newContent);
        }

        private void ShowBadge()
        {
            _badge.Text = BadgeText;
            _badge.IsVisible = !string.IsNullOrEmpty(BadgeText);
        }
    }

    public class BadgeSetting
    {
        public Color BackgroundColor { get; set; }

        public BadgeType BadgeType { get; set; }

        public string FontFamily { get; set; }

        public double FontSize { get; set; }

        public Point Offset { get; set; }

        public Thickness TextPadding { get; set; }
    }
}
