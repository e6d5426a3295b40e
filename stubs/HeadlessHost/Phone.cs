// Stand-in for the phone. Xamarin.Forms has no platform that runs on this machine, so this headless
// host does the platform's part that the app needs and no more: Device's platform services (one main
// thread that runs posted work in order, timers, named sizes), the system resources, and
// Application.Properties kept in a file. It does the renderer's part too: it sends Appearing to the
// main page, creates the page of the Shell's root item when the Shell goes there, answers alerts by
// printing them and returning the cancel answer, shows and closes the toolkit's popups, and prints
// each page that appears. It draws nothing: Screen lists what the front page or popup would show,
// and Tap, Fill, Check, Pick, SetDate, Pull and Go do what a finger would.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using Xamarin.Forms.GoogleMaps;
using Xamarin.Forms.Internals;

namespace HeadlessHost
{
    public class Phone : IPlatformServices, ISystemResourcesProvider, IDeserializer
    {
        readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
        readonly Thread mainThread;
        readonly string propertiesFile;
        readonly List<Popup> popups = new List<Popup>();
        readonly List<string> output = new List<string>();
        Application app;

        public Phone(string propertiesFile)
        {
            this.propertiesFile = propertiesFile;
            mainThread = new Thread(RunMainThread) { IsBackground = true, Name = "main" };
            mainThread.Start();
            Device.PlatformServices = this;
            DependencyService.RegisterSingleton<ISystemResourcesProvider>(this);
            DependencyService.RegisterSingleton<IDeserializer>(this);
            MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, (page, alert) =>
            {
                Print($"alert: {alert.Title}: {alert.Message}");
                alert.SetResult(false);
            });
            MessagingCenter.Subscribe<Popup>(this, Popup.ShowMessage, popup =>
            {
                popups.Add(popup);
                Print($"popup shown: {popup.GetType().Name}");
            });
            MessagingCenter.Subscribe<Popup>(this, Popup.DismissMessage, popup =>
            {
                popups.Remove(popup);
                Print($"popup dismissed: {popup.GetType().Name}");
            });
        }

        /// <summary>Every line printed so far: pages that appeared, alerts and popups.</summary>
        public IReadOnlyList<string> Output
        {
            get { lock (output) return output.ToList(); }
        }

        void Print(string line)
        {
            lock (output) output.Add(line);
            Console.WriteLine(line);
        }

        void RunMainThread()
        {
            SynchronizationContext.SetSynchronizationContext(new MainThreadContext(this));
            foreach (var action in queue.GetConsumingEnumerable())
            {
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    Print($"error: {e}");
                }
            }
        }

        class MainThreadContext : SynchronizationContext
        {
            readonly Phone phone;

            public MainThreadContext(Phone phone) => this.phone = phone;

            public override void Post(SendOrPostCallback d, object state) => phone.BeginInvokeOnMainThread(() => d(state));

            public override void Send(SendOrPostCallback d, object state) => phone.Invoke(() => d(state));
        }

        /// <summary>Runs the function on the main thread and waits for its result.</summary>
        public T Invoke<T>(Func<T> function)
        {
            if (!IsInvokeRequired)
                return function();
            var result = new TaskCompletionSource<T>();
            BeginInvokeOnMainThread(() =>
            {
                try
                {
                    result.SetResult(function());
                }
                catch (Exception e)
                {
                    result.SetException(e);
                }
            });
            return result.Task.GetAwaiter().GetResult();
        }

        public void Invoke(Action action) => Invoke(() => { action(); return true; });

        /// <summary>Waits until the condition, read on the main thread, holds; false after the timeout.</summary>
        public bool WaitUntil(Func<bool> condition, double seconds = 10)
        {
            var end = DateTime.UtcNow.AddSeconds(seconds);
            while (DateTime.UtcNow < end)
            {
                if (Invoke(condition))
                    return true;
                Thread.Sleep(20);
            }
            return false;
        }

        /// <summary>
        /// Starts the app as the phone does: shows its main page and sends Start. The app started
        /// before ends first, as its process would: its main page disappears.
        /// </summary>
        public void Start(Func<Application> createApp) => Invoke(() =>
        {
            app?.MainPage.SendDisappearing();
            popups.Clear();
            app = createApp();
            app.PageAppearing += (sender, page) =>
            {
                page.IsPlatformEnabled = true;
                Print($"page: {page.GetType().Name} \"{page.Title}\"");
            };
            app.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == nameof(Application.MainPage))
                    Show(app.MainPage);
            };
            Show(app.MainPage);
            app.SendStart();
        });

        /// <summary>Sends Sleep, which saves the properties, as the phone does when the app stops.</summary>
        public void Stop() => Invoke(() => app.SendSleepAsync()).GetAwaiter().GetResult();

        void Show(Page page)
        {
            page.IsPlatformEnabled = true;
            if (page is Shell shell)
            {
                shell.PropertyChanged += (sender, e) =>
                {
                    if (e.PropertyName == nameof(Shell.CurrentItem))
                        CreateRootPage(shell);
                };
                CreateRootPage(shell);
            }
            page.SendAppearing();
        }

        // On a phone the Shell's renderer creates the page of the root item it shows.
        static void CreateRootPage(Shell shell)
        {
            if (shell.CurrentItem?.CurrentItem?.CurrentItem is IShellContentController content)
                content.GetOrCreateContent();
        }

        public Page CurrentPage => app.MainPage is Shell shell ? shell.CurrentPage : app.MainPage;

        /// <summary>The open popup on top, else the current page.</summary>
        public Element Front => popups.LastOrDefault() ?? (Element)CurrentPage;

        /// <summary>The front element and all it shows, with each collection's items made from its template.</summary>
        IEnumerable<Element> Elements() => Walk(Front).Concat(FlyoutMenu());

        // The Shell holds each flyout menu item as a ShellItem that can be activated.
        IEnumerable<ShellItem> FlyoutMenu()
        {
            if (popups.Count > 0 || !(app.MainPage is Shell shell))
                return Enumerable.Empty<ShellItem>();
            return shell.Items.Where(item => item is IMenuItemController);
        }

        static IEnumerable<Element> Walk(Element element)
        {
            yield return element;
            IEnumerable<Element> children = ((IElementController)element).LogicalChildren;
            if (element is ItemsView items && items.ItemsSource != null)
                children = items.ItemsSource.Cast<object>().ToList().Select(item =>
                {
                    var view = (View)items.ItemTemplate.CreateContent();
                    view.BindingContext = item;
                    view.Parent = items;
                    return view;
                });
            foreach (var child in children)
                foreach (var descendant in Walk(child))
                    yield return descendant;
        }

        static string TextOf(Element element)
        {
            switch (element)
            {
                case Label label: return label.Text;
                case Button button: return button.Text;
                case ShellItem item when item is IMenuItemController: return item.Title;
                default: return null;
            }
        }

        /// <summary>What the front page or popup shows, one line for each thing.</summary>
        public IList<string> Screen() => Invoke(() =>
        {
            var lines = new List<string>();
            foreach (var element in Elements())
            {
                switch (element)
                {
                    case Page page: lines.Add($"{page.GetType().Name} \"{page.Title}\""); break;
                    case Popup popup: lines.Add(popup.GetType().Name); break;
                    case Label label when !string.IsNullOrEmpty(label.Text): lines.Add(label.Text); break;
                    case Button button: lines.Add($"[button] {button.Text}"); break;
                    case ShellItem item when item is IMenuItemController: lines.Add($"[menu] {item.Title}"); break;
                    case Entry entry: lines.Add($"[entry] {entry.Placeholder}: {entry.Text}"); break;
                    case CheckBox check: lines.Add($"[check] {check.IsChecked}"); break;
                    case Picker picker: lines.Add($"[picker] {picker.Title}: {picker.SelectedItem}"); break;
                    case DatePicker date: lines.Add($"[date] {date.Date:yyyy-MM-dd}"); break;
                    case Image image when image.Source is StreamImageSource: lines.Add("[image]"); break;
                    case Map map:
                        lines.Add($"[map] {map.Pins.Count} pins");
                        lines.AddRange(map.Pins.Select(pin => $"[pin] {pin.Label} {pin.Position.Latitude},{pin.Position.Longitude}"));
                        break;
                }
            }
            return lines;
        });

        T Find<T>(Func<T, bool> match, int nth) where T : Element =>
            Elements().OfType<T>().Where(match).Skip(nth - 1).FirstOrDefault()
            ?? throw new InvalidOperationException($"no {typeof(T).Name} {nth} on {Front.GetType().Name}");

        /// <summary>Taps the nth button, menu item or text with this text, or what holds that text.</summary>
        public void Tap(string text, int nth = 1) => Invoke(() =>
        {
            var element = Find<Element>(e => TextOf(e) == text, nth);
            if (element is Button button)
            {
                ((IButtonController)button).SendClicked();
                return;
            }
            if (element is IMenuItemController item)
            {
                item.Activate();
                return;
            }
            for (var e = element; e != null; e = e.Parent)
            {
                if (e is View view && view.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault() is TapGestureRecognizer tap)
                {
                    tap.SendTapped(view);
                    return;
                }
            }
            throw new InvalidOperationException($"nothing to tap at {text}");
        });

        public void Fill(string placeholder, string text) =>
            Invoke(() => Find<Entry>(entry => entry.Placeholder == placeholder, 1).SetValueFromRenderer(Entry.TextProperty, text));

        public void Check(int nth = 1) => Invoke(() =>
        {
            var check = Find<CheckBox>(_ => true, nth);
            check.SetValueFromRenderer(CheckBox.IsCheckedProperty, !check.IsChecked);
        });

        public void Pick(int index) =>
            Invoke(() => Find<Picker>(_ => true, 1).SetValueFromRenderer(Picker.SelectedIndexProperty, index));

        public void SetDate(int nth, DateTime date) =>
            Invoke(() => Find<DatePicker>(_ => true, nth).SetValueFromRenderer(DatePicker.DateProperty, date));

        /// <summary>Pulls the first RefreshView down, as a finger does to refresh.</summary>
        public void Pull() =>
            Invoke(() => Find<RefreshView>(_ => true, 1).SetValueFromRenderer(RefreshView.IsRefreshingProperty, true));

        /// <summary>Goes to a route, as an app link does; ".." goes back.</summary>
        public void Go(string route) => Invoke(() => { Shell.Current.GoToAsync(route); });

        /// <summary>
        /// Does one line of input: show, tap TEXT [#N], fill PLACEHOLDER = TEXT, check, pick N,
        /// date N YYYY-MM-DD, pull, go ROUTE or back.
        /// </summary>
        public void Do(string line)
        {
            var words = line.Trim().Split(' ', 2);
            var rest = words.Length > 1 ? words[1] : "";
            switch (words[0])
            {
                case "show":
                    foreach (var shown in Screen())
                        Console.WriteLine("  " + shown);
                    break;
                case "tap":
                    var hash = rest.LastIndexOf(" #", StringComparison.Ordinal);
                    if (hash > 0)
                        Tap(rest.Substring(0, hash), int.Parse(rest.Substring(hash + 2)));
                    else
                        Tap(rest);
                    break;
                case "fill":
                    var parts = rest.Split(" = ", 2);
                    Fill(parts[0], parts.Length > 1 ? parts[1] : "");
                    break;
                case "check": Check(); break;
                case "pick": Pick(int.Parse(rest)); break;
                case "date":
                    var date = rest.Split(' ');
                    SetDate(int.Parse(date[0]), DateTime.Parse(date[1]));
                    break;
                case "pull": Pull(); break;
                case "go": Go(rest); break;
                case "back": Go(".."); break;
                case "": break;
                default: Console.WriteLine("unknown: " + line); break;
            }
        }

        // IPlatformServices

        public bool IsInvokeRequired => Thread.CurrentThread != mainThread;

        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public string RuntimePlatform => "Headless";

        public void BeginInvokeOnMainThread(Action action) => queue.Add(action);

        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small:
                case NamedSize.Caption: return 12;
                case NamedSize.Medium:
                case NamedSize.Body:
                case NamedSize.Subtitle: return 16;
                case NamedSize.Large:
                case NamedSize.Title: return 22;
                default: return 14;
            }
        }

        public Color GetNamedColor(string name) => Color.Default;

        public void OpenUriAction(Uri uri) => Print($"open: {uri}");

        public void StartTimer(TimeSpan interval, Func<bool> callback) => Task.Run(async () =>
        {
            do
                await Task.Delay(interval);
            while (Invoke(callback));
        });

        public void QuitApplication() => queue.CompleteAdding();

        // The app uses none of these: it has no animations, downloaded images, isolated storage or
        // native views here.

        public Ticker CreateTicker() => throw new NotSupportedException();

        public string GetHash(string input) => throw new NotSupportedException();

        public string GetMD5Hash(string input) => throw new NotSupportedException();

        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => throw new NotSupportedException();

        public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();

        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) =>
            throw new NotSupportedException();

        // ISystemResourcesProvider

        public IResourceDictionary GetSystemResources() => new ResourceDictionary();

        // IDeserializer: Application.Properties in a JSON file.

        public Task<IDictionary<string, object>> DeserializePropertiesAsync() => Task.FromResult(
            File.Exists(propertiesFile)
                ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(propertiesFile))
                : (IDictionary<string, object>)null);

        public Task SerializePropertiesAsync(IDictionary<string, object> properties)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(propertiesFile)));
            File.WriteAllText(propertiesFile, JsonConvert.SerializeObject(properties));
            return Task.CompletedTask;
        }
    }
}
