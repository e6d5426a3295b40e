// Stand-in for the Xamarin.Forms.PancakeView package, which NuGet does not serve here: a plain
// ContentView that holds its one child and takes the CornerRadius the app sets; it draws nothing.
namespace Xamarin.Forms.PancakeView
{
    public class PancakeView : ContentView
    {
        public CornerRadius CornerRadius { get; set; }
    }
}
