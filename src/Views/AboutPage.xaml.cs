/*
 * A Xamarin.Forms content page whose code-behind only loads the layout declared in its XAML.
 */
using Xamarin.Forms;
using Newtonsoft.Json;
using ElvoVan.ViewModels;
using Plugin.Connectivity;
using System.Net.Http;
using Sharpnado.Shades;

namespace ElvoVan.Views
{
    public partial class AboutPage : ContentPage
    {
        public AboutPage()
        {
            // Creates the controls declared in the page's XAML.
            InitializeComponent();
        }
    }
}
