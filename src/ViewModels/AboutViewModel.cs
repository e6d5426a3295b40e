/*
 * Backs the home page by fetching the current user's factory record from WebService and copying
 * its fields into bindable properties, with PaymentDone derived from two of them. The load runs
 * once from the constructor and again whenever InitCommand executes. A null result clears the
 * saved login values and swaps the app's main page for the login page. The navigation commands go
 * through Shell, passing the loaded Id to the lines page and a fixed ItemId of 0 to the bus-stops
 * page, while PaymentCommand opens a popup built with this view model.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Input;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Essentials;
using Xamarin.Forms;
using Image = Xamarin.Forms.Image;

namespace ElvoVan.ViewModels
{
    public class AboutViewModel : BaseViewModel
    {
        private int? id;
        private string name;
        private decimal? payment;
        private decimal? paymentDone;
        private decimal? allPayment;
        private string email;
        private ImageSource image;

        public AboutViewModel()
        {
            Title = "الصفحة الرئيسية";

            OpenWebCommand = new Command(async () => await Browser.OpenAsync("https://aka.ms/xamarin-quickstart"));

            LinesCommand = new Command(LinesCommandExcute);

            BussStopsCommand = new Command(BussStopsCommandExcute);

            FlightsCommand = new Command(FlightsCommandExcute);

            PaymentCommand = new Command(PaymentCommandExcute);

            InitCommand = new Command(InitialzeHome);

            // Each new instance starts loading here without waiting for InitCommand; because
            // InitialzeHome is async void, the constructor returns before any data arrives.
            InitialzeHome();
        }
        async void InitialzeHome()
        {
            try
            {
                // IsBusy stays true across the await, and the finally block resets it even when
                // the call throws; any exception ends the load silently and leaves the properties
                // unchanged.
                IsBusy = true;
                var factories = await WebService.GetFactoryByUserId();
                if (factories == null)
                {
                    // LogOut only schedules the page swap, so execution continues and the
                    // null-conditional reads below set every property to null.
                    LogOut();
                }
                Id = factories?.data?.id;
                Name = factories?.data?.name;
                Email = factories?.data?.email;
                Payment = factories?.data?.payment;
                AllPayment = factories?.data?.allPayment;

                // Lifted decimal subtraction: AllPayment 1000 and Payment 250 give PaymentDone
                // 750; if either value is null, PaymentDone becomes null.
                PaymentDone = AllPayment - Payment;
                if (factories?.data?.image != null)
                {
                    // The lambda builds a new MemoryStream over the byte array each time the image
                    // source asks for a stream.
                    Image = ImageSource.FromStream(() => new MemoryStream(factories?.data?.image));
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                IsBusy = false;
            }


        }

        private void LogOut()


        {

            // The four saved login entries are nulled before the page swap is queued.
            Application.Current.Properties["UserIdM"] = null;
            Application.Current.Properties["EmailM"] = null;
            Application.Current.Properties["PasswordM"] = null;
            Application.Current.Properties["RemeberMeM"] = null;
            // The MainPage swap and alert are marshalled to the UI thread, since LogOut is reached
            // after an await.
            Device.BeginInvokeOnMainThread(() =>
            {
                Application.Current.MainPage = new Views.LoginPage();
                // This page went with the replaced MainPage, which sends App no PageDisappearing.
                StopCheckingWifi();

                // The alert is shown on the login page that replaces this one.
                Application.Current.MainPage.DisplayAlert("فشل تسجيل الدخول", "من فضلك قم بإدخال بريد الكتروني صحيح ورقم سري صحيح", "حسنا");
            });

        }

        public int? Id
        {
            get => id;
            set => SetProperty(ref id, value);
        }

        public string Name
        {
            get => name;
            set => SetProperty(ref name, value);
        }

        public decimal? Payment 
        { 
            get => payment; 
            set => SetProperty(ref payment, value);
        }

        public decimal? PaymentDone
        {
            get => paymentDone;
            set => SetProperty(ref paymentDone, value);
        }

        public decimal? AllPayment
        {
            get => allPayment;
            set => SetProperty(ref allPayment, value);
        }

        public string Email
        {
            get => email;
            set => SetProperty(ref email, value);
        }

        public ImageSource Image
        {
            get => image;
            set => SetProperty(ref image, value);
        }
        public ICommand InitCommand { get;  }
        public ICommand LinesCommand { get; }
        public ICommand BussStopsCommand { get; }
        public ICommand FlightsCommand { get; }
        public ICommand PaymentCommand { get; }
        public ICommand OpenWebCommand { get; }


        async void LinesCommandExcute()
        {
            // A null Id is interpolated as an empty string, so the query then carries an empty
            // FactoryId.
            await Shell.Current.GoToAsync($"{nameof(Views.LinesPage)}?{nameof(LinesViewModel.FactoryId)}={Id}");
        }
        async void BussStopsCommandExcute()
        {
            // The interpolation hole holds the literal 0, so the bus-stops page always receives
            // ItemId=0.
            await Shell.Current.GoToAsync($"{nameof(Views.BussStopsPage)}?{nameof(BussStopsViewModel.ItemId)}={0}");
        }
        async void FlightsCommandExcute()
        {
            await Shell.Current.GoToAsync($"{nameof(Views.FlightsPage)}");
        }

        void PaymentCommandExcute()
        {
            // Shows the payment page as a popup over the current Shell page instead of navigating
            // to it, and hands it this instance.
            Shell.Current.ShowPopup(new Views.PaymentPage(this));
        }
    }
}
