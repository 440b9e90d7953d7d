/*
 * Shows a hint label and a date picker whose bindings read this view's Hint, Date and
 * IsHighlighted bindable properties; Date binds two-way by default so picker edits reach the bound
 * source.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Galdadex.Components
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class CustomDateLayout : ContentView
	{
		public static readonly BindableProperty HintProperty =
			BindableProperty.Create(nameof(Hint), typeof(string), typeof(CustomDateLayout), string.Empty,
			defaultBindingMode: BindingMode.OneWay);

		/// <summary>
		/// DateTime.Now is read once when the static field initializes, so every instance defaults
		/// to that same moment rather than its own creation time.
		/// </summary>
		public static readonly BindableProperty DateProperty =
			BindableProperty.Create(nameof(Date), typeof(DateTime), typeof(CustomDateLayout), DateTime.Now,
			defaultBindingMode: BindingMode.TwoWay);

		public static readonly BindableProperty IsHighlightedProperty =
			BindableProperty.Create(nameof(IsHighlighted), typeof(bool), typeof(CustomDateLayout), false,
			defaultBindingMode: BindingMode.OneWay);

		public CustomDateLayout()
		{
			InitializeComponent();

			// Giving the children this view as context lets their XAML bindings reach these
			// properties, while the view's own BindingContext stays free for outer bindings.
			InnerLabel.BindingContext = this;
			DatePicker.BindingContext = this;
		}

		public string Hint
		{
			get => (string)GetValue(HintProperty);
			set
			{
				// Ordinal comparison treats a change of letter case as a new value.
				if (string.Equals(Hint, value, StringComparison.Ordinal))
					return;

				SetValue(HintProperty, value);
				OnPropertyChanged();
			}
		}

		public DateTime Date
		{
			get => (DateTime)GetValue(DateProperty);
			set
			{
				if (DateTime.Equals(Date, value))
					return;

				SetValue(DateProperty, value);
				OnPropertyChanged();
			}
		}

		public bool IsHighlighted
		{
			get => (bool)GetValue(IsHighlightedProperty);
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
