/*
 * Starts the app: it registers the data and web services, ties each shown page's view model to
 * connectivity checks, and shows Main as a placeholder. It then tries to log in again with stored
 * credentials and replaces the placeholder with AppShell on success, or with LoginPage otherwise.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ElvoVan.Services;
using ElvoVan.Views;
using ElvoVan.Helper;
using ElvoVan.ViewModels;
using Sharpnado.Shades;

[assembly: XamlCompilation(XamlCompilationOptions.Compile)]
namespace ElvoVan
{
    public partial class App : Application
    {

        public App()
        {
            InitializeComponent();
            Initializer.Initialize();
            DependencyService.Register<MockDataStore>();
            DependencyService.Register<WebService>();

            // Only the shown page's view model follows the connection, so that a loss shows one
            // alert and a closed page's view model is not kept alive by the connectivity event.
            PageAppearing += (sender, page) => (page.BindingContext as BaseViewModel)?.CheckWifiContinuously();
            PageDisappearing += (sender, page) => (page.BindingContext as BaseViewModel)?.StopCheckingWifi();

            MainPage = new Main();
            // Initialize is async void, so the constructor returns before the login ends and Main
            // stays visible meanwhile.
            Initialize();
        }

        private async void Initialize()
        {
            try
            {

                if (Application.Current.Properties.ContainsKey("UserIdM"))
                {
                    Constants.UserIdM = Application.Current.Properties["UserIdM"].ToString();
                    // If UserIdM is stored but EmailM or PasswordM is not, the indexer throws, and
                    // the catch below shows LoginPage.
                    string email = Application.Current.Properties["EmailM"].ToString();
                    string password = Application.Current.Properties["PasswordM"].ToString();
                    if (await new WebService().Login(email, password))
                    {
                        // After the await, the code may no longer run on the UI thread, so the
                        // page swap is posted there.
                        Device.BeginInvokeOnMainThread(() => MainPage = new AppShell());
                    }
                    else
                    {
                        Device.BeginInvokeOnMainThread(() => MainPage = new LoginPage());
                    }
                }
                else
                {
                    // No await has run yet on this path, so MainPage is set directly.
                    MainPage = new LoginPage();
                }

            }
            catch (Exception)
            {
                MainPage = new LoginPage();
            }
        }

        protected override void OnStart()
        {
        }

        protected override void OnSleep()
        {
        }

        protected override void OnResume()
        {
        }
    }
}
