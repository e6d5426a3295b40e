using ElvoVan.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElvoVan.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FlightsPage : ContentPage
    {
        public FlightsPage()
        {
            InitializeComponent();

            // The view model starts loading the factory's trips when it is built.
            BindingContext = new FlightsViewModel();
        }
    }
}
