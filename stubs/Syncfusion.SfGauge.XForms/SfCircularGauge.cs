// Stand-in for Syncfusion's SfCircularGauge (Syncfusion.SfGauge.XForms): a ContentView holding its
// scales and their pointers and showing each pointer's Value as a label; the pointers take the
// gauge's binding context so their Value bindings work. Drawing the dial is a renderer's work.
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using Xamarin.Forms;

namespace Syncfusion.SfGauge.XForms
{
    public class SfCircularGauge : ContentView
    {
        private readonly StackLayout _values = new StackLayout { Spacing = 0 };

        public SfCircularGauge()
        {
            Scales.CollectionChanged += (s, e) => Build();
            Content = _values;
        }

        public ObservableCollection<Scale> Scales { get; } = new ObservableCollection<Scale>();

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            Build();
        }

        internal void Build()
        {
            _values.Children.Clear();
            foreach (var scale in Scales)
            {
                scale.Gauge = this;
                foreach (var pointer in scale.Pointers)
                {
                    SetInheritedBindingContext(pointer, BindingContext);
                    var label = new Label { BindingContext = pointer };
                    label.SetBinding(Label.TextProperty, nameof(Pointer.Value));
                    _values.Children.Add(label);
                }
            }
        }
    }

    public class Scale
    {
        internal SfCircularGauge Gauge;

        public Scale()
        {
            Pointers.CollectionChanged += (s, e) => Gauge?.Build();
        }

        public ObservableCollection<Pointer> Pointers { get; } = new ObservableCollection<Pointer>();

        /// <summary>
        /// These scale settings are only stored in this stub; nothing reads them, while
        /// Syncfusion's gauge draws its rim, ticks and labels from them.
        /// </summary>
        public double StartAngle { get; set; }

        public double SweepAngle { get; set; }

        public double RimThickness { get; set; }

        public Color RimColor { get; set; }

        public double RadiusFactor { get; set; }

        public bool ShowLabels { get; set; }

        public bool ShowTicks { get; set; }
    }

    public abstract class Pointer : BindableObject
    {
        public static readonly BindableProperty ValueProperty =
            BindableProperty.Create(nameof(Value), typeof(double), typeof(Pointer), 0d);

        public double Value
        {
            get => (double)GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }

        public Color Color { get; set; }

        /// <summary>
        /// EnableAnimation is only stored: a new Value shows at once in the label here, where
        /// Syncfusion's pointer can animate to it.
        /// </summary>
        public bool EnableAnimation { get; set; }
    }

    public class RangePointer : Pointer
    {
        public double Offset { get; set; }

        public double Thickness { get; set; }
    }
}
