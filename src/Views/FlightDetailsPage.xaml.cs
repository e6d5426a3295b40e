/*
 * Builds a compiled-XAML page and binds it to its own new FlightDetailsViewModel instance.
 */
using ElvoVan.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElvoVan.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FlightDetailsPage : ContentPage
    {
        public FlightDetailsPage()
        {
            InitializeComponent();

            // Set after InitializeComponent, so the XAML controls already exist when their
            // bindings resolve.
            BindingContext = new FlightDetailsViewModel();
        }
    }
}
