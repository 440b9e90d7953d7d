/*
 * Shows alert and choice popups without waiting for the user. Each method builds a popup from its
 * arguments, shows it at once and returns a completed task, so user responses reach callers only
 * through the passed callbacks.
 */
using System;
using JalsaLio.Services;
using System.Collections.Generic;
using System.Threading.Tasks;
using JalsaLio.Services.Entities;
using Syncfusion.SfPopupLayout.XForms;
using Galdadex.Components;
using Xamarin.Forms;
using Galdadex.Pages;

namespace Galdadex.Services
{
    public class AlertService : IAlertService
    {
        public Task Show(AlertType alertType, string message, string title = null, bool showTwoButtons = false, Action accept = null, string acceptTitle = null, Action decline = null, string declineTitle = null, bool showAcceptButton = false, bool neverClose = false, bool showSmallDescription = false)
        {
            // All arguments go straight to the popup; the defaults give a single-message alert
            // with no accept button.
            var dialog = new AlertPopup(alertType, message, title, showTwoButtons, accept, acceptTitle, decline, declineTitle, showAcceptButton, neverClose, showSmallDescription);
            dialog.Show();

            // The task is already complete when returned, so awaiting it does not wait for the
            // popup to close.
            return Task.FromResult(true);
        }

        public Task ShowChoice(string message, string title, List<AlertChoiceItem> items, Action<AlertChoiceItem> resultAction)
        {
            // The chosen item is reported through resultAction, not through the returned task.
            var dialog = new ChoicePopup(message, title, items, resultAction);
            dialog.Show();

            return Task.FromResult(true);
        }
    }
}
