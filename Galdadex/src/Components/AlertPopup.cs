/*
 * Shows an alert as a Syncfusion popup with one or two buttons, and the popup acts as its own
 * binding source. The constructor stores the callbacks and options, takes default button titles
 * from session labels, lowercases the titles and works out the visibility flags. The accept,
 * decline and background-tap commands close the popup unless neverClose is set, then run their
 * callback. If the popup closes without any command having run, the Closed handler invokes the
 * decline callback, so any other dismissal also counts as a decline.
 */
using JalsaLio.Common;
using JalsaLio.Services;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Input;
using Syncfusion.XForms.PopupLayout;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using Color = Xamarin.Forms.Color;

namespace Galdadex.Components
{
    public partial class AlertPopup : SfPopupLayout
    {
        private readonly Action _acceptAction;
        private readonly Action _declineAction;
        /// <summary>
        /// Set by every command path, so the Closed handler does not also invoke the decline
        /// callback.
        /// </summary>
        private bool _eventEmitted;
        private bool _showAcceptButton;
        /// <summary>
        /// When true, the Closing handler cancels every close and the commands leave IsOpen
        /// untouched.
        /// </summary>
        private bool _neverClose;

        public AlertPopup(AlertType alertType, string message, string title = null, bool showTwoButtons = false, Action accept = null, string acceptTitle = null,
                          Action decline = null, string declineTitle = null, bool showAcceptButton = false, bool neverClose = false, bool showSmallDescription = false)
        {
            InitializeComponent();

            var session = DependencyService.Resolve<Session>();
            _acceptAction = accept;
            _declineAction = decline;
            _showAcceptButton = showAcceptButton;
            _neverClose = neverClose;

            Accept = new Command(DoAccept);
            Decline = new Command(DoDecline);
            BackgroundTap = new Command(DoBackgroundTap);

            if (string.IsNullOrEmpty(acceptTitle))
            {
                acceptTitle = session.GetLabel("ALERT_ACCEPT");
            }

            if (string.IsNullOrEmpty(declineTitle))
            {
                declineTitle = session.GetLabel("ALERT_DECLINE");
            }

            // A null title stays null, and ShowTitle then hides the title.
            Title = title?.ToLower();
            AcceptButtonTitle = acceptTitle?.ToLower();
            DeclineButtonTitle = declineTitle?.ToLower();
            Message = message;

            IsTwoButtons = showTwoButtons;
            IsSingleButtons = !IsTwoButtons;

            ShowTitle = !string.IsNullOrEmpty(Title);
            // Having a title turns the small description on even if it was not requested.
            ShowSmallDescription = showSmallDescription || ShowTitle;
            IsError = alertType == AlertType.Error;
            IsInfo = alertType == AlertType.Info;
            IsQuestion = alertType == AlertType.Question;

            // The XAML binds to the get-only properties, which are all assigned above and never
            // change afterwards.
            BindingContext = this;
            Closed += AlertPopup_Closed;
            Closing += AlertPopup_Closing;
        }

        private void AlertPopup_Closing(object sender, Syncfusion.XForms.Core.CancelEventArgs e)
        {
            if (_neverClose)
            {
                e.Cancel = true;
            }
        }

        public string Message { get; }
        public string Title { get; }
        public string AcceptButtonTitle { get; }
        public string DeclineButtonTitle { get; }
        public ICommand Accept { get; }
        public ICommand Decline { get; }
        public ICommand BackgroundTap { get; }
        public bool ShowTitle { get; }
        public bool ShowSmallDescription { get; }
        public bool IsInfo { get; }
        public bool IsQuestion { get; }
        public bool IsError { get; }
        public bool IsSingleButtons { get; }
        public bool IsTwoButtons { get; }
        /// <summary>
        /// The accept button shows in two-button mode, or in single-button mode when
        /// showAcceptButton was passed.
        /// </summary>
        public bool IsAcceptButtonVisible => _showAcceptButton || IsTwoButtons;
        public bool ShowCloseButton => IsSingleButtons && !_neverClose;

        private void DoAccept()
        {
            // The flag is set before IsOpen changes, so when Closed fires the handler skips its
            // fallback decline.
            _eventEmitted = true;
            if (!_neverClose)
            {
                IsOpen = false;
            }
            _acceptAction?.Invoke();
        }

        private void DoDecline()
        {
            _eventEmitted = true;
            if (!_neverClose)
            {
                IsOpen = false;
            }
            _declineAction?.Invoke();
        }

        private void DoBackgroundTap()
        {
            // In two-button mode a background tap is ignored and the user must pick a button;
            // otherwise the tap acts as a decline.
            if (!IsTwoButtons)
            {
                _eventEmitted = true;
                if (!_neverClose)
                {
                    IsOpen = false;
                }
                _declineAction?.Invoke();
            }
        }

        private void AlertPopup_Closed(object sender, EventArgs e)
        {
            // This is reached only when no command ran, for example when the popup is closed from
            // outside.
            if (!_eventEmitted)
            {
                _eventEmitted = true;
                _declineAction?.Invoke();
            }
        }
    }
}
