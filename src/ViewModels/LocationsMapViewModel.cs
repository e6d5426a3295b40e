using ElvoVan.Models;
using System;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Xamarin.Forms.GoogleMaps;

namespace ElvoVan.ViewModels
{
    /// <summary>
    /// Shell assigns TripId, the id of a trip run, from the query string, and its setter loads the
    /// run's recorded locations and puts a pin on the map for each.
    /// </summary>
    [QueryProperty(nameof(TripId), nameof(TripId))]
    public class LocationsMapViewModel : BaseViewModel
    {
        private int tripId;

        public ObservableCollection<Locations> Items { get; } = new ObservableCollection<Locations>();
        public Map map { get; } = new Map();

        public int TripId
        {
            get => tripId;
            set
            {
                tripId = value;
                LoadLocations(value);
            }
        }

        /// <summary>
        /// The page adds the map on the first property change after Items is filled; IsBusy turning
        /// false is that one change.
        /// </summary>
        async void LoadLocations(int id)
        {
            IsBusy = true;
            try
            {
                var result = await WebService.GetTripsLocationsById(id);
                foreach (var location in result?.data)
                {
                    Items.Add(location);
                    map.Pins.Add(new Pin
                    {
                        Label = location.time.ToString("hh:mm tt"),
                        Position = new Position(location.latitude, location.longitude)
                    });
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}
