// Stand-in for Syncfusion's gradient view and brushes (Syncfusion.Core.XForms, namespace
// Syncfusion.XForms.Graphics): SfGradientView is a BoxView whose Background becomes the
// Xamarin.Forms linear gradient made from its SfLinearGradientBrush and stops.
using System.Collections.ObjectModel;
using Xamarin.Forms;

namespace Syncfusion.XForms.Graphics
{
    public class SfGradientView : BoxView
    {
        public static readonly BindableProperty BackgroundBrushProperty =
            BindableProperty.Create(nameof(BackgroundBrush), typeof(SfGradientBrush), typeof(SfGradientView), null,
                propertyChanged: (b, o, n) => ((SfGradientView)b).Background = (n as SfGradientBrush)?.ToBrush());

        public SfGradientBrush BackgroundBrush
        {
            get => (SfGradientBrush)GetValue(BackgroundBrushProperty);
            set => SetValue(BackgroundBrushProperty, value);
        }
    }

    public abstract class SfGradientBrush
    {
        public ObservableCollection<SfGradientStop> GradientStops { get; } = new ObservableCollection<SfGradientStop>();

        internal abstract Brush ToBrush();
    }

    [ContentProperty(nameof(GradientStops))]
    public class SfLinearGradientBrush : SfGradientBrush
    {
        public Point StartPoint { get; set; }

        public Point EndPoint { get; set; } = new Point(1, 0);

        internal override Brush ToBrush()
        {
            var stops = new GradientStopCollection();
            foreach (var stop in GradientStops)
                stops.Add(new GradientStop(stop.Color, (float)stop.Offset));
            return new LinearGradientBrush(stops, StartPoint, EndPoint);
        }
    }

    public class SfGradientStop
    {
        public Color Color { get; set; }

        public double Offset { get; set; }
    }
}
