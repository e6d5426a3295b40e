/*
 * Page that shows the view model's map: it binds to its own LocationsMapViewModel and, whenever
 * that view model raises PropertyChanged while it holds items, adds the view model's map view to
 * mapStack.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.GoogleMaps;
using ElvoVan.ViewModels;

namespace ElvoVan.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LocationsMap : ContentPage
    {
        

        private LocationsMapViewModel vm = new LocationsMapViewModel();
        public LocationsMap()
        {
            InitializeComponent();
           
            BindingContext = vm;
          
            
            // Any property change, whatever its name, reaches MapsPropertyChanged.
            vm.PropertyChanged += MapsPropertyChanged;

        }
        private void MapsPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
           
                // Changes raised while Items is empty add nothing.
                if (vm.Items.Count > 0)
                {

                    try
                    {
                        // mapStack is a UI element, so the add is posted to the main thread; the
                        // returned task is not awaited.
                        Device.InvokeOnMainThreadAsync(() =>
                         {
                             mapStack.Children.Add(vm.map);
                         });
                    }
                    catch (System.Exception)
                    {

                        
                    }
                }


            
           
        }
      

    }
}
