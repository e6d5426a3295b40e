using ElvoVan.Services;
using ElvoVan.Views;
using Plugin.Connectivity;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace ElvoVan.ViewModels
{
    public class BaseViewModel : INotifyPropertyChanged
    {
        private bool isBusy;
        private string conn;
        public IDataStore<Models.Item> DataStore => DependencyService.Get<IDataStore<Models.Item>>();
        public IWebService WebService => DependencyService.Get<IWebService>();

        // to check WiFi connection at beginning
        public BaseViewModel()

        {
            // Each view model checks once when it is built and then follows changes while its page
            // shows, so the warning shows at start and again on every later loss of connection.
            CheckWifiOnStart();
            CheckWifiContinuously();
        }

        public void CheckWifiOnStart()
        {
            // to check WiFi connection
            if (!CrossConnectivity.Current.IsConnected)
            {
                Application.Current.MainPage.DisplayAlert("الاتصال بالانترنت", "تحقق من وجود إتصال بالانترنت", "حسنا");
            }
            // Conn holds the warning text while offline and an empty string while connected, so it
            // can be bound directly.
            Conn = !CrossConnectivity.Current.IsConnected ? "تحقق من وجود إتصال بالانترنت" : "";
        }
        public void CheckWifiContinuously()
        {
            //to check connectivity continiously, while this view model's page shows: App starts
            // this when the page appears and stops it when it disappears, so Conn first catches up
            // with changes made while the page was hidden.
            Conn = !CrossConnectivity.Current.IsConnected ? "تحقق من وجود إتصال بالانترنت" : "";
            CrossConnectivity.Current.ConnectivityChanged -= OnConnectivityChanged;
            CrossConnectivity.Current.ConnectivityChanged += OnConnectivityChanged;
        }
        public void StopCheckingWifi() => CrossConnectivity.Current.ConnectivityChanged -= OnConnectivityChanged;

        private void OnConnectivityChanged(object sender, ConnectivityChangedEventArgs args)
        {
            // The event's own IsConnected value is used rather than querying again, so Conn
            // follows each reported change.
            Conn = !args.IsConnected ? "تحقق من وجود إتصال بالانترنت" : "";
            if (!args.IsConnected)
            {
                Application.Current.MainPage.DisplayAlert("الاتصال بالانترنت", "تحقق من وجود إتصال بالانترنت", "حسنا");
            }
        }
        public bool IsBusy
        {
            get => isBusy;
            set => SetProperty(ref isBusy, value);
        }
        public string Conn
        {
            get => conn;
            set => SetProperty(ref conn, value);
        }

        public string Title
        {
            get => title;
            set => SetProperty(ref title, value);
        }
        string title = string.Empty;

        protected bool SetProperty<T>(ref T backingStore, T value,
            [CallerMemberName] string propertyName = "",
            Action onChanged = null)
        {
            // An equal value returns false without raising PropertyChanged, so setting the same
            // value twice notifies only once.
            if (EqualityComparer<T>.Default.Equals(backingStore, value))
                return false;

            backingStore = value;
            // onChanged runs after the field is stored but before listeners are notified.
            onChanged?.Invoke();
            OnPropertyChanged(propertyName);
            return true;
        }

        #region INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
