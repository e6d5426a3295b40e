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
            // No BindingContext is set here, so every XAML binding waits for the caller's.
            InitializeComponent();
        }
    }
}
