/*
 * Shows a popup with a title, a message and a list of choices, and reports the picked choice. The
 * popup is its own binding context, so the XAML binds straight to Message, Items and SelectedItem.
 * When a non-null SelectedItem is set, the popup closes and hands that item to the callback given
 * at construction.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using JalsaLio.Services.Entities;
using Syncfusion.XForms.PopupLayout;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Galdadex.Components
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChoicePopup : SfPopupLayout
    {
        /// <summary>
        /// Called once for each change of SelectedItem to a new non-null item. If it is null, a
        /// selection only closes the popup.
        /// </summary>
        private readonly Action<AlertChoiceItem> _resultAction;

        private string message;
        private List<AlertChoiceItem> items;
        private AlertChoiceItem selectedItem;

        public ChoicePopup(string message, string title, List<AlertChoiceItem> items, Action<AlertChoiceItem> result)
        {
            InitializeComponent();
            _resultAction = result;
            // The XAML header is hidden: the first label shows Title.
            PopupView.HeaderTitle = title;
            Title = title;

            Message = message;
            Items = items;
            // Set after Message and Items, so the bindings read the final values when they attach.
            BindingContext = this;
        }

        public string Title { get; }

        public string Message
        {
            get { return this.message; }
            set
            {
                // An ordinal match means the same text, so no change is raised and the bindings
                // are not refreshed.
                if (string.Equals(this.message, value, StringComparison.Ordinal))
                {
                    return;
                }

                this.message = value;
                this.OnPropertyChanged();
            }
        }

        public List<AlertChoiceItem> Items
        {
            get
            {
                return items;
            }
            set
            {
                if (Equals(items, value))
                {
                    return;
                }

                items = value;
                OnPropertyChanged();
            }
        }

        public AlertChoiceItem SelectedItem
        {
            get
            {
                return selectedItem;
            }
            set
            {
                // Picking the item that is already selected returns here, so the popup neither
                // closes nor calls back a second time.
                if (Equals(selectedItem, value))
                {
                    return;
                }
                
                this.selectedItem = value;
                this.OnPropertyChanged();
            }
        }

        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            // Clearing the selection to null still raises the change, but it neither closes the
            // popup nor calls back.
            if (propertyName == nameof(SelectedItem) && SelectedItem != null)
            {
                IsOpen = false;
                _resultAction?.Invoke(SelectedItem);
            }
        }
    }
}
