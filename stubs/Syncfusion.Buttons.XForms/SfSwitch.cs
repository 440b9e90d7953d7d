// Stand-in for Syncfusion's SfSwitch (Syncfusion.Buttons.XForms, namespace Syncfusion.XForms.Buttons):
// a Xamarin.Forms Switch whose IsOn follows IsToggled both ways, so it toggles like a Switch and
// goes to the On/Off visual states; the switch settings a style sets are kept.
using Xamarin.Forms;

namespace Syncfusion.XForms.Buttons
{
    public enum VisualType { Default, Custom }

    public class SfSwitch : Switch
    {
        public static readonly BindableProperty IsOnProperty =
            BindableProperty.Create(nameof(IsOn), typeof(bool), typeof(SfSwitch), false, BindingMode.TwoWay,
                propertyChanged: (b, o, n) => ((SfSwitch)b).IsToggled = (bool)n);

        public static readonly BindableProperty VisualTypeProperty =
            BindableProperty.Create(nameof(VisualType), typeof(VisualType), typeof(SfSwitch), VisualType.Default);

        public static readonly BindableProperty SwitchSettingsProperty =
            BindableProperty.Create(nameof(SwitchSettings), typeof(object), typeof(SfSwitch), null);

        public static readonly BindableProperty PaddingProperty =
            BindableProperty.Create(nameof(Padding), typeof(Thickness), typeof(SfSwitch), default(Thickness));

        public bool IsOn
        {
            get => (bool)GetValue(IsOnProperty);
            set => SetValue(IsOnProperty, value);
        }

        public VisualType VisualType
        {
            get => (VisualType)GetValue(VisualTypeProperty);
            set => SetValue(VisualTypeProperty, value);
        }

        public object SwitchSettings
        {
            get => GetValue(SwitchSettingsProperty);
            set => SetValue(SwitchSettingsProperty, value);
        }

        public Thickness Padding
        {
            get => (Thickness)GetValue(PaddingProperty);
            set => SetValue(PaddingProperty, value);
        }

        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            if (propertyName == IsToggledProperty.PropertyName)
                IsOn = IsToggled;
        }
    }

    /// <summary>The thumb and track colours of the switch in the state T.</summary>
    public class DefaultSwitchSettings<T>
    {
        public Color ThumbColor { get; set; }

        public Color TrackBorderColor { get; set; }

        public Color TrackColor { get; set; }
    }

    public class OnState
    {
    }
}
