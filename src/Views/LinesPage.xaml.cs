/*
 * Builds the page's compiled XAML layout, then binds it to a new LinesViewModel.
 */
using ElvoVan.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElvoVan.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LinesPage : ContentPage
    {
        public LinesPage()
        {
            InitializeComponent();

            // Each page instance creates its own view model.
            BindingContext = new LinesViewModel();
        }
    }
}
