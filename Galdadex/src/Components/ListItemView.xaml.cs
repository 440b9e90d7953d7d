/*
 * A reusable list row control that exposes a title, subtitle, image and selection flag as bindable
 * properties, each one-way by default and starting as null or false. The constructor points the
 * named child elements at the control itself, so the XAML inside binds to these properties while
 * the control's own binding context stays free for the hosting page. Each setter returns early on
 * an unchanged value and otherwise stores through SetValue.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Galdadex.Components
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ListItemView : ContentView
    {
        public static readonly BindableProperty TitleProperty = BindableProperty.Create(
            nameof(Title),
            typeof(string),
            typeof(ListItemView),
            null,
            BindingMode.OneWay);

        public static readonly BindableProperty SubTitleProperty = BindableProperty.Create(
            nameof(SubTitle),
            typeof(string),
            typeof(ListItemView),
            null,
            BindingMode.OneWay);

        public static readonly BindableProperty ImageSourceProperty = BindableProperty.Create(
            nameof(ImageSource),
            typeof(ImageSource),
            typeof(ListItemView),
            null,
            BindingMode.OneWay);

        public static readonly BindableProperty IsSelectedProperty = BindableProperty.Create(
            nameof(IsSelected),
            typeof(bool),
            typeof(ListItemView),
            false,
            BindingMode.OneWay);

        public ListItemView()
        {
            InitializeComponent();

            // This must follow InitializeComponent, which creates these named elements. Setting
            // the context on the children rather than on the control keeps a consumer's bindings
            // on Title and the others resolving against the parent's context.
            ContainerGrid.BindingContext = this;
            IconImage.BindingContext = this;
            TitleLabel.BindingContext = this;
            SubTitleLabel.BindingContext = this;
        }

        public string Title
        {
            get => (string)GetValue(TitleProperty);
            set
            {
                // The static string.Equals is null-safe and ordinal, so assigning null over null
                // does nothing. Bindings write through SetValue directly and skip this check.
                if (string.Equals(Title, value))
                    return;

                SetValue(TitleProperty, value);
                OnPropertyChanged();
            }
        }

        public string SubTitle
        {
            get => (string)GetValue(SubTitleProperty);
            set
            {
                if (string.Equals(SubTitle, value))
                    return;

                SetValue(SubTitleProperty, value);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Lets XAML give a plain string, such as a file name or URI, and have it converted to an
        /// ImageSource.
        /// </summary>
        [TypeConverter(typeof(ImageSourceConverter))]
        public ImageSource ImageSource
        {
            get => (ImageSource)GetValue(ImageSourceProperty);
            set
            {
                if (Equals(ImageSource, value))
                    return;

                SetValue(ImageSourceProperty, value);
                OnPropertyChanged();
            }
        }

        public bool IsSelected
        {
            get => (bool)GetValue(IsSelectedProperty);
            set
            {
                if(IsSelected == value)
                    return;

                SetValue(IsSelectedProperty, value);
                OnPropertyChanged();
            }
        }
    }
}
