/*
 * Defines an expander control whose title, hint, content and state are exposed as bindable
 * properties. The constructor points the binding context of four named child elements at the
 * control itself, so their bindings read these properties. Each setter ignores a value equal to
 * the current one, stores it with SetValue, then raises a change notice. Turning the control off
 * also collapses it.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Galdadex.Components
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CustomExpander : ContentView
    {
        public CustomExpander()
        {
            // The named children exist only after InitializeComponent, so the binding contexts
            // must be set after it.
            InitializeComponent();

            TitleLabel.BindingContext = this;
            HintLabel.BindingContext = this;
            InnerContentView.BindingContext = this;
            Expander.BindingContext = this;
        }
        
        public static readonly BindableProperty HintProperty =
            BindableProperty.Create(
                propertyName: "Hint",
                returnType: typeof(string),
                declaringType: typeof(CustomExpander),
                defaultValue: string.Empty);

        public string Hint
        {
            get => (string)GetValue(HintProperty);
            set
            {
                // The comparison is ordinal, so "abc" and "ABC" differ, and null differs from the
                // empty default.
                if (string.Equals(Hint, value, StringComparison.Ordinal))
                {
                    return;
                }

                SetValue(HintProperty, value);
                OnPropertyChanged(nameof(Hint));
            }
        }

        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(
                propertyName: "Text",
                returnType: typeof(string),
                declaringType: typeof(CustomExpander),
                defaultValue: string.Empty);

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set
            {
                if (string.Equals(Text, value, StringComparison.Ordinal))
                {
                    return;
                }

                SetValue(TextProperty, value);
                OnPropertyChanged(nameof(Text));
            }
        }

        public static readonly BindableProperty InnerContentProperty =
            BindableProperty.Create(
                propertyName: "InnerContent",
                returnType: typeof(View),
                declaringType: typeof(CustomExpander),
                defaultValue: null);

        public View InnerContent
        {
            get => (View)GetValue(InnerContentProperty);
            set
            {
                // The static object.Equals check returns true when both values are null, so
                // clearing an already empty slot raises no notice.
                if (Equals(InnerContent, value))
                {
                    return;
                }

                SetValue(InnerContentProperty, value);
                OnPropertyChanged(nameof(InnerContent));
            }
        }

        /// <summary>
        /// The default is false, so a new instance starts disabled until IsEnabled is set to true.
        /// </summary>
        public static readonly BindableProperty IsEnabledProperty =
            BindableProperty.Create(
                propertyName: "IsEnabled",
                returnType: typeof(bool),
                declaringType: typeof(CustomExpander),
                defaultValue: default(bool));

        /// <summary>
        /// The new modifier hides the inherited IsEnabled with a separate bindable property, so
        /// code holding the control as a VisualElement still reads and writes the base property.
        /// </summary>
        public new bool IsEnabled
        {
            get => (bool)GetValue(IsEnabledProperty);
            set
            {
                if (IsEnabled == value)
                {
                    return;
                }

                // The value is stored before collapsing. Setting false on an expanded control
                // raises the IsExpanded notice first, then IsEnabled. Setting true again leaves
                // IsExpanded false.
                SetValue(IsEnabledProperty, value);
                if (!value)
                {
                    IsExpanded = false;
                }

                OnPropertyChanged(nameof(IsEnabled));
            }
        }

        /// <summary>
        /// Defaults to false, so the control starts collapsed.
        /// </summary>
        public static readonly BindableProperty IsExpandedProperty =
            BindableProperty.Create(
                propertyName: "IsExpanded",
                returnType: typeof(bool),
                declaringType: typeof(CustomExpander),
                defaultValue: default(bool));
        
        public bool IsExpanded
        {
            get => (bool)GetValue(IsExpandedProperty);
            set
            {
                if (IsExpanded == value)
                {
                    return;
                }

                SetValue(IsExpandedProperty, value);
                OnPropertyChanged(nameof(IsExpanded));
            }
        }
    }
}
