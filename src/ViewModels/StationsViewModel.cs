using ElvoVan.Helper;
using ElvoVan.Models;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace ElvoVan.ViewModels
{
    /// <summary>
    /// Shell assigns TripId from the query string; the page's appearing starts the load through its
    /// RefreshView.
    /// </summary>
    [QueryProperty(nameof(TripId), nameof(TripId))]
    public class StationsViewModel : BaseViewModel
    {
        public int TripId { get; set; }
        public ObservableCollection<Passengers> Items { get; }
        public Command LoadItemsCommand { get; }

        public StationsViewModel()
        {
            Title = "المحطات";
            Items = new ObservableCollection<Passengers>();
            LoadItemsCommand = new Command(async () => await ExecuteLoadItemsCommand());
        }

        // No busy guard: OnAppearing sets IsBusy before the RefreshView runs this.
        async Task ExecuteLoadItemsCommand()
        {
            IsBusy = true;
            try
            {
                var result = await WebService.GetTripsStationsById(Constants.FactoryIdM, TripId);

                Items.Clear();
                foreach (var station in result?.data)
                {
                    Items.Add(station);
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

        public void OnAppearing()
        {
            IsBusy = true;
        }
    }
}
