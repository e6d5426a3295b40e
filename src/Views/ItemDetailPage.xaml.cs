/*
 * Builds the page from its XAML, then binds it to a new view model.
 */
using Xamarin.Forms;
using ElvoVan.ViewModels;

namespace ElvoVan.Views
{
    public partial class ItemDetailPage : ContentPage
    {
        public ItemDetailPage()
        {
            InitializeComponent();
            // Each page instance gets its own view model.
            BindingContext = new ItemDetailViewModel();
        }
    }
}
