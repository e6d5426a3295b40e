/*
 * Signs the user in from the email and password entries, shows an alert on failure, stores the
 * credentials in Application.Properties when asked to, and then replaces the main page with
 * AppShell.
 */
using ElvoVan.Helper;
using ElvoVan.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElvoVan.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginPage : ContentPage
    {
        public LoginPage()
        {
            InitializeComponent();
        }

        async void OnLoginClicked(object sender, EventArgs e)
        {
            bool signedIn;
            try
            {
                signedIn = await DependencyService.Get<IWebService>().Login(EmailEntry.Text, PasswordEntry.Text);
            }
            catch (Exception)
            {
                // A thrown request, such as an unreachable server, counts as a failed sign-in.
                signedIn = false;
            }

            if (!signedIn)
            {
                await DisplayAlert("فشل تسجيل الدخول", "من فضلك قم بإدخال بريد الكتروني صحيح ورقم سري صحيح", "حسنا");
                return;
            }

            // App reads these keys at the next start to sign in by itself.
            if (RememberMeCheckBox.IsChecked)
            {
                Application.Current.Properties["UserIdM"] = Constants.UserIdM;
                Application.Current.Properties["EmailM"] = EmailEntry.Text;
                Application.Current.Properties["PasswordM"] = PasswordEntry.Text;
                Application.Current.Properties["RemeberMeM"] = true;
                // Saving here writes the keys to storage at once instead of waiting for Sleep.
                await Application.Current.SavePropertiesAsync();
            }
            // Reached only after a successful sign-in, so Constants already holds the user and
            // factory ids.
            Application.Current.MainPage = new AppShell();
        }
    }
}
