// Stand-in for the Xam.Plugin.Connectivity package, which NuGet does not serve here. It reads this
// machine's network state through System.Net.NetworkInformation. Each change reaches the app through
// ReportChange: this machine's own NetworkChange events call it, and only a test's own call may
// report a change in the machine's place.
using System;
using System.Net.NetworkInformation;

namespace Plugin.Connectivity
{
    public class ConnectivityChangedEventArgs : EventArgs
    {
        public bool IsConnected { get; set; }
    }

    public class Connectivity
    {
        private bool? reported;

        public Connectivity()
        {
            NetworkChange.NetworkAvailabilityChanged += (sender, args) => ReportChange(args.IsAvailable);
        }

        public event EventHandler<ConnectivityChangedEventArgs> ConnectivityChanged;

        public bool IsConnected => reported ?? NetworkInterface.GetIsNetworkAvailable();

        public void ReportChange(bool isConnected)
        {
            reported = isConnected;
            ConnectivityChanged?.Invoke(this, new ConnectivityChangedEventArgs { IsConnected = isConnected });
        }
    }

    public static class CrossConnectivity
    {
        public static Connectivity Current { get; } = new Connectivity();
    }
}
