// Stand-in for the Xamarin.Forms.GoogleMaps package, which NuGet does not serve here: the Map view
// with the pins that the trip's route map puts on it. It draws nothing.
using System.Collections.Generic;

namespace Xamarin.Forms.GoogleMaps
{
    public struct Position
    {
        public Position(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; }

        public double Longitude { get; }
    }

    public class Pin
    {
        public string Label { get; set; }

        public Position Position { get; set; }
    }

    public class Map : View
    {
        public IList<Pin> Pins { get; } = new List<Pin>();
    }
}
