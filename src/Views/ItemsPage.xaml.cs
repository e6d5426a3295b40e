using ElvoVan.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElvoVan.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ItemsPage : ContentPage
    {
        public ItemsPage()
        {
            InitializeComponent();

            // Setting TripsId from the route starts the load, so OnAppearing is not called here.
            BindingContext = new ItemsViewModel();
        }
    }
}
