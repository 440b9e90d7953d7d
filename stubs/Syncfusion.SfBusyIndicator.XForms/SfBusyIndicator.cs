// Stand-in for Syncfusion's SfBusyIndicator (Syncfusion.SfBusyIndicator.XForms): an
// ActivityIndicator that runs while IsBusy; its animation settings are kept, the animation itself
// is a renderer's work.
using Xamarin.Forms;

namespace Syncfusion.SfBusyIndicator.XForms
{
    public enum AnimationTypes { Ball, Gear, Box }

    public enum TitlePlacement { Bottom, None }

    public class SfBusyIndicator : ActivityIndicator
    {
        public static readonly BindableProperty IsBusyProperty =
            BindableProperty.Create(nameof(IsBusy), typeof(bool), typeof(SfBusyIndicator), true,
                propertyChanged: (b, o, n) => ((SfBusyIndicator)b).IsRunning = (bool)n);

        public static readonly BindableProperty TextColorProperty =
            BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(SfBusyIndicator), Color.Default,
                propertyChanged: (b, o, n) => ((SfBusyIndicator)b).Color = (Color)n);

        public SfBusyIndicator()
        {
            IsRunning = IsBusy;
        }

        public bool IsBusy
        {
            get => (bool)GetValue(IsBusyProperty);
            set => SetValue(IsBusyProperty, value);
        }

        public Color TextColor
        {
            get => (Color)GetValue(TextColorProperty);
            set => SetValue(TextColorProperty, value);
        }

        public AnimationTypes AnimationType { get; set; }

        public double Duration { get; set; }

        public double ViewBoxWidth { get; set; }

        public double ViewBoxHeight { get; set; }

        /// <summary>
        /// TitlePlacement is only stored, and this stub shows no title text at all, unlike
        /// Syncfusion's control.
        /// </summary>
        public TitlePlacement TitlePlacement { get; set; }
    }
}
