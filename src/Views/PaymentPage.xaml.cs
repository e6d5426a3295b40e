/*
 * Shows a payment view bound to a supplied view model and closes itself when its button is
 * clicked.
 */
using ElvoVan.ViewModels;
using System;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElvoVan.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PaymentPage
    {
        public PaymentPage(AboutViewModel aboutViewModel)
        {
            InitializeComponent();
            // Bindings declared in the markup resolve against this passed-in view model.
            BindingContext = aboutViewModel;
        }
        private void Button_Clicked(object sender, EventArgs e)
        {
            // Dismisses with a null result, so no value is handed back.
            Dismiss(null);
        }
    }
}
