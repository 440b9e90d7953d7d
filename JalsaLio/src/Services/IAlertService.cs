/*
 * Lets view models show alerts without handling pages: Show takes an AlertType with optional
 * buttons and callbacks, and ShowChoice takes a list to pick from.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using JalsaLio.Services.Entities;

namespace JalsaLio.Services
{
    /// <summary>
    /// Shows the app's alerts; the answers arrive through the callbacks.
    /// </summary>
    public interface IAlertService
    {
        /// <summary>
        /// Every option has a default, so Show(AlertType.Error, message) is a complete call.
        /// </summary>
        Task Show(AlertType alertType, string message, string title = null, bool showTwoButtons = false, Action accept = null, string acceptTitle = null, Action decline = null, string declineTitle = null, bool showAcceptButton = false, bool neverClose = false, bool showSmallDescription = false);

        Task ShowChoice(string message, string title, List<AlertChoiceItem> items, Action<AlertChoiceItem> resultAction);
    }
}
