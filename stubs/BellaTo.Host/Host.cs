// Stand-in for the Android head (MainActivity): starts the app on a headless Xamarin.Forms, shows its screen as text and takes a user's commands.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Rg.Plugins.Popup.Events;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace BellaTo.Host
{
    /// <summary>
    /// The phone, headless. Start creates the app on the main loop and sends it start; Screen and Run
    /// return the screen once the app has settled (MainLoop.WaitSettled). Commands: show, type N TEXT,
    /// tap N, back, resume, photo PATH (quit is the caller's). One Host at a time per process:
    /// Xamarin.Forms keeps its platform and Application.Current in statics.
    /// </summary>
    public sealed class Host : IDisposable
    {
        public readonly MainLoop Loop = new MainLoop();
        readonly List<string> _crashes = new List<string>();
        readonly object _user = new object();
        XfDialogs _dialogs;
        List<Page> _shown = new List<Page>();
        ScreenText _last;
        int _dialogChanges, _drawnChanges;
        bool _disposed;

        public Application App { get; private set; }

        /// <summary>The screen drawn again when Acr dialogs open or close between commands (a toast's time passing, a late reply).</summary>
        public event Action<string> Redrawn;

        /// <summary>The phone's start: Forms.Init, LoadApplication(create()), then the app's start.</summary>
        public void Start(Func<Application> create)
        {
            Loop.Unhandled += e =>
            {
                Console.Error.WriteLine("[host] unhandled: " + e);
                lock (_crashes)
                    _crashes.Add(e.GetType().Name + ": " + e.Message);
            };
            Loop.Invoke(() =>
            {
                HeadlessPlatform.Init(Loop);
                _dialogs = new XfDialogs();
                UserDialogs.Changed += OnDialogsChanged;
                PopupNavigation.Instance.Pushed += OnPopupPushed;
                App = create();
                App.SendStart();
                // The push service gives the head its token once the app runs.
                if (App is BaseApplication app)
                    Loop.Enqueue(() => PushService.HandTokenTo(app));
                return 0;
            });
        }

        // The platform shows a popup as it is pushed, so its alerts go out at once.
        static void OnPopupPushed(object sender, PopupNavigationEventArgs e) => e.Page.IsPlatformEnabled = true;

        void OnDialogsChanged()
        {
            System.Threading.Interlocked.Increment(ref _dialogChanges);
            if (Redrawn != null)
                Task.Run(() =>
                {
                    lock (_user)
                        if (!_disposed && _dialogChanges != _drawnChanges)
                            Redrawn?.Invoke(Screen());
                });
        }

        /// <summary>The settled screen as text, with its elements numbered.</summary>
        public string Screen()
        {
            lock (_user)
                return Draw();
        }

        string Draw()
        {
            // Pages coming into view get Appearing (their view models often load there): settle again after.
            for (var i = 0; i < 10; i++)
            {
                Loop.WaitSettled();
                if (!Loop.Invoke(UpdateShown))
                    break;
            }
            // What a page starts in the background before its request is not seen by the loop: a page still loading, or the app's loading dialog, is waited for.
            for (var until = DateTime.UtcNow.AddMilliseconds(Loop.MaxWaitMs); DateTime.UtcNow < until && (StandIns.LoadingShown() || Loop.Invoke(() => Loading(Popups().LastOrDefault() ?? _shown.Last()))); )
            {
                Loop.WaitSettled();
                Loop.Invoke(UpdateShown);
            }
            return Loop.Invoke(() =>
            {
                _drawnChanges = _dialogChanges;
                var screen = new ScreenText();
                lock (_crashes)
                {
                    foreach (var crash in _crashes)
                        screen.Heading("!! " + crash);
                    _crashes.Clear();
                }
                screen.Page(Popups().LastOrDefault() ?? TopPage());
                foreach (var dialog in Dialogs())
                    screen.Dialog(dialog);
                _last = screen;
                // Rows drawn for the first time come into view now (a list's end may load more, shown next time).
                foreach (var appearing in screen.Appearing)
                    appearing();
                return screen.ToString();
            });
        }

        /// <summary>Runs one command on the main loop, then returns the settled screen.</summary>
        public string Run(string command)
        {
            lock (_user)
            {
                if (_last == null && command.Trim() != "show")
                    Screen();
                string error = null;
                try { Loop.Invoke(() => { Execute(command.Trim()); return 0; }); }
                catch (Exception e) { error = "?? " + e.Message + Environment.NewLine; }
                return error + Screen();
            }
        }

        void Execute(string command)
        {
            var parts = command.Split(' ', 3);
            switch (parts[0])
            {
                case "show":
                case "":
                    return;
                case "tap":
                    (Target(parts).Tap ?? throw new InvalidOperationException("nothing to tap there"))();
                    return;
                case "type":
                    (Target(parts).Type ?? throw new InvalidOperationException("nothing to type in there"))(parts.Length > 2 ? parts[2] : "");
                    return;
                case "back":
                    Back();
                    return;
                case "resume":
                    App.SendSleep();
                    App.SendResume();
                    return;
                case "photo":
                    StandIns.SetNextPhoto(command.Substring(5).Trim());
                    return;
                default:
                    throw new InvalidOperationException("commands: show, type N TEXT, tap N, back, resume, photo PATH, quit");
            }
        }

        ScreenText.Target Target(string[] parts)
        {
            if (parts.Length < 2 || !int.TryParse(parts[1], out var n) || n < 1 || n > _last.Targets.Count)
                throw new InvalidOperationException("no element " + (parts.Length > 1 ? parts[1] : "given"));
            if (n <= _last.Blocked)
                throw new InvalidOperationException("a dialog is open: answer it first");
            return _last.Targets[n - 1];
        }

        /// <summary>The phone's back button: an open dialog is cancelled (an Acr one waits for its answer), a popup gets it, else the page on top.</summary>
        void Back()
        {
            var dialog = Dialogs().LastOrDefault(d => d.Buttons.Count > 0);
            var popup = Popups().LastOrDefault();
            if (dialog != null)
                (dialog.Back ?? throw new InvalidOperationException("the dialog waits for an answer: tap one of its buttons"))();
            else if (popup != null)
                StandIns.PopupBack(popup);
            else if (!TopPage().SendBackButtonPressed())
                throw new InvalidOperationException("back not handled: a phone would leave the app");
        }

        /// <summary>The top of the modal stack, else the main page.</summary>
        Page TopPage() => App.MainPage.Navigation.ModalStack.LastOrDefault() ?? App.MainPage;

        IReadOnlyList<Page> Popups() => StandIns.Popups();

        IEnumerable<Dialog> Dialogs() => _dialogs.Open.Concat(StandIns.AcrDialogs());

        /// <summary>
        /// What the renderers would do as pages come and go: pages now in view get Appearing, pages
        /// gone get Disappearing; every page is "platform enabled" so its alerts are sent at once.
        /// True when something was sent.
        /// </summary>
        bool UpdateShown()
        {
            if (App.MainPage == null)
                return false;
            foreach (var page in AllPages())
                page.IsPlatformEnabled = true;
            // Popups get Appearing and Disappearing from PopupNavigation itself, and the pages under them stay shown.
            var shown = new List<Page>();
            AddShown(TopPage(), shown);
            var gone = _shown.Where(p => !shown.Contains(p)).Reverse().ToList();
            var come = shown.Where(p => !_shown.Contains(p)).ToList();
            _shown = shown;
            foreach (var page in gone)
                page.SendDisappearing();
            foreach (var page in come)
                page.SendAppearing();
            return gone.Count + come.Count > 0;
        }

        /// <summary>A running activity indicator in view (list rows aside).</summary>
        static bool Loading(Element e) => e is ActivityIndicator busy ? busy.IsVisible && busy.IsRunning
            : !(e is VisualElement visual && !visual.IsVisible) && ((IElementController)e).LogicalChildren.Any(Loading);

        static void AddShown(Page page, List<Page> shown)
        {
            for (; page != null; page = page is NavigationPage nav ? nav.CurrentPage : page is TabbedPage tabs ? tabs.CurrentPage : null)
                shown.Add(page);
        }

        IEnumerable<Page> AllPages()
        {
            var roots = new List<Page> { App.MainPage };
            roots.AddRange(App.MainPage.Navigation.ModalStack);
            roots.AddRange(Popups());
            var pages = new List<Page>();
            foreach (var root in roots)
                AddAll(root, pages);
            return pages;
        }

        static void AddAll(Page page, List<Page> pages)
        {
            pages.Add(page);
            foreach (var child in page is NavigationPage nav ? nav.Navigation.NavigationStack : page is TabbedPage tabs ? tabs.Children : (IEnumerable<Page>)Array.Empty<Page>())
                AddAll(child, pages);
        }

        public void Dispose()
        {
            lock (_user)
                _disposed = true;
            UserDialogs.Changed -= OnDialogsChanged;
            PopupNavigation.Instance.Pushed -= OnPopupPushed;
            Loop.Invoke(() => { _dialogs?.Dispose(); PopupNavigation.Instance.PopAllAsync(false); return 0; });
            Loop.Stop();
            // What the app showed goes with it (the plugins keep it in statics): the replies to its dialogs never run.
            foreach (var dialog in UserDialogs.Open.Where(d => d.Buttons.Count > 0))
                dialog.Answer(0);
            UserDialogs.Instance.HideLoading();
        }
    }
}
