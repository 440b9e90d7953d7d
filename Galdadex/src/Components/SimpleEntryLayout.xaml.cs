/*
 * Provides a reusable entry control that exposes hint, placeholder, text, keyboard, password,
 * maximum length, highlight, trailing view and validation settings as bindable properties. The
 * constructor points the named inner layout, entry and label at the control itself, so their XAML
 * bindings read these properties. Each CLR property wraps its BindableProperty: the getter casts
 * GetValue, and the setter returns early on an equal value, otherwise calls SetValue and then
 * raises PropertyChanged by name.
 */
using System;
using Syncfusion.XForms.TextInputLayout;
using Galdadex.Behaviors;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Galdadex.Components
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SimpleEntryLayout : ContentView
    {
        /// <summary>
        /// Identifiers are plain strings passed to Create; they must match the CLR property names
        /// below, or bindings by name will not find them.
        /// </summary>
        public static readonly BindableProperty HintProperty =
            BindableProperty.Create("Hint", typeof(string), typeof(SimpleEntryLayout), string.Empty);

        /// <summary>
        /// No default value is given, so this is null until a validation entity is assigned or
        /// bound.
        /// </summary>
        public static readonly BindableProperty ValidationEntityProperty =
            BindableProperty.Create("ValidationEntity", typeof(JalsaLio.Common.Entities.IValidationEntity),
                typeof(SimpleEntryLayout));

        public static readonly BindableProperty ValidationFieldProperty = BindableProperty.Create("ValidationField",
            typeof(string), typeof(SimpleEntryLayout), string.Empty);

        public static readonly BindableProperty ReturnTypeProperty = BindableProperty.Create("ReturnType",
            typeof(ReturnType), typeof(SimpleEntryLayout), ReturnType.Default);

        /// <summary>
        /// The default mode is two-way, so a binding such as Text="{Binding Name}" on this control
        /// sends typed text back to its source without the consumer writing Mode=TwoWay.
        /// </summary>
        public static readonly BindableProperty TextProperty = BindableProperty.Create("Text", typeof(string),
            typeof(SimpleEntryLayout), string.Empty, BindingMode.TwoWay);

        /// <summary>
        /// Also registered as two-way by default, like Text.
        /// </summary>
        public static readonly BindableProperty PlaceHolderProperty = BindableProperty.Create("PlaceHolder",
            typeof(string),
            typeof(SimpleEntryLayout), string.Empty, BindingMode.TwoWay);

        public static readonly BindableProperty KeyboardProperty = BindableProperty.Create("Keyboard",
            typeof(Keyboard), typeof(SimpleEntryLayout), Keyboard.Default);

        public static readonly BindableProperty IsPasswordProperty = BindableProperty.Create("IsPassword", typeof(bool),
            typeof(SimpleEntryLayout), false);

        public static readonly BindableProperty TrailingViewProperty = BindableProperty.Create("TrailingView",
            typeof(View), typeof(SimpleEntryLayout));

        /// <summary>
        /// Unless MaxLength is set, this hexadecimal default is the cap on input length.
        /// </summary>
        public static readonly BindableProperty MaxLengthProperty = BindableProperty.Create("MaxLength", typeof(int),
            typeof(SimpleEntryLayout), 0xFFFF);

        public static readonly BindableProperty IsHighlightedProperty = BindableProperty.Create("IsHighlighted",
            typeof(bool),
            typeof(SimpleEntryLayout), false);

        public SimpleEntryLayout()
        {
            // Must run before the assignments below, because it creates the named InnerLayout,
            // InnerEntry and InnerLabel elements that they use.
            InitializeComponent();
            // The inner elements get this control as their context, not the control's own
            // BindingContext. The control therefore keeps the context it inherits from its page,
            // so consumer bindings on its properties still resolve against the page's model.
            InnerLayout.BindingContext = this;
            InnerEntry.BindingContext = this;
            InnerLabel.BindingContext = this;
        }

        public string Hint
        {
            get => (string) GetValue(HintProperty);
            set
            {
                // The ordinal comparison is case-sensitive, so replacing "abc" with "ABC" still
                // goes through. Two nulls compare equal and return early, but null differs from
                // the empty-string default, so null is stored.
                if (string.Equals(Hint, value, StringComparison.Ordinal))
                {
                    return;
                }

                SetValue(HintProperty, value);
                // Bindings and XAML values normally go straight through SetValue, so this setter's
                // check and this call run only when code assigns through the property.
                OnPropertyChanged(nameof(Hint));
            }
        }

        public JalsaLio.Common.Entities.IValidationEntity ValidationEntity
        {
            get => (JalsaLio.Common.Entities.IValidationEntity) GetValue(ValidationEntityProperty);
            set
            {
                // The static Equals first compares references, then calls Equals on the entity.
                // Two distinct entities that it reports as equal therefore leave the first one in
                // place.
                if (Equals(ValidationEntity, value))
                {
                    return;
                }

                SetValue(ValidationEntityProperty, value);
                OnPropertyChanged(nameof(ValidationEntity));
            }
        }

        public string ValidationField
        {
            get => (string) GetValue(ValidationFieldProperty);
            set
            {
                if (string.Equals(ValidationField, value, StringComparison.Ordinal))
                {
                    return;
                }

                SetValue(ValidationFieldProperty, value);
                OnPropertyChanged(nameof(ValidationField));
            }
        }

        public ReturnType ReturnType
        {
            get => (ReturnType) GetValue(ReturnTypeProperty);
            set
            {
                if (Equals(ReturnType, value))
                {
                    return;
                }

                SetValue(ReturnTypeProperty, value);
                OnPropertyChanged(nameof(ReturnType));
            }
        }

        /// <summary>
        /// The inner entry is bound to this property, so typed text arrives here and, through the
        /// two-way default, flows on to the consumer's source.
        /// </summary>
        public string Text
        {
            get => (string) GetValue(TextProperty);
            set
            {
                // As with Hint, this is an ordinal, null-aware comparison.
                if (string.Equals(Text, value, StringComparison.Ordinal))
                {
                    return;
                }

                SetValue(TextProperty, value);
                OnPropertyChanged(nameof(Text));
            }
        }

        public string PlaceHolder
        {
            get => (string) GetValue(PlaceHolderProperty);
            set
            {
                if (string.Equals(PlaceHolder, value, StringComparison.Ordinal))
                {
                    return;
                }

                SetValue(PlaceHolderProperty, value);
                OnPropertyChanged(nameof(PlaceHolder));
            }
        }

        public Keyboard Keyboard
        {
            get => (Keyboard) GetValue(KeyboardProperty);
            set
            {
                // The comparison goes through Keyboard's Equals, so a keyboard the type reports as
                // equal to the current one is ignored.
                if (Equals(Keyboard, value))
                {
                    return;
                }

                SetValue(KeyboardProperty, value);
                OnPropertyChanged(nameof(Keyboard));
            }
        }

        public bool IsPassword
        {
            get => (bool) GetValue(IsPasswordProperty);
            set
            {
                // The bool is boxed for the object-based Equals, which still compares by value.
                // For example, setting false on a false value returns early.
                if (Equals(IsPassword, value))
                {
                    return;
                }

                SetValue(IsPasswordProperty, value);
                OnPropertyChanged(nameof(IsPassword));
            }
        }

        public View TrailingView
        {
            get => (View) GetValue(TrailingViewProperty);
            set
            {
                // The static Equals first compares references, then calls the view's Equals. A
                // view it reports as equal to the current one is not stored.
                if (Equals(TrailingView, value))
                {
                    return;
                }

                SetValue(TrailingViewProperty, value);
                OnPropertyChanged(nameof(TrailingView));
            }
        }

        public int MaxLength
        {
            get => (int) GetValue(MaxLengthProperty);
            set
            {
                // The comparison is by value, so assigning the current limit again changes nothing
                // and raises no notification.
                if (Equals(MaxLength, value))
                {
                    return;
                }

                SetValue(MaxLengthProperty, value);
                OnPropertyChanged(nameof(MaxLength));
            }
        }

        public bool IsHighlighted
        {
            get => (bool) GetValue(IsHighlightedProperty);
            set
            {
                // Clearing an already false highlight, or setting an already true one, exits here
                // without calling SetValue.
                if (Equals(IsHighlighted, value))
                {
                    return;
                }

                SetValue(IsHighlightedProperty, value);
                OnPropertyChanged(nameof(IsHighlighted));
            }
        }
    }
}
