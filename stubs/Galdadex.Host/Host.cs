// Stands in for the phone and Xamarin.Forms' platform (what Forms.Init and the renderers of
// Xamarin.Forms.Platform.Android do): installs the platform services on this thread's loop, starts the
// Application, keeps track of the visible page (Appearing/Disappearing, IsPlatformEnabled, focus, layout
// on a 360x640 screen), holds open alerts/action sheets/prompts until answered, and operates the views the
// way a finger and a keyboard would. Everything here is process-global: one host at a time.
using System;
using System.Globalization;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Galdadex.Host
{
    public sealed partial class Host : IDisposable
    {
        /// <summary>An alert, action sheet or prompt the app opened and waits on.</summary>
        public sealed class Dialog { public Page Page; public object Arguments; }

        readonly SynchronizationContext _previousContext = SynchronizationContext.Current;
        readonly List<Dialog> _dialogs = new List<Dialog>();
        readonly List<string> _notes = new List<string>();
        readonly ConditionalWeakTable<Element, object> _adopted = new ConditionalWeakTable<Element, object>();
        List<Page> _visible = new List<Page>();
        ScreenWriter _screen;
        bool _dirty;

        public static Host Current { get; private set; }
        public Dispatcher Loop { get; }
        public PlatformServices Platform { get; }
        public PhoneSettings Phone { get; }
        public Application App { get; private set; }
        /// <summary>How long a command waits for the app to settle.</summary>
        public TimeSpan SettleTimeout { get; set; } = TimeSpan.FromSeconds(10);
        /// <summary>After settling, keep running until no work was posted for this long (for work nobody awaits; timers don't count).</summary>
        public TimeSpan Quiet { get; set; } = TimeSpan.Zero;
        public IReadOnlyList<Dialog> Dialogs => _dialogs;
        public IReadOnlyList<Page> VisiblePages { get { Track(); return _visible; } }
        public Page VisiblePage => VisiblePages.LastOrDefault();

        Host(string platform, PhoneSettings phone)
        {
            if (Current != null) throw new InvalidOperationException("Another host is running; dispose it first.");
            Current = this;
            Loop = new Dispatcher { AfterWork = () => { if (_dirty) Track(); } };
            SynchronizationContext.SetSynchronizationContext(Loop);
            Platform = new PlatformServices(Loop, platform);
            Device.PlatformServices = Platform;
            Device.Info = new PhoneInfo();
            Device.SetIdiom(TargetIdiom.Phone);
            Device.SetFlags(new List<string>());
            Ticker.SetDefault(null);
            DependencyService.Register<ISystemResourcesProvider, SystemResources>();
            DependencyService.RegisterSingleton<IDeserializer>(new MemoryDeserializer());
            Phone = phone ?? new PhoneSettings();
            Phone.Apply(platform);
            Controls.Hook();
            Views.Hook();
            RegisterDevices();
            MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, (p, a) => _dialogs.Add(new Dialog { Page = p, Arguments = a }));
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(this, Page.ActionSheetSignalName, (p, a) => _dialogs.Add(new Dialog { Page = p, Arguments = a }));
            MessagingCenter.Subscribe<Page, PromptArguments>(this, Page.PromptSignalName, (p, a) => _dialogs.Add(new Dialog { Page = p, Arguments = a }));
        }

        /// <summary>Forms.Init on this thread, then creates the app, starts it (<paramref name="started"/> sees the first page) and lets it settle.</summary>
        public static Host Start(Func<Application> createApp, string platform = "Android", PhoneSettings phone = null, Action<Host> started = null)
        {
            var host = new Host(platform, phone);
            try
            {
                host.App = createApp();
                host.App.PropertyChanged += (s, e) => { if (e.PropertyName == nameof(Application.MainPage)) host.Dirty(); };
                host.App.ModalPushed += (s, e) => host.Dirty();
                host.App.ModalPopped += (s, e) => host.Dirty();
                host.App.DescendantAdded += (s, e) => { host.Adopt(e.Element); host.Dirty(); };
                host.App.DescendantRemoved += (s, e) => host.Dirty();
                host.AdoptTree(host.App);
                host.App.SendStart();
                host.Track();
                started?.Invoke(host);
                host.Settle();
                return host;
            }
            catch { host.Dispose(); throw; }
        }

        /// <summary>Something the device shows beside the app (an opened link, a dialled number); printed once with the next screen.</summary>
        public void Note(string text) => _notes.Add(text);

        void Dirty() => _dirty = true;

        void AdoptTree(Element element)
        {
            Adopt(element);
            foreach (var child in element.LogicalChildren) AdoptTree(child);
        }

        // what creating a renderer does for an element: platform on, focus requests answered, page switches watched
        void Adopt(Element element)
        {
            if (_adopted.TryGetValue(element, out _)) return;
            _adopted.Add(element, null);
            if (element is VisualElement view)
            {
                view.IsPlatformEnabled = true;
                view.FocusChangeRequested += (s, e) => { view.SetValue(VisualElement.IsFocusedPropertyKey, e.Focus); e.Result = true; };
                if (view is InputView) view.PropertyChanged += (s, e) => { if (e.PropertyName == nameof(VisualElement.IsFocused)) Keyboard.Up = view.IsFocused; };
            }
            if (element is Page page)
                page.PropertyChanged += (s, e) => { if (e.PropertyName is "CurrentPage" or "Detail" or "IsPresented" or "CurrentItem") Dirty(); };
            if (element is Shell shell) shell.Navigated += (s, e) => Dirty();
        }

        List<Page> VisibleChain()
        {
            var chain = new List<Page>();
            var page = App?.NavigationProxy.ModalStack.LastOrDefault() ?? App?.MainPage;
            while (page != null)
            {
                chain.Add(page);
                page = page switch
                {
                    Shell s => s.CurrentPage,
                    FlyoutPage f => f.IsPresented ? f.Flyout : f.Detail,
                    IPageContainer<Page> c => c.CurrentPage,
                    _ => null,
                };
            }
            return chain;
        }

        // what the platform does when the visible page changes: the old ones disappear, the new ones appear, layout
        void Track()
        {
            for (var round = 0; round < 10 && (_dirty || _visible.Count == 0); round++)
            {
                _dirty = false;
                var chain = VisibleChain();
                if (chain.Count == 0) return;
                foreach (var gone in _visible.Except(chain).Reverse()) gone.SendDisappearing();
                var shown = chain.Except(_visible).ToList();
                _visible = chain;
                foreach (var page in shown) { AdoptTree(page); page.SendAppearing(); }
                chain[0].Layout(new Rectangle(0, 0, 360, 640));
                chain[0].ForceLayout();
            }
        }

        bool WaitingForUser => _dialogs.Count > 0 || Hooks.Overlays.SelectMany(o => o()).Any(e => !Hooks.Busy.Any(b => b(e)));

        /// <summary>Runs the loop until the app is done (no async void method running, or it waits on the user); false when time ran out.</summary>
        public bool Settle() => Settle(0);

        // An input is done when the async void methods it started are: a polling loop started before it
        // (running = baseline) does not hold it up.
        bool Settle(int baseline)
        {
            var settled = Loop.RunUntil(() => Loop.QueueEmpty && (Loop.PendingAsyncVoid <= baseline || WaitingForUser), SettleTimeout);
            if (Quiet > TimeSpan.Zero) Loop.RunUntil(() => Loop.QueueEmpty && Loop.SinceLastPost >= Quiet, SettleTimeout);
            Track();
            return settled;
        }

        // runs an input, then lets the app settle; an answered dialog releases the method that waited on it
        void Act(Action input, int answered = 0)
        {
            var baseline = Math.Max(0, Loop.PendingAsyncVoid - answered);
            input();
            Settle(baseline);
        }

        /// <summary>Runs the loop until the condition holds; throws with the screen when it doesn't within the time.</summary>
        public void RunUntil(Func<bool> condition, TimeSpan? timeout = null)
        {
            if (!Loop.RunUntil(condition, timeout ?? SettleTimeout)) throw new TimeoutException("The condition did not come true. Screen:\n" + Screen());
            Track();
        }

        /// <summary>Runs the loop until the task completes and returns it (rethrowing its fault).</summary>
        public T Run<T>(Task<T> task) { RunUntil(() => task.IsCompleted); return task.GetAwaiter().GetResult(); }
        public void Run(Task task) { RunUntil(() => task.IsCompleted); task.GetAwaiter().GetResult(); }

        /// <summary>Lets the phone run in real time.</summary>
        public void Wait(double seconds) { Loop.RunUntil(() => false, TimeSpan.FromSeconds(seconds)); Track(); }

        /// <summary>The visible page, its views numbered, then what is open over it.</summary>
        public string Screen()
        {
            Track();
            var screen = new ScreenWriter();
            if (_visible.Count > 0) screen.Page(_visible); else screen.Line("(no page)");
            foreach (var overlay in Hooks.Overlays.SelectMany(o => o()).ToList())
            {
                screen.Line("-- over the page --");
                screen.Reachable = screen.Items.Count;
                screen.Walk(overlay, 1);
            }
            foreach (var dialog in _dialogs) DescribeDialog(screen, dialog.Arguments);
            if (Keyboard.Up) screen.Line("(keyboard up)");
            foreach (var uri in Platform.OpenedUris) _notes.Add("opened: " + uri);
            Platform.OpenedUris.Clear();
            foreach (var note in _notes) screen.Line("** " + note);
            _notes.Clear();
            _screen = screen;
            return screen.ToString();
        }

        public IReadOnlyList<ScreenItem> Items => (_screen ?? Shown()).Items;
        ScreenWriter Shown() { Screen(); return _screen; }

        static void DescribeDialog(ScreenWriter screen, object arguments)
        {
            switch (arguments)
            {
                case AlertArguments a:
                    screen.Line($"-- alert: {a.Title} --");
                    screen.Line(a.Message, 1);
                    screen.Line(a.Accept == null ? $"answer ok: {a.Cancel}" : $"answer ok: {a.Accept} | cancel: {a.Cancel}", 1);
                    break;
                case ActionSheetArguments s:
                    screen.Line($"-- choose: {s.Title} --");
                    var n = 0;
                    foreach (var option in SheetOptions(s)) screen.Line($"answer {++n}: {option}", 1);
                    if (s.Cancel != null) screen.Line($"answer cancel: {s.Cancel}", 1);
                    break;
                case PromptArguments p:
                    screen.Line($"-- prompt: {p.Title} --");
                    screen.Line(p.Message, 1);
                    screen.Line($"answer ok <text> ({p.Placeholder}{(p.InitialValue != null ? ", now " + p.InitialValue : "")}): {p.Accept} | cancel: {p.Cancel}", 1);
                    break;
            }
        }

        static List<string> SheetOptions(ActionSheetArguments s) =>
            (s.Destruction != null ? new[] { s.Destruction } : new string[0]).Concat(s.Buttons ?? new string[0]).ToList();

        /// <summary>Answers the topmost dialog: ok, cancel, a number or an option's text (prompt: ok text).</summary>
        public void Answer(string answer)
        {
            var dialog = _dialogs.LastOrDefault() ?? throw new InvalidOperationException("No dialog is open.");
            var word = answer.Trim();
            bool Is(string w, string option) => option != null && string.Equals(w, option, StringComparison.OrdinalIgnoreCase);
            switch (dialog.Arguments)
            {
                case AlertArguments a:
                    if (!Is(word, "ok") && !Is(word, "cancel") && !Is(word, a.Accept) && !Is(word, a.Cancel)) throw new ArgumentException($"Answer ok or cancel, not '{answer}'.");
                    Close(dialog, () => a.SetResult(a.Accept != null && (Is(word, "ok") || Is(word, a.Accept))));
                    break;
                case ActionSheetArguments s:
                    var options = SheetOptions(s);
                    var chosen = Is(word, "cancel") ? s.Cancel
                        : int.TryParse(word, out var n) && n >= 1 && n <= options.Count ? options[n - 1]
                        : options.FirstOrDefault(o => Is(word, o)) ?? throw new ArgumentException($"No option '{answer}'.");
                    Close(dialog, () => s.SetResult(chosen));
                    break;
                case PromptArguments p:
                    var cancel = Is(word, "cancel");
                    var text = word.StartsWith("ok", StringComparison.OrdinalIgnoreCase) ? word.Substring(2).Trim() : word;
                    Close(dialog, () => p.SetResult(cancel ? null : text.Length == 0 && Is(word, "ok") ? p.InitialValue ?? "" : text));
                    break;
            }
        }

        void Close(Dialog dialog, Action answer) => Act(() => { _dialogs.Remove(dialog); answer(); }, answered: 1);

        ScreenItem Find(string what)
        {
            var screen = int.TryParse(what, out var n) ? _screen ?? Shown() : Shown();
            // an open popup covers the page: only its own views take a finger
            var items = screen.Items.Skip(screen.Reachable).ToList();
            if (int.TryParse(what, out n))
                return items.FirstOrDefault(i => i.Number == n) ?? throw new ArgumentException(n >= 1 && n <= screen.Reachable ? $"View {n} is under the popup (back closes it)." : $"No view {n} on the screen.");
            bool Text(ScreenItem i, Func<string, bool> test) => test(i.Text.Substring(i.Text.IndexOf(':') + 1).Trim());
            items = items.OrderBy(i => i.Text.StartsWith("label:")).ToList(); // a text on a button before the same text on a label
            return items.FirstOrDefault(i => Text(i, t => string.Equals(t, what, StringComparison.OrdinalIgnoreCase)))
                ?? items.FirstOrDefault(i => Text(i, t => t.Contains(what, StringComparison.OrdinalIgnoreCase)))
                ?? throw new ArgumentException($"No view shows '{what}'{(screen.Reachable > 0 ? " on the popup (back closes it)" : "")}. Screen:\n{_screen}");
        }

        public void Tap(int number) => Tap(number.ToString());

        /// <summary>Taps view N or the view showing the text; a view that takes no tap passes it to the nearest parent that does.</summary>
        public void Tap(string what)
        {
            var element = Find(what).Element;
            var taken = false;
            Act(() => { for (var e = element; e != null && !taken; e = e.Parent) taken = TapOne(e); });
            if (!taken) throw new InvalidOperationException($"Nothing takes a tap at '{what}'.");
        }

        bool TapOne(Element e)
        {
            if (e is VisualElement { InputTransparent: true }) return false;
            if (e is VisualElement { IsEnabled: false }) return true; // a disabled view takes the tap and does nothing
            if (Hooks.Tap.Any(h => h(e))) return true;
            switch (e)
            {
                case IButtonController button when e is VisualElement: button.SendClicked(); return true;
                case Switch s: s.SetValueFromRenderer(Switch.IsToggledProperty, !s.IsToggled); return true;
                case CheckBox c: c.SetValueFromRenderer(CheckBox.IsCheckedProperty, !c.IsChecked); return true;
                case InputView i: i.Focus(); return true;
                case ToolbarItem t: ((IMenuItemController)t).Activate(); return true;
                case Cell c when _screen != null && _screen.Rows.TryGetValue(c, out var row): row.List.NotifyRowTapped(row.Index, c); return true;
                case View v when v.GestureRecognizers.OfType<TapGestureRecognizer>().Any():
                    foreach (var tap in v.GestureRecognizers.OfType<TapGestureRecognizer>().ToList()) tap.SendTapped(v);
                    return true;
            }
            // a control no renderer here knows: run its Command
            if (e is View && e.GetType().GetProperty("Command")?.GetValue(e) is ICommand command)
            {
                var parameter = e.GetType().GetProperty("CommandParameter")?.GetValue(e);
                if (command.CanExecute(parameter)) command.Execute(parameter);
                return true;
            }
            return false;
        }

        /// <summary>Types into view N (or the first entry inside it): focus, the text, the keyboard's done key, unfocus.</summary>
        public void Type(int number, string text) => Type(number.ToString(), text);

        public void Type(string what, string text)
        {
            var element = Find(what).Element;
            Act(() => TypeInto(element, what, text));
        }

        static void TypeInto(Element element, string what, string text)
        {
            if (!Hooks.Type.Any(h => h(element, text)))
            {
                if (element is Picker picker)
                {
                    var index = int.TryParse(text, out var n) ? n - 1 : picker.Items.IndexOf(text);
                    if (index < 0 || index >= picker.Items.Count) throw new ArgumentException($"The picker has no '{text}'.");
                    picker.SetValueFromRenderer(Picker.SelectedIndexProperty, index);
                }
                else if (element is DatePicker date)
                {
                    if (!DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.None, out var day)) throw new ArgumentException($"'{text}' is no date (yyyy-MM-dd).");
                    date.SetValueFromRenderer(DatePicker.DateProperty, day);
                }
                else
                {
                    var input = element as InputView ?? Descendants(element).OfType<InputView>().FirstOrDefault()
                        ?? throw new InvalidOperationException($"'{what}' takes no text.");
                    input.SetValue(VisualElement.IsFocusedPropertyKey, true);
                    switch (input)
                    {
                        case Entry entry: entry.SetValueFromRenderer(Entry.TextProperty, text); ((IEntryController)entry).SendCompleted(); break;
                        case Editor editor: editor.SetValueFromRenderer(Editor.TextProperty, text); ((IEditorController)editor).SendCompleted(); break;
                        case SearchBar search: search.SetValueFromRenderer(SearchBar.TextProperty, text); ((ISearchBarController)search).OnSearchButtonPressed(); break;
                    }
                    input.SetValue(VisualElement.IsFocusedPropertyKey, false);
                }
            }
        }

        static IEnumerable<Element> Descendants(Element element) =>
            element.LogicalChildren.SelectMany(c => new[] { c }.Concat(Descendants(c)));

        /// <summary>The back key: closes a dialog or popup, else the visible page handles it, else a modal page goes.</summary>
        public void Back()
        {
            if (_dialogs.Count > 0) { Answer("cancel"); return; }
            Act(() =>
            {
                if (Hooks.Back.Any(h => h())) return;
                var root = App.NavigationProxy.ModalStack.LastOrDefault() ?? App.MainPage;
                if (root != null && !root.SendBackButtonPressed())
                {
                    if (App.NavigationProxy.ModalStack.Count > 0) _ = App.NavigationProxy.PopModalAsync().ContinueWith(t => Loop.Post(_ => t.GetAwaiter().GetResult(), null), TaskContinuationOptions.OnlyOnFaulted);
                    else Note("back: the app went to the background");
                }
            });
        }

        /// <summary>Switches the visible tabbed page to the tab with this title (or number).</summary>
        public void Tab(string name)
        {
            var tabs = VisiblePages.OfType<TabbedPage>().LastOrDefault() ?? throw new InvalidOperationException("No tabs on the screen.");
            var pages = tabs.Children.ToList();
            var tab = int.TryParse(name, out var n) && n >= 1 && n <= pages.Count ? pages[n - 1]
                : pages.FirstOrDefault(p => string.Equals(p.Title, name, StringComparison.OrdinalIgnoreCase))
                ?? pages.FirstOrDefault(p => p.Title?.Contains(name, StringComparison.OrdinalIgnoreCase) == true)
                ?? throw new ArgumentException($"No tab '{name}'.");
            Act(() => tabs.CurrentPage = tab);
        }

        /// <summary>Shows the text to the scanner on the screen (barcode, QR code).</summary>
        public void Scan(string text)
        {
            var visited = Shown().Visited;
            var taken = false;
            Act(() => taken = visited.Any(e => Hooks.Scan.Any(h => h(e, text))));
            if (!taken) throw new InvalidOperationException("No scanner on the screen.");
        }

        public void Dispose()
        {
            MessagingCenter.Unsubscribe<Page, AlertArguments>(this, Page.AlertSignalName);
            MessagingCenter.Unsubscribe<Page, ActionSheetArguments>(this, Page.ActionSheetSignalName);
            MessagingCenter.Unsubscribe<Page, PromptArguments>(this, Page.PromptSignalName);
            Application.ClearCurrent();
            SynchronizationContext.SetSynchronizationContext(_previousContext);
            if (Current == this) Current = null;
        }
    }
}
