/*
 * Xamarin Community Toolkit popup; one constructor binds it to a flights view model, and the click
 * handler closes it.
 */
using ElvoVan.ViewModels;
using System;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms.Xaml;

namespace ElvoVan.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FilterPopUp : Popup
    {
        public FilterPopUp()
        {
            InitializeComponent();
        }
        private void Button_Clicked(object sender, EventArgs e)
        {
            // Closes the popup, passing null as its result.
            base.Dismiss(null);
        }
        public FilterPopUp(FlightsViewModel viewModel)
        {
            InitializeComponent();
            // The parameterless constructor leaves the binding context unset.
            BindingContext = viewModel;
        }
    }
} 
