// Stand-in for Syncfusion's SfPopupLayout (Syncfusion.SfPopupLayout.XForms, namespace
// Syncfusion.XForms.PopupLayout). Show() or IsOpen = true opens the popup: its PopupView makes the
// content from ContentTemplate (under a header when ShowHeader) and the popup joins OpenPopups,
// where the phone stand-in shows it over the page and taps its buttons. Closing (cancellable) and
// Closed are raised when it closes; TapOutside() is a tap on the overlay.
using System;
using System.Collections.Generic;
using Syncfusion.XForms.Core;
using Xamarin.Forms;

namespace Syncfusion.XForms.PopupLayout
{
    public enum AutoSizeMode { None, Height, Width, Both }

    public class SfPopupLayout : ContentView
    {
        private static readonly List<SfPopupLayout> Open = new List<SfPopupLayout>();

        public static readonly BindableProperty IsOpenProperty =
            BindableProperty.Create(nameof(IsOpen), typeof(bool), typeof(SfPopupLayout), false, BindingMode.TwoWay,
                coerceValue: (b, v) => ((SfPopupLayout)b).CoerceIsOpen((bool)v),
                propertyChanged: (b, o, n) => ((SfPopupLayout)b).OnIsOpenChanged((bool)n));

        public static readonly BindableProperty StaysOpenProperty =
            BindableProperty.Create(nameof(StaysOpen), typeof(bool), typeof(SfPopupLayout), false);

        public static readonly BindableProperty PopupViewProperty =
            BindableProperty.Create(nameof(PopupView), typeof(PopupView), typeof(SfPopupLayout), null,
                propertyChanged: (b, o, n) => ((SfPopupLayout)b).Adopt((PopupView)n));

        public SfPopupLayout()
        {
            PopupView = new PopupView();
        }

        /// <summary>The popups open now, oldest first.</summary>
        public static IReadOnlyList<SfPopupLayout> OpenPopups => Open.ToArray();

        public event EventHandler<CancelEventArgs> Closing;

        public event EventHandler Closed;

        public bool IsOpen
        {
            get => (bool)GetValue(IsOpenProperty);
            set => SetValue(IsOpenProperty, value);
        }

        public bool StaysOpen
        {
            get => (bool)GetValue(StaysOpenProperty);
            set => SetValue(StaysOpenProperty, value);
        }

        public PopupView PopupView
        {
            get => (PopupView)GetValue(PopupViewProperty);
            set => SetValue(PopupViewProperty, value);
        }

        public void Show() => IsOpen = true;

        /// <summary>A tap on the overlay around the popup: it closes unless StaysOpen.</summary>
        public void TapOutside()
        {
            if (!StaysOpen)
                IsOpen = false;
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            if (PopupView != null)
                SetInheritedBindingContext(PopupView, BindingContext);
        }

        private void Adopt(PopupView view)
        {
            if (view == null)
                return;
            view.Parent = this;
            SetInheritedBindingContext(view, BindingContext);
        }

        private bool CoerceIsOpen(bool value)
        {
            if (value || !IsOpen)
                return value;
            var args = new CancelEventArgs();
            Closing?.Invoke(this, args);
            return args.Cancel;
        }

        private void OnIsOpenChanged(bool open)
        {
            if (open)
            {
                PopupView?.Build();
                Open.Add(this);
            }
            else
            {
                Open.Remove(this);
                Closed?.Invoke(this, EventArgs.Empty);
            }
        }
    }

    /// <summary>The popup's card: its Content is made from ContentTemplate each time it opens.</summary>
    public class PopupView : ContentView
    {
        public static readonly BindableProperty ContentTemplateProperty =
            BindableProperty.Create(nameof(ContentTemplate), typeof(DataTemplate), typeof(PopupView), null);

        public static readonly BindableProperty HeaderTemplateProperty =
            BindableProperty.Create(nameof(HeaderTemplate), typeof(DataTemplate), typeof(PopupView), null);

        public static readonly BindableProperty HeaderTitleProperty =
            BindableProperty.Create(nameof(HeaderTitle), typeof(string), typeof(PopupView), null);

        public static readonly BindableProperty ShowHeaderProperty =
            BindableProperty.Create(nameof(ShowHeader), typeof(bool), typeof(PopupView), true);

        /// <summary>
        /// ShowFooter and ShowCloseButton are stored, but Build never reads them, so no footer
        /// buttons or close button appear here, while Syncfusion's popup draws a footer with its
        /// buttons, and a close icon in the header, when these are true.
        /// </summary>
        public static readonly BindableProperty ShowFooterProperty =
            BindableProperty.Create(nameof(ShowFooter), typeof(bool), typeof(PopupView), true);

        public static readonly BindableProperty ShowCloseButtonProperty =
            BindableProperty.Create(nameof(ShowCloseButton), typeof(bool), typeof(PopupView), true);

        public DataTemplate ContentTemplate
        {
            get => (DataTemplate)GetValue(ContentTemplateProperty);
            set => SetValue(ContentTemplateProperty, value);
        }

        public DataTemplate HeaderTemplate
        {
            get => (DataTemplate)GetValue(HeaderTemplateProperty);
            set => SetValue(HeaderTemplateProperty, value);
        }

        public string HeaderTitle
        {
            get => (string)GetValue(HeaderTitleProperty);
            set => SetValue(HeaderTitleProperty, value);
        }

        public bool ShowHeader
        {
            get => (bool)GetValue(ShowHeaderProperty);
            set => SetValue(ShowHeaderProperty, value);
        }

        public bool ShowFooter
        {
            get => (bool)GetValue(ShowFooterProperty);
            set => SetValue(ShowFooterProperty, value);
        }

        public bool ShowCloseButton
        {
            get => (bool)GetValue(ShowCloseButtonProperty);
            set => SetValue(ShowCloseButtonProperty, value);
        }

        /// <summary>
        /// AutoSizeMode and PopupStyle are plain properties that nothing here reads, so the popup's
        /// size, corners, border, shadow and overlay opacity do not follow them, while in
        /// Syncfusion's popup they size the popup to its content and style its card and overlay.
        /// </summary>
        public AutoSizeMode AutoSizeMode { get; set; }

        public PopupStyle PopupStyle { get; set; } = new PopupStyle();

        internal void Build()
        {
            var body = ContentTemplate?.CreateContent() as View;
            if (!ShowHeader)
            {
                Content = body;
                return;
            }
            var layout = new StackLayout { Spacing = 0 };
            layout.Children.Add(HeaderTemplate?.CreateContent() as View ?? new Label { Text = HeaderTitle });
            if (body != null)
                layout.Children.Add(body);
            Content = layout;
        }
    }

    public class PopupStyle
    {
        public double CornerRadius { get; set; }

        public double OverlayOpacity { get; set; }

        public double BorderThickness { get; set; }

        public Color BorderColor { get; set; }

        public bool HasShadow { get; set; }
    }
}
