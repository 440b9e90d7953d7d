/*
 * Shows a validation error on an SfTextInputLayout when its Entry finishes editing or loses focus.
 * On attach it hooks the Entry's Completed and Unfocused events, and hooks them again whenever the
 * layout reports an InputView change. Each event asks the bound Entity for the error of the
 * property named by PropertyName, then copies that error into HasError and ErrorText. Exceptions
 * from validation are reported to App Center instead of being thrown.
 */
using System;
using Xamarin.Forms;
using System.ComponentModel;
using Syncfusion.XForms.TextInputLayout;
using JalsaLio.Common.Entities;
using Microsoft.AppCenter.Crashes;
using System.Collections.Generic;

namespace Galdadex.Behaviors
{
    public class SfTextInputValidationBehavior : Behavior<SfTextInputLayout>
    {
        public static readonly BindableProperty EntityProperty =
            BindableProperty.Create("Entity", typeof(IValidationEntity), typeof(SfTextInputValidationBehavior),
                defaultValue: default(IValidationEntity), defaultBindingMode: BindingMode.TwoWay);

        public IValidationEntity Entity
        {
            get => (IValidationEntity)GetValue(EntityProperty);
            set
            {
                // An equal value returns early, so setting the same entity again stores nothing
                // and raises no PropertyChanged.
                if (object.Equals(Entity, value)) return;

                SetValue(EntityProperty, value);
                OnPropertyChanged();
            }
        }

        public static readonly BindableProperty PropertyNameProperty =
            BindableProperty.Create("PropertyName", typeof(string), typeof(SfTextInputValidationBehavior),
                defaultValue: default(string), defaultBindingMode: BindingMode.TwoWay);

        public string PropertyName
        {
            get => (string)GetValue(PropertyNameProperty);
            set
            {
                // Ordinal comparison, so names that differ only in letter case count as a change.
                if (string.Equals(PropertyName, value, StringComparison.Ordinal)) return;

                SetValue(PropertyNameProperty, value);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Set on attach and cleared on detach; DoValidation returns early while it is null.
        /// </summary>
        SfTextInputLayout _sfTextInputLayout;

        protected override void OnAttachedTo(SfTextInputLayout sfTextInputLayout)
        {
            base.OnAttachedTo(sfTextInputLayout);

            _sfTextInputLayout = sfTextInputLayout;

            _sfTextInputLayout.PropertyChanged += OnTextInputPropertyChanged;

            // Only an Entry input view is hooked, so other input views get no validation from this
            // behavior.
            if (_sfTextInputLayout.InputView is Entry entry)
            {
                entry.Completed += OnEntryTextCompleted;
                entry.Unfocused += OnEntryUnfocused;
            }
        }

        void OnTextInputPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The input view can be replaced after attach, so the new Entry is hooked here as
            // well.
            if (e.PropertyName == "InputView")
            {
                if (_sfTextInputLayout.InputView is Entry entry)
                {
                    entry.Completed += OnEntryTextCompleted;
                    entry.Unfocused += OnEntryUnfocused;
                }
            }
        }

        protected override void OnDetachingFrom(SfTextInputLayout sfTextInputLayout)
        {
            base.OnDetachingFrom(sfTextInputLayout);

            _sfTextInputLayout.PropertyChanged -= OnTextInputPropertyChanged;

            // Unhooks only the Entry that is the input view at detach time.
            if (_sfTextInputLayout.InputView is Entry entry)
            {
                entry.Completed -= OnEntryTextCompleted;
                entry.Unfocused -= OnEntryUnfocused;
            }
            _sfTextInputLayout = null;
        }

        void OnEntryTextCompleted(object sender, EventArgs e)
        {
            DoValidation();
        }

        void OnEntryUnfocused(object sender, FocusEventArgs e)
        {
            DoValidation();
        }

        void DoValidation()
        {
            // An empty PropertyName is treated like a null one, and nothing is validated.
            if (_sfTextInputLayout == null || Entity == null || string.IsNullOrEmpty(PropertyName))
            {
                return;
            }
            try
            {
                var error = Entity.GetError(PropertyName);
                // A null error clears the error state; any non-null string, even an empty one,
                // marks the field as in error.
                _sfTextInputLayout.HasError = error != null;
                _sfTextInputLayout.ErrorText = error;
            }
            catch (Exception ex)
            {
                // This message goes with the exception report so the failure can be told apart
                // from other tracked errors.
                Dictionary<string, string> properties = new Dictionary<string, string>
                {
                    {"Message", "Cannot validate field"}
                };
                Crashes.TrackError(ex, properties);
            }
        }
    }
}
