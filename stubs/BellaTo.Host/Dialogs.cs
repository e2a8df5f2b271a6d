// Stand-in for the alert and action sheet Android's platform shows for Page.DisplayAlert / DisplayActionSheet (sent through MessagingCenter).
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace BellaTo.Host
{
    /// <summary>A dialog on the screen: its buttons are answered by tap; Text (when not null) is its input, set by type.</summary>
    public sealed class Dialog
    {
        public string Title;
        public string Message;
        public IReadOnlyList<string> Buttons;
        public Action<int> Answer;
        public Func<string> GetText;
        public Action<string> SetText;
        /// <summary>What the phone's back button does to it (null: nothing).</summary>
        public Action Back;
    }

    /// <summary>Catches the alerts and action sheets pages send, and keeps them open until answered.</summary>
    sealed class XfDialogs : IDisposable
    {
        readonly List<Dialog> _open = new List<Dialog>();

        public XfDialogs()
        {
            MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, (page, a) =>
            {
                // Android's alert: the negative (cancel) button left, the positive (accept) right.
                var buttons = a.Accept == null ? new[] { a.Cancel } : new[] { a.Cancel, a.Accept };
                Dialog d = null;
                d = new Dialog
                {
                    Title = a.Title,
                    Message = a.Message,
                    Buttons = buttons,
                    Answer = i => Close(d, () => a.SetResult(buttons[i] == a.Accept && a.Accept != null)),
                    Back = () => Close(d, () => a.SetResult(false)),
                };
                Add(d);
            });
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(this, Page.ActionSheetSignalName, (page, a) =>
            {
                var buttons = new List<string>();
                if (a.Destruction != null)
                    buttons.Add(a.Destruction);
                buttons.AddRange(a.Buttons);
                if (a.Cancel != null)
                    buttons.Add(a.Cancel);
                Dialog d = null;
                d = new Dialog
                {
                    Title = a.Title,
                    Buttons = buttons,
                    Answer = i => Close(d, () => a.SetResult(buttons[i])),
                    Back = () => Close(d, () => a.SetResult(a.Cancel)),
                };
                Add(d);
            });
        }

        public IReadOnlyList<Dialog> Open
        {
            get { lock (_open) return _open.ToArray(); }
        }

        void Add(Dialog d)
        {
            lock (_open)
                _open.Add(d);
        }

        void Close(Dialog d, Action answer)
        {
            lock (_open)
                _open.Remove(d);
            answer();
        }

        public void Dispose()
        {
            MessagingCenter.Unsubscribe<Page, AlertArguments>(this, Page.AlertSignalName);
            MessagingCenter.Unsubscribe<Page, ActionSheetArguments>(this, Page.ActionSheetSignalName);
        }
    }
}
