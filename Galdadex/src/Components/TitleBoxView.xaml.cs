/*
 * Displays a title and a hint by exposing two bindable string properties, Hint and Title, on a
 * content view. The constructor builds the layout through InitializeComponent and then points both
 * labels at the view, so their bindings read these properties. Each setter skips unchanged values,
 * then stores the value and raises a change notification.
 */
using System;
using Xamarin.Forms;

namespace Galdadex.Components
{
    public partial class TitleBoxView : ContentView
    {
        /// <summary>
        /// Both properties default to an empty string and bind two-way by default, so bindings to
        /// them also push changes back to their source.
        /// </summary>
        public static readonly BindableProperty HintProperty = BindableProperty.Create("Hint", typeof(string), typeof(TitleBoxView), string.Empty, BindingMode.TwoWay);
        public static readonly BindableProperty TitleProperty = BindableProperty.Create("Title", typeof(string), typeof(TitleBoxView), string.Empty, BindingMode.TwoWay);

        public TitleBoxView()
        {
            InitializeComponent();
            // Makes the labels resolve their bindings against this view rather than any inherited
            // binding context.
            TitleLabel.BindingContext = this;
            HintLabel.BindingContext = this;
        }

        public string Hint
        {
            get { return (string)GetValue(HintProperty); }
            set
            {
                // Stops here when the value is unchanged, including when both are null, so no
                // notification is raised.
                if (string.Equals(Hint, value))
                    return;

                SetValue(HintProperty, value);
                OnPropertyChanged(nameof(Hint));
            }
        }

        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set
            {
                if (string.Equals(Title, value))
                    return;

                SetValue(TitleProperty, value);
                OnPropertyChanged(nameof(Title));
            }
        }
    }
}
