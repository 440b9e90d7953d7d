/*
 * A counter control that shows an integer and raises add/remove commands from its two buttons.
 * Value, MinValue, sizes and the commands are bindable properties. The constructor points the
 * label and buttons at the control itself and turns their clicks into AddCommand or RemoveCommand
 * calls with CommandArgument. The control never changes Value on its own; whoever handles the
 * commands must update the bound Value. The Value and MinValue change callbacks recompute
 * CanRemove, and the ButtonSize callback raises a change for Radius.
 */
using System.Windows.Input;
using Xamarin.Forms;
using Syncfusion.XForms.Buttons;

namespace Galdadex.Components
{
	public partial class NumericUpDownView : ContentView
	{
        /// <summary>
        /// Defaults to 0, the same as MinValue's default, so a fresh control starts with CanRemove
        /// false. The callback does not run for the default value.
        /// </summary>
        public static readonly BindableProperty ValueProperty =
            BindableProperty.Create(
            nameof(Value),
            typeof(int),
            typeof(NumericUpDownView),
            0,
            BindingMode.TwoWay,
            null,
            OnValuePropertyChanged
               );

        public static readonly BindableProperty MinValueProperty =
            BindableProperty.Create(
            nameof(MinValue),
            typeof(int),
            typeof(NumericUpDownView),
            0,
            BindingMode.TwoWay,
            null,
            OnMinValuePropertyChanged
               );

        /// <summary>
        /// The default is read from the platform's default Label size once, when the type is first
        /// initialized, and is shared by every instance.
        /// </summary>
        public static readonly BindableProperty ValueFontSizeProperty =
           BindableProperty.Create(
           nameof(ValueFontSize),
           typeof(double),
           typeof(NumericUpDownView),
           Device.GetNamedSize(NamedSize.Default, typeof(Label)),
           BindingMode.TwoWay,
           null,
           null
              );

        public static readonly BindableProperty ButtonFontSizeProperty =
           BindableProperty.Create(
           nameof(ButtonFontSize),
           typeof(double),
           typeof(NumericUpDownView),
           Device.GetNamedSize(NamedSize.Default, typeof(Label)),
           BindingMode.TwoWay,
           null,
           null
              );

        /// <summary>
        /// The default of 20 gives a Radius of 10.
        /// </summary>
        public static readonly BindableProperty ButtonSizeProperty =
            BindableProperty.Create(
            nameof(ButtonSize),
            typeof(int),
            typeof(NumericUpDownView),
            20,
            BindingMode.TwoWay,
            null,
            ButtonSizePropertyChanged
               );
        
        public static readonly BindableProperty AddCommandProperty =
            BindableProperty.Create(
            nameof(AddCommand),
            typeof(ICommand),
            typeof(NumericUpDownView),
            null,
            BindingMode.TwoWay,
            null,
            null
               );

        public static readonly BindableProperty RemoveCommandProperty =
            BindableProperty.Create(
            nameof(RemoveCommand),
            typeof(ICommand),
            typeof(NumericUpDownView),
            null,
            BindingMode.TwoWay,
            null,
            null
               );

        /// <summary>
        /// Passed unchanged to both commands; while it is unset, each command receives null.
        /// </summary>
        public static readonly BindableProperty CommandArgumentProperty =
            BindableProperty.Create(
            nameof(CommandArgument),
            typeof(object),
            typeof(NumericUpDownView),
            null,
            BindingMode.TwoWay,
            null,
            null
               );

        /// <summary>
        /// Integer division rounds odd sizes down: a ButtonSize of 21 gives 10. The value is
        /// computed on each read, so the ButtonSize paths must raise a change for it.
        /// </summary>
        public int Radius
        {
            get { return ButtonSize / 2;  }
        }
        /// <summary>
        /// CanRemove is a plain notifying property, not a bindable one. Only the Value and MinValue
        /// callbacks set it, and the field's default of false holds until one of them runs.
        /// </summary>
        private bool _CanRemove;
        //if can remove
        public bool CanRemove
        {
            get
            {
                return this._CanRemove;
            }
            set
            {
                if (this._CanRemove == value)
                    return;

                this._CanRemove = value;

                OnPropertyChanged();
            }
        }

        //value
        public int Value
        {
            get { return (int)GetValue(ValueProperty); }
            set
            {
                // Values that arrive through a binding call SetValue directly and skip this
                // setter. For that reason the CanRemove logic lives in OnValuePropertyChanged
                // instead of here.
                if (Value == value)
                    return;

                SetValue(ValueProperty, value);
                OnPropertyChanged();
            }
        }

        //minimum value
        public int MinValue
        {
            get { return (int)GetValue(MinValueProperty); }
            set
            {
                if (MinValue == value)
                    return;

                SetValue(MinValueProperty, value);

                OnPropertyChanged();
            }
        }


        //Font Size for value
        [TypeConverter(typeof(FontSizeConverter))]
        public double ValueFontSize
        {
            get { return (double)GetValue(ValueFontSizeProperty); }
            set
            {
                if (ValueFontSize == value)
                    return;

                SetValue(ValueFontSizeProperty, value);
                OnPropertyChanged();
            }
        }

        //Font Size for buttons
        [TypeConverter(typeof(FontSizeConverter))]
        public double ButtonFontSize
        {
            get { return (double)GetValue(ButtonFontSizeProperty); }
            set
            {
                if (ButtonFontSize == value)
                    return;

                SetValue(ButtonFontSizeProperty, value);
                OnPropertyChanged();
            }
        }


        //button Size
        public int ButtonSize
        {
            get { return (int)GetValue(ButtonSizeProperty); }
            set
            {
                if (ButtonSize == value)
                    return;

                SetValue(ButtonSizeProperty, value);
                // Radius is also raised from ButtonSizePropertyChanged, which covers sizes set by
                // bindings or styles that bypass this setter.
                OnPropertyChanged(nameof(Radius));
                OnPropertyChanged();
            }
        }


        public ICommand AddCommand
        {
            get { return (ICommand)GetValue(AddCommandProperty); }
            set
            {
                // The static Equals handles null on either side, so clearing the command or
                // setting it to null twice is a no-op.
                if (Equals(AddCommand, value))
                    return;

                SetValue(AddCommandProperty, value);

                OnPropertyChanged();
            }
        }

        public ICommand RemoveCommand
        {
            get { return (ICommand)GetValue(RemoveCommandProperty); }
            set
            {
                if (Equals(RemoveCommand, value))
                    return;

                SetValue(RemoveCommandProperty, value);
                OnPropertyChanged();
            }
        }

        public object CommandArgument
        {
            get { return GetValue(CommandArgumentProperty); }
            set
            {
                if (Equals(CommandArgument, value))
                    return;

                SetValue(CommandArgumentProperty, value);
                OnPropertyChanged();
            }
        }

        public NumericUpDownView()
		{
			InitializeComponent();

            // These children bind to this control's properties instead of the inherited context,
            // while the control itself keeps its parent's context for outside bindings.
            this.ValueLabel.BindingContext = this;
            this.UpButton.BindingContext = this;
            this.DownButton.BindingContext = this;

            // Value is not changed here, so the display and CanRemove only move once the command's
            // owner updates the bound Value. If no command is set, the click does nothing.
            DownButton.Clicked += (sender, args) =>
            {
                RemoveCommand?.Execute(CommandArgument);
            };
            
            UpButton.Clicked += (sender, args) =>
            {
                AddCommand?.Execute(CommandArgument);
            };
        }

        private static void ButtonSizePropertyChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            NumericUpDownView control = bindable as NumericUpDownView;

            if( control != null)
            {
                // Bindings that read Radius, such as a corner radius, only refresh when this
                // notification is raised.
                control.OnPropertyChanged("Radius");
            }

        }

        private static void OnValuePropertyChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            NumericUpDownView control = bindable as NumericUpDownView;
            if(control != null)
            {
                if(newvalue is int value)
                {
                    // CanRemove is true only while Value is strictly above MinValue. With MinValue
                    // 0, a Value of 1 gives true and a Value of 0 gives false.
                    control.CanRemove = value > control.MinValue;
                }
            }
        }

        private static void OnMinValuePropertyChanged(BindableObject bindable, object oldvalue, object newvalue)
        {
            NumericUpDownView control = bindable as NumericUpDownView;
            if (control != null)
            {
                if (newvalue is int value)
                {
                    // Compares the new minimum with the current Value. Raising MinValue to 5 while
                    // Value is 5 sets CanRemove to false, and lowering it to 4 sets it back to
                    // true.
                    control.CanRemove = control.Value > value;
                }
            }
        }
    }
}
