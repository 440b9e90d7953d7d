/*
 * A menu tab item view that exposes its title, selected state, command and command parameter as
 * two-way bindable properties, so a parent can drive it through bindings. The constructor points
 * each named child view's binding context at the control itself, so the bindings inside the child
 * views read these properties.
 */
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Galdadex.Components.TakeAway
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MenuTabItem : ContentView
    {
        #region Properties

        /// <summary>
        /// The empty-string default means a label bound to Title shows nothing rather than null
        /// until a title is assigned.
        /// </summary>
        public static readonly BindableProperty TitleProperty =
                BindableProperty.Create(nameof(Title), typeof(string), typeof(MenuTabItem), string.Empty, BindingMode.TwoWay);
        public string Title
        {
            get
            {
                return (string)GetValue(TitleProperty);
            }
            set
            {
                // Assigning the same title returns early, so it raises no change notification.
                if (Title == value)
                {
                    return;
                }

                SetValue(TitleProperty, value);
                OnPropertyChanged(nameof(Title));
            }
        }
        public static readonly BindableProperty IsSelectedProperty =
                BindableProperty.Create(nameof(IsSelected), typeof(bool), typeof(MenuTabItem), null, BindingMode.TwoWay);
        public bool IsSelected
        {
            get
            {
                return (bool)GetValue(IsSelectedProperty);
            }
            set
            {
                if (IsSelected == value) return;
                SetValue(IsSelectedProperty, value);
                OnPropertyChanged(nameof(IsSelected));
            }
        }

        public static readonly BindableProperty CommandProperty =
                BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(MenuTabItem), default(ICommand), BindingMode.TwoWay);
        public ICommand Command
        {
            get
            {
                return (ICommand)GetValue(CommandProperty);
            }
            set
            {
                // The static object.Equals compares without throwing when either command is null,
                // and it treats two nulls as equal.
                if (Equals(Command, value))
                {
                    return;
                }

                SetValue(CommandProperty, value);
                OnPropertyChanged(nameof(Command));
            }
        }

        public static readonly BindableProperty CommandParameterProperty =
                BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(MenuTabItem), default(object), BindingMode.TwoWay);
        public object CommandParameter
        {
            get
            {
                return GetValue(CommandParameterProperty);
            }
            set
            {
                if (Equals(CommandParameter, value))
                {
                    return;
                }

                SetValue(CommandParameterProperty, value);
                OnPropertyChanged(nameof(CommandParameter));
            }
        }

        #endregion

        public MenuTabItem()
        {
            // InitializeComponent has to run first because it creates the named elements that the
            // following lines use.
            InitializeComponent();
            // Giving each child this control as its BindingContext makes its XAML bindings resolve
            // against this control's properties. The control's own BindingContext, inherited from
            // its parent, still serves the bindings set on it from outside.
            TitleLabel.BindingContext = this;
            UnderlineView.BindingContext = this;
            SelectorView.BindingContext = this;
            MainButton.BindingContext = this;
        }
    }
}
