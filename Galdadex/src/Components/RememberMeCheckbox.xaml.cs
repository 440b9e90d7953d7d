using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Galdadex.Components
{
    public partial class RememberMeCheckbox : ContentView
    {
        /// <summary>
        /// Two-way by default, so toggling here writes back to the screen's bound value without the
        /// caller setting a mode.
        /// </summary>
        public static readonly BindableProperty IsCheckedProperty = BindableProperty.Create("IsChecked", typeof(bool), typeof(RememberMeCheckbox), false, BindingMode.TwoWay);

        public RememberMeCheckbox()
        {
            this.InitializeComponent();
            // Binding the tick to this control rather than the inherited context keeps IsVisible
            // tracking IsChecked, while the tap gesture's ToggleRememberMe resolves from the
            // surrounding screen's context.
            Checkmark.BindingContext = this;
        }

        public bool IsChecked
        {
            get { return (bool)GetValue(IsCheckedProperty); }
            set
            {
                if (IsChecked != value)
                {
                    this.SetValue(IsCheckedProperty, value);
                    OnPropertyChanged("IsChecked");
                }
            }
        }
    }
}
