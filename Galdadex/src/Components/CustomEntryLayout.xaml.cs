/*
 * Wraps an entry in a reusable view that exposes its settings as bindable properties, so a page
 * can bind hint, text, keyboard, length limit, password mode, a trailing view and validation
 * inputs onto one control. The constructor sets this control as the binding context of the named
 * inner layout, entry and label, so their bindings resolve against these properties. Each wrapper
 * goes through GetValue/SetValue and ignores a value equal to the current one.
 */
using Galdadex.Behaviors;
using JalsaLio.Common.Entities;
using Syncfusion.XForms.TextInputLayout;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Galdadex.Components
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class CustomEntryLayout : ContentView
	{
		/// <summary>
		/// Until a page sets or binds a value, the inner controls see these defaults: empty
		/// strings, a null entity and view, the default keyboard and return type, and 65535 for the
		/// length.
		/// </summary>
		public static readonly BindableProperty HintProperty = BindableProperty.Create(nameof(Hint), typeof(string), typeof(CustomEntryLayout), string.Empty, BindingMode.OneWay);
		public static readonly BindableProperty ValidationEntityProperty = BindableProperty.Create(nameof(ValidationEntity), typeof(IValidationEntity), typeof(CustomEntryLayout), default(IValidationEntity), BindingMode.OneWay);
		public static readonly BindableProperty ValidationFieldProperty = BindableProperty.Create(nameof(ValidationField), typeof(string), typeof(CustomEntryLayout), string.Empty, BindingMode.OneWay);
		public static readonly BindableProperty ReturnTypeProperty = BindableProperty.Create(nameof(ReturnType), typeof(ReturnType), typeof(CustomEntryLayout), ReturnType.Default, BindingMode.OneWay);
		/// <summary>
		/// Text is the only property that binds two-way by default, so edits inside the control
		/// reach the page's bound source without the page asking for TwoWay.
		/// </summary>
		public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(CustomEntryLayout), string.Empty, BindingMode.TwoWay);
		public static readonly BindableProperty KeyboardProperty = BindableProperty.Create(nameof(Keyboard), typeof(Keyboard), typeof(CustomEntryLayout), Keyboard.Default, BindingMode.OneWay);
		public static readonly BindableProperty IsPasswordProperty = BindableProperty.Create(nameof(IsPassword), typeof(bool), typeof(CustomEntryLayout), false, BindingMode.OneWay);
		public static readonly BindableProperty TrailingViewProperty = BindableProperty.Create(nameof(TrailingView), typeof(View), typeof(CustomEntryLayout), default(View), BindingMode.OneWay);
		public static readonly BindableProperty MaxLengthProperty = BindableProperty.Create(nameof(MaxLength), typeof(int), typeof(CustomEntryLayout), 65535, BindingMode.OneWay);
		public static readonly BindableProperty IsHighlightedProperty = BindableProperty.Create(nameof(IsHighlighted), typeof(bool), typeof(CustomEntryLayout), false, BindingMode.OneWay);

		public CustomEntryLayout()
		{
            InitializeComponent();
			// These lines must follow InitializeComponent, because the named children exist only
			// once the XAML is loaded. An explicitly set context also takes precedence over one
			// the children would inherit from the page.
			InnerLayout.BindingContext = this;
			InnerEntry.BindingContext = this;
			InnerLabel.BindingContext = this;
		}

		public string Hint
		{
			get { return (string)GetValue(HintProperty); }
			set
			{
				// Bindings write through SetValue and skip this wrapper, so the check and the
				// extra notification apply only when code assigns the property. For example,
				// assigning the current hint again does nothing.
				if (Hint == value)
					return;

				SetValue(HintProperty, value);
				// Called with no argument, OnPropertyChanged takes the caller's name, here Hint.
				OnPropertyChanged();
			}
		}

		public IValidationEntity ValidationEntity
		{
			get { return (IValidationEntity)GetValue(ValidationEntityProperty); }
			set
			{
				if (ValidationEntity == value)
					return;

				SetValue(ValidationEntityProperty, value);
				OnPropertyChanged();
			}
		}

		public string ValidationField
		{
			get { return (string)GetValue(ValidationFieldProperty); }
			set
			{
				if (ValidationField == value)
					return;

				SetValue(ValidationFieldProperty, value);
				OnPropertyChanged();
            }
        }
		
		public ReturnType ReturnType
		{
			get { return (ReturnType)GetValue(ReturnTypeProperty); }
			set
			{
				if (ReturnType == value)
					return;

				SetValue(ReturnTypeProperty, value);
				OnPropertyChanged();
			}
		}

		public string Text
		{
			get { return (string)GetValue(TextProperty); }
			set
			{
				if (Text == value)
					return;

				SetValue(TextProperty, value);
				OnPropertyChanged();
			}
		}

		public Keyboard Keyboard
		{
			get { return (Keyboard)GetValue(KeyboardProperty); }
			set
			{
				if (Keyboard == value)
					return;

				SetValue(KeyboardProperty, value);
				OnPropertyChanged();
			}
		}

		public bool IsPassword
		{
			get { return (bool)GetValue(IsPasswordProperty); }
			set
			{
				if (IsPassword == value)
					return;

				SetValue(IsPasswordProperty, value);
				OnPropertyChanged();
			}
		}

		public View TrailingView
		{
			get { return (View)GetValue(TrailingViewProperty); }
			set
			{
				// Views are compared by reference, so a different instance always replaces the
				// current one.
				if (TrailingView == value)
					return;

				SetValue(TrailingViewProperty, value);
				OnPropertyChanged();
			}
		}

		public int MaxLength
		{
			get { return (int)GetValue(MaxLengthProperty); }
			set
			{
				// No clamping: zero or a negative value is stored as given.
				if (MaxLength == value)
					return;

				SetValue(MaxLengthProperty, value);
				OnPropertyChanged();
			}
		}

		public bool IsHighlighted
		{
			get { return (bool)GetValue(IsHighlightedProperty); }
			set
			{
				if (IsHighlighted == value)
					return;

				SetValue(IsHighlightedProperty, value);
				OnPropertyChanged();
			}
		}
	}
}
