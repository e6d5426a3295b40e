/*
 * Code-behind that creates a StationsViewModel as the page's binding context and forwards each
 * OnAppearing to it.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ElvoVan.Models;
using ElvoVan.Views;
using ElvoVan.ViewModels;

namespace ElvoVan.Views
{
    public partial class StationsPage : ContentPage
    {
        StationsViewModel _viewModel;

        public StationsPage()
        {
            InitializeComponent();

            // The field keeps a reference to the same instance that is bound, so OnAppearing
            // reaches it.
            BindingContext = _viewModel = new StationsViewModel();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            _viewModel.OnAppearing();
        }
    }
}
