using ElvoVan.Models;
using ElvoVan.Services;
using ElvoVan.Views;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Xamarin.Forms;
using ElvoVan.Helper;
using Device = Xamarin.Forms.Device;

namespace ElvoVan.ViewModels
{
    /// <summary>
    /// Shell navigation assigns TripsId from the query parameter of the same name, which starts the
    /// load.
    /// </summary>
    [QueryProperty(nameof(TripsId), nameof(TripsId))]
    public class ItemsViewModel : BaseViewModel
    {
        private int tripsId;
        private Item _selectedItem;
        public int TripsId
        {
            get { return tripsId; }
            set
            {
                tripsId = value;
                // The load is started without awaiting, so the setter returns immediately. It starts
                // on the UI thread that Shell sets this on, so Items changes there.
                LoadItemsCommand.Execute(null);
            }
        }

        public ObservableCollection<Passengers> Items { get; }
        public Command LoadItemsCommand { get; }

        public ItemsViewModel()
        {
            Title = "الركاب";
            Items = new ObservableCollection<Passengers>();
            LoadItemsCommand = new Command(async () => await ExecuteLoadItemsCommand(TripsId));
        }

        async Task ExecuteLoadItemsCommand(int tripId)
        {
            // A call made while a load is running is dropped, not queued.
            if (IsBusy)
                return;

            IsBusy = true;
                
            try
            {
                var result = await WebService.GetTripsPassengersById(Constants.FactoryIdM, tripId);

                // Items are cleared only after the service returns, so a failed request keeps the
                // previous list.
                Items.Clear();
                foreach (var item in result?.data)
                {
                    Items.Add(item);
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                // Reset in finally so a thrown error does not block later loads.
                IsBusy = false;
            }
        }

        public void OnAppearing()
        {
            // The load sets IsBusy itself; setting it here first would make its guard drop the load.
            LoadItemsCommand.Execute(null);
            
        }
    }
}
