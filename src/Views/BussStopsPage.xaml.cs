/*
 * Xamarin.Forms page that loads its XAML layout and binds it to a new view model.
 */
using ElvoVan.ViewModels;
using Xamarin.Forms;

namespace ElvoVan.Views {
    public partial class BussStopsPage : ContentPage {
        public BussStopsPage() {
            InitializeComponent();
            // Each page instance gets its own view model, so no state is shared between pages.
            BindingContext = new BussStopsViewModel();
        }
    }
}
