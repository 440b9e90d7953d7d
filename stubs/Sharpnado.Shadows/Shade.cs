// Stand-in for Sharpnado.Shadows' Shade and SingleShade (no registry serves the package): a shade is
// a shadow's offset, opacity and colour; SingleShade, written as {sh:SingleShade ...} or as an
// element inside Shadows.Shades, gives the one-shade list Shadows.Shades takes.
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Sharpnado.Shades
{
    public class Shade
    {
        public Point Offset { get; set; }

        public double Opacity { get; set; }

        public Color Color { get; set; }
    }

    [AcceptEmptyServiceProvider]
    public class SingleShade : IMarkupExtension<IEnumerable<Shade>>
    {
        public Point Offset { get; set; }

        public double Opacity { get; set; }

        public Color Color { get; set; }

        public IEnumerable<Shade> ProvideValue(IServiceProvider serviceProvider) =>
            new[] { new Shade { Offset = Offset, Opacity = Opacity, Color = Color } };

        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider) => ProvideValue(serviceProvider);
    }
}
