// Stand-in for the phone. On a phone the platform creates App and shows its pages; no phone
// platform runs here, so this console program does the host's part and no more: it sets
// Xamarin.Forms up without a platform, creates App, shows the top page as a phone does (Appearing,
// alerts answered with their accept button), and takes one command a line on standard input,
// printing the screen after each:
//   tap TEXT          a button (text, x:Name or image file), toolbar item, list row, tab or floating button
//   type NAME TEXT    the entry with that x:Name (no TEXT empties it)
//   pick NAME VALUE   a picker's item, or a date picker's date as yyyy-MM-dd
//   toggle NAME       a switch
//   menu              opens the drawer
//   back              pops the top page
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using FAB.Forms;
using MoneyManagement;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace PhoneHost
{
    public static class Program
    {
        static readonly MainThread mainThread = new MainThread();
        static readonly List<string> notes = new List<string>();
        static Application app;
        static Page shown;

        public static void Main()
        {
            SynchronizationContext.SetSynchronizationContext(mainThread);
            Device.PlatformServices = new PlatformServices(mainThread);
            Device.Info = new PhoneInfo();
            Device.SetIdiom(TargetIdiom.Phone);
            DependencyService.Register<ISystemResourcesProvider, SystemResources>();
            // Every alert is accepted at once with SetResult(true) and kept as a note printed with
            // the next screen; on a phone the awaiting code waits for the user's choice.
            MessagingCenter.Subscribe<Page, AlertArguments>(mainThread, "Xamarin.SendAlert", (page, alert) =>
            {
                notes.Add($"ALERT {alert.Title}: {alert.Message}");
                alert.SetResult(true);
            });
            Step(() => app = new App());
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                if (line.Trim().Length > 0)
                    Step(() => Command(line.TrimStart()));
            }
        }

        static void Step(Action action)
        {
            action();
            mainThread.RunUntilIdle();
            for (Page top = Top(); top != shown; top = Top())
            {
                shown?.SendDisappearing();
                shown = top;
                top.IsPlatformEnabled = true;
                top.SendAppearing();
                mainThread.RunUntilIdle();
            }
            Print();
        }

        static void Command(string line)
        {
            string[] words = line.Split(new[] { ' ' }, 2);
            string[] args = words.Length > 1 ? words[1].Split(new[] { ' ' }, 2) : new string[0];
            string name = args.Length > 0 ? args[0] : "";
            string value = args.Length > 1 ? args[1] : "";
            switch (words[0])
            {
                case "tap": Tap(words.Length > 1 ? words[1] : ""); break;
                case "type": Find<Entry>(name, entry => entry.Text = value.Length > 0 ? value : null); break;
                case "pick": Pick(name, value); break;
                case "toggle": Find<Switch>(name, toggle => toggle.IsToggled = !toggle.IsToggled); break;
                case "menu": ((FlyoutPage)app.MainPage).IsPresented = true; break;
                case "back": Back(); break;
                default: notes.Add($"HOST: unknown command '{words[0]}' (tap, type, pick, toggle, menu, back)"); break;
            }
        }

        /// <summary>The page a phone shows: the open drawer, else the innermost current page.</summary>
        static Page Screen()
        {
            return app.MainPage is FlyoutPage flyout && flyout.IsPresented ? flyout.Flyout : Top();
        }

        static Page Top()
        {
            Page page = app.MainPage;
            while (true)
            {
                if (page is FlyoutPage flyout)
                    page = flyout.Detail;
                else if (page is IPageContainer<Page> container && container.CurrentPage != null)
                    page = container.CurrentPage;
                else
                    return page;
            }
        }

        static void Back()
        {
            if (app.MainPage is FlyoutPage flyout && flyout.IsPresented)
            {
                flyout.IsPresented = false;
                return;
            }
            for (Element element = Top(); element != null; element = element.Parent)
            {
                if (element is NavigationPage navigation && navigation.StackDepth > 1)
                {
                    navigation.PopAsync();
                    return;
                }
            }
            notes.Add("HOST: nothing to go back to");
        }

        static void Tap(string text)
        {
            Page screen = Screen();
            foreach (Element element in Visible(screen))
            {
                if (element is Button button && button.IsEnabled && (button.Text == text || button.StyleId == text || ImageFile(button.ImageSource) == text))
                {
                    button.SendClicked();
                    return;
                }
                if (element is FloatingActionButton fab && fab.StyleId == text)
                {
                    fab.SendClicked();
                    return;
                }
                if (element is ListView list)
                {
                    foreach (object item in Rows(list).Select(row => row.Value).Where(row => row != null))
                    {
                        if (CellTexts(list.ItemTemplate, item).Contains(text))
                        {
                            // Setting SelectedItem raises ItemSelected only, and nothing when the
                            // row is already selected, whereas a finger tap on a phone also raises
                            // ItemTapped every time.
                            list.SelectedItem = item;
                            return;
                        }
                    }
                }
            }
            ToolbarItem toolbarItem = screen.ToolbarItems.FirstOrDefault(item => item.Text == text);
            if (toolbarItem != null)
            {
                ((IMenuItemController)toolbarItem).Activate();
                return;
            }
            TabbedPage tabs = Tabs(screen);
            Page tab = tabs?.Children.FirstOrDefault(child => child.Title == text);
            if (tab != null)
            {
                tabs.CurrentPage = tab;
                return;
            }
            notes.Add($"HOST: nothing to tap called '{text}' on this screen");
        }

        static void Pick(string name, string value)
        {
            if (Visible(Screen()).OfType<DatePicker>().Any(date => date.StyleId == name))
            {
                if (DateTime.TryParseExact(value, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime date))
                    Find<DatePicker>(name, picker => picker.Date = date);
                else
                    notes.Add($"HOST: '{value}' is not a date as yyyy-MM-dd");
                return;
            }
            Find<Picker>(name, picker =>
            {
                if (picker.Items.Contains(value))
                    picker.SelectedIndex = picker.Items.IndexOf(value);
                else
                    notes.Add($"HOST: {name} has no item '{value}'");
            });
        }

        static void Find<T>(string name, Action<T> action) where T : VisualElement
        {
            T control = Visible(Screen()).OfType<T>().FirstOrDefault(element => element.StyleId == name);
            if (control == null)
                notes.Add($"HOST: no {typeof(T).Name.ToLowerInvariant()} called '{name}' on this screen");
            else if (!control.IsEnabled)
                notes.Add($"HOST: {name} is disabled");
            else
                action(control);
        }

        static void Print()
        {
            Page screen = Screen();
            string title = null;
            for (Element element = screen; element != null && string.IsNullOrEmpty(title); element = element.Parent)
                title = (element as Page)?.Title;
            Console.WriteLine($"== {title} ==");
            TabbedPage tabs = Tabs(screen);
            if (tabs != null)
                Console.WriteLine("tabs: " + string.Join(" ", tabs.Children.Select(tab => tab == tabs.CurrentPage ? $"[{tab.Title}]" : tab.Title)));
            if (screen.ToolbarItems.Count > 0)
                Console.WriteLine("toolbar: " + string.Join(" ", screen.ToolbarItems.Select(item => item.Text ?? ImageFile(item.IconImageSource))));
            foreach (Element element in Visible(screen))
            {
                foreach (string line in Describe(element))
                    Console.WriteLine(line);
            }
            foreach (string note in notes)
                Console.WriteLine(note);
            notes.Clear();
            Console.Out.Flush();
        }

        static IEnumerable<string> Describe(Element element)
        {
            switch (element)
            {
                case Label label when !string.IsNullOrEmpty(label.Text):
                    yield return label.Text;
                    break;
                case Entry entry:
                    yield return $"{entry.StyleId}{(entry.IsEnabled ? "" : " (disabled)")}: {entry.Text}";
                    break;
                case Picker picker:
                    yield return $"{picker.StyleId}: {picker.SelectedItem} (of {string.Join(", ", picker.Items)})";
                    break;
                case DatePicker date:
                    yield return $"{date.StyleId}: {date.Date:yyyy-MM-dd}";
                    break;
                case Switch toggle:
                    yield return $"{toggle.StyleId}: {(toggle.IsToggled ? "on" : "off")}";
                    break;
                case Button button:
                    yield return $"[{button.Text ?? ImageFile(button.ImageSource)}]";
                    break;
                case FloatingActionButton fab:
                    yield return $"[{fab.StyleId}]";
                    break;
                case BoxView box when box.StyleId != null:
                    yield return box.StyleId;
                    break;
                case ListView list:
                    foreach (KeyValuePair<object, object> row in Rows(list))
                    {
                        yield return row.Value == null
                            ? "# " + string.Join(" | ", CellTexts(list.GroupHeaderTemplate, row.Key))
                            : "- " + string.Join(" | ", CellTexts(list.ItemTemplate, row.Value));
                    }
                    break;
            }
        }

        /// <summary>The visible elements of a page in order, without the insides of controls and lists.</summary>
        static IEnumerable<Element> Visible(Element element)
        {
            if (element is VisualElement visual && !visual.IsVisible)
                yield break;
            yield return element;
            if (element is ListView || element is Button || element is Entry || element is Picker)
                yield break;
            foreach (Element child in element.LogicalChildren)
            {
                foreach (Element descendant in Visible(child))
                    yield return descendant;
            }
        }

        /// <summary>A list's rows: (group, null) for a group's header, then (group or null, item) for each item.</summary>
        static IEnumerable<KeyValuePair<object, object>> Rows(ListView list)
        {
            foreach (object item in list.ItemsSource ?? new object[0])
            {
                if (!list.IsGroupingEnabled)
                {
                    yield return new KeyValuePair<object, object>(null, item);
                    continue;
                }
                yield return new KeyValuePair<object, object>(item, null);
                foreach (object row in (IEnumerable)item)
                    yield return new KeyValuePair<object, object>(item, row);
            }
        }

        static List<string> CellTexts(DataTemplate template, object item)
        {
            var cell = (ViewCell)template.CreateContent();
            cell.BindingContext = item;
            return Visible(cell.View).SelectMany(Describe).ToList();
        }

        static TabbedPage Tabs(Element page)
        {
            for (Element element = page; element != null; element = element.Parent)
            {
                if (element is TabbedPage tabs)
                    return tabs;
            }
            return null;
        }

        static string ImageFile(ImageSource source)
        {
            return (source as FileImageSource)?.File;
        }
    }

    /// <summary>
    /// The phone's main thread: what is posted to it waits in a queue that the host runs until
    /// nothing is left to do, that is until the queue is empty and no database work (which runs on
    /// the thread pool and posts its continuation here) is still in flight.
    /// </summary>
    sealed class MainThread : SynchronizationContext
    {
        readonly BlockingCollection<KeyValuePair<SendOrPostCallback, object>> queue = new BlockingCollection<KeyValuePair<SendOrPostCallback, object>>();
        public readonly Thread Thread = Thread.CurrentThread;

        /// <summary>
        /// Unlike the base SynchronizationContext, which hands posted work to the thread pool, work
        /// waits in this queue and runs only inside RunUntilIdle on the host thread.
        /// </summary>
        public override void Post(SendOrPostCallback callback, object state)
        {
            queue.Add(new KeyValuePair<SendOrPostCallback, object>(callback, state));
        }

        public override void Send(SendOrPostCallback callback, object state)
        {
            callback(state);
        }

        public void RunUntilIdle()
        {
            while (true)
            {
                ThreadPool.GetMaxThreads(out int most, out _);
                ThreadPool.GetAvailableThreads(out int available, out _);
                bool poolIdle = ThreadPool.PendingWorkItemCount == 0 && available == most;
                if (queue.TryTake(out KeyValuePair<SendOrPostCallback, object> work, poolIdle ? 0 : 10))
                    work.Key(work.Value);
                else if (poolIdle)
                    return;
            }
        }
    }

    sealed class PlatformServices : IPlatformServices
    {
        readonly MainThread mainThread;

        public PlatformServices(MainThread mainThread)
        {
            this.mainThread = mainThread;
        }

        public bool IsInvokeRequired => Thread.CurrentThread != mainThread.Thread;
        /// <summary>
        /// Fixed to Light and Android, where a phone reports the user's theme and its own platform;
        /// Device.RuntimePlatform checks always take the Android branch.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;
        public string RuntimePlatform => Device.Android;

        public void BeginInvokeOnMainThread(Action action) => mainThread.Post(state => action(), null);
        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();
        /// <summary>
        /// Every NamedSize gives 14 here and every named color gives Color.Default, where a
        /// platform returns a different size for each name and its system colors.
        /// </summary>
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => 14;
        public Color GetNamedColor(string name) => Color.Default;
        /// <summary>
        /// Views measure as zero size, since no native control exists to report one.
        /// </summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest();
        public void QuitApplication() => Environment.Exit(0);
        /// <summary>
        /// Timers, tickers (and with them animations), hashing, streams, isolated storage and
        /// opening links throw NotSupportedException here, while a phone supports them, so
        /// Device.StartTimer or an animation fails.
        /// </summary>
        public Ticker CreateTicker() => throw new NotSupportedException();
        public string GetHash(string input) => throw new NotSupportedException();
        public string GetMD5Hash(string input) => throw new NotSupportedException();
        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => throw new NotSupportedException();
        public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();
        public void OpenUriAction(Uri uri) => throw new NotSupportedException();
        public void StartTimer(TimeSpan interval, Func<bool> callback) => throw new NotSupportedException();
    }

    sealed class PhoneInfo : DeviceInfo
    {
        /// <summary>
        /// Screen sizes are fixed here; a phone reports its own.
        /// </summary>
        public override Size PixelScreenSize => new Size(1080, 1920);
        public override Size ScaledScreenSize => new Size(360, 640);
        public override double ScalingFactor => 3;
    }

    sealed class SystemResources : ISystemResourcesProvider
    {
        /// <summary>
        /// An empty dictionary, so the Device.Styles keys find no system style here as they do on a
        /// platform.
        /// </summary>
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }
}
