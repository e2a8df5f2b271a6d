// Stands in for Acr.UserDialogs' UserDialogs.Instance: each dialog is an OpenDialog in Open until answered or dismissed.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Acr.UserDialogs
{
    public static class UserDialogs
    {
        static readonly object Gate = new object();
        static readonly List<OpenDialog> Shown = new List<OpenDialog>();

        /// <summary>
        /// This instance is ready without any setup and cannot be replaced. In the library,
        /// Instance can be set, and on Android reading it before UserDialogs.Init throws.
        /// </summary>
        public static IUserDialogs Instance { get; } = new Dialogs();

        /// <summary>The dialogs now shown, oldest first (a copy: safe to read from any thread).</summary>
        public static IReadOnlyList<OpenDialog> Open
        {
            get { lock (Gate) return Shown.ToArray(); }
        }

        /// <summary>Raised after a dialog opens or closes.</summary>
        public static event Action Changed;

        internal static OpenDialog Show(string title, string message, IReadOnlyList<string> buttons, Action<int> answered)
        {
            var dialog = new OpenDialog(title, message, buttons, answered);
            lock (Gate) Shown.Add(dialog);
            Changed?.Invoke();
            return dialog;
        }

        internal static bool Close(OpenDialog dialog)
        {
            bool removed;
            lock (Gate) removed = Shown.Remove(dialog);
            if (removed) Changed?.Invoke();
            return removed;
        }

        sealed class Dialogs : IUserDialogs
        {
            OpenDialog _loading;

            public Task AlertAsync(string message, string title = null, string okText = null)
            {
                var done = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
                Show(title, message, new[] { okText ?? "OK" }, i => done.TrySetResult(true));
                return done.Task;
            }

            public Task<bool> ConfirmAsync(string message, string title = null, string okText = null, string cancelText = null)
            {
                var done = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
                Show(title, message, new[] { okText ?? "OK", cancelText ?? "Cancel" }, i => done.TrySetResult(i == 0));
                return done.Task;
            }

            /// <summary>The buttons are the options, then cancel and destructive where given; the answer is the tapped text.</summary>
            public Task<string> ActionSheetAsync(string title, string cancel, string destructive, CancellationToken? cancelToken = null, params string[] buttons)
            {
                var all = buttons.Concat(new[] { cancel, destructive }.Where(b => b != null)).ToArray();
                var done = new TaskCompletionSource<string>(TaskCreationOptions.RunContinuationsAsynchronously);
                var dialog = Show(title, null, all, i => done.TrySetResult(all[i]));
                cancelToken?.Register(() => { if (Close(dialog)) done.TrySetResult(cancel); });
                return done.Task;
            }

            public void ShowLoading()
            {
                lock (Gate)
                {
                    if (_loading != null) return;
                    _loading = new OpenDialog("Loading...", null, Array.Empty<string>(), null);
                    Shown.Add(_loading);
                }
                Changed?.Invoke();
            }

            public void HideLoading()
            {
                OpenDialog loading;
                lock (Gate) { loading = _loading; _loading = null; }
                if (loading != null) Close(loading);
            }

            public void Toast(string title, TimeSpan dismissTimer)
            {
                var toast = Show(title, null, Array.Empty<string>(), null);
                Task.Delay(dismissTimer).ContinueWith(t => Close(toast));
            }
        }
    }

    /// <summary>One dialog on the screen; Answer(index) closes it with that button.</summary>
    public sealed class OpenDialog
    {
        readonly Action<int> _answered;

        internal OpenDialog(string title, string message, IReadOnlyList<string> buttons, Action<int> answered)
        {
            Title = title;
            Message = message;
            Buttons = buttons;
            _answered = answered;
        }

        public string Title { get; }
        public string Message { get; }
        public IReadOnlyList<string> Buttons { get; }
        public string Text { get; set; }

        public void Answer(int index)
        {
            if (index < 0 || index >= Buttons.Count) throw new ArgumentOutOfRangeException(nameof(index));
            if (UserDialogs.Close(this)) _answered(index);
        }
    }
}
