// Stand-in for the Sharpnado.Shadows package, which NuGet does not serve here: the Shadows view,
// the SingleShade markup extension and the Initializer that the app uses. It draws no shadow;
// Shadows only holds its one child.
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

[assembly: XmlnsDefinition("http://sharpnado.com", "Sharpnado.Shades")]

namespace Sharpnado.Shades
{
    public static class Initializer
    {
        public static void Initialize()
        {
        }
    }

    public class Shade
    {
        public Point Offset { get; set; }

        public double Opacity { get; set; }

        public Color Color { get; set; }
    }

    public class SingleShade : Shade, IMarkupExtension<IEnumerable<Shade>>
    {
        public IEnumerable<Shade> ProvideValue(IServiceProvider serviceProvider) => new[] { this };

        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider) => ProvideValue(serviceProvider);
    }

    public class Shadows : ContentView
    {
        public int CornerRadius { get; set; }

        public IEnumerable<Shade> Shades { get; set; }
    }
}
