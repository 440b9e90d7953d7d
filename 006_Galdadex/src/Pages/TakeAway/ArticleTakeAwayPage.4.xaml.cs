using JalsaLio.Extensions;
using JalsaLio.Services.Article;
using JalsaLio.Services.Article.Entities;
using Galdadex.Converters;
using Galdadex.Mvvm.TakeAway;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Galdadex.Pages.TakeAway
{
    using Crashes;
    using Service.AppCenter;
    using Xamarin.Forms.Internals;
 

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ArticleTakeAwayPage : BasePage
    {

        public ArticleTakeAwayPage()
        {
            InitializeComponent();



        }

        /// <summary>
        /// Builds the view for one option group: a lower-case name and the "required" note, with
        /// the group's ordered items listed below.
        /// </summary>
        private object LoadArticleLineTemplate()
        {
            var header = new Grid
            {
                Margin = new Thickness(20, 0)
            };
            header.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            header.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var nameLabel = new Label();
            nameLabel.SetBinding(Label.TextProperty, new Binding("ArticleLineType.Name", converter: new LowerCaseStringConverter()));
            nameLabel.Style = GetStyle("LabelBoldStyle");
            header.Children.Add(nameLabel);

            var requiredLabel = new Label();
            Grid.SetColumn(requiredLabel, 1);
            // Translate is a XAML markup extension, so it is called directly here; ProvideValue
            // gets null because no XAML service provider exists in code.
            requiredLabel.Text = (string)((IMarkupExtension)new Translate { Value = "TAKEAWAY_REQUIRED" }).ProvideValue(null);
            requiredLabel.Style = GetStyle("LabelStyle");
            requiredLabel.TextColor = Color.LightGray;
            // Hidden by default; only the trigger below shows it, so a group without IsRequired
            // set never shows the note.
            requiredLabel.IsVisible = false;
            requiredLabel.FontSize = 13;

            // The trigger compares its Value with the bound IsRequired; the string "True" is meant
            // to match a true boolean.
            var requiredTrigger = new DataTrigger(typeof(Label))
            {
                Binding = new Binding("IsRequired"),
                Value = "True"
            };
            requiredTrigger.Setters.Add(new Setter { Property = VisualElement.IsVisibleProperty, Value = true });
            requiredLabel.Triggers.Add(requiredTrigger);
            header.Children.Add(requiredLabel);

            var content = new StackLayout();
            content.Children.Add(header);

            var items = new StackLayout
            {
                Margin = new Thickness(0, 20, 20, 40)
            };
            items.SetBinding(BindableLayout.ItemsSourceProperty, new Binding("OrderedArticleLineItems"));
            BindableLayout.SetItemTemplate(items, new DataTemplate(LoadArticleLineItemTemplate));
            content.Children.Add(items);

            return content;
        }

        /// <summary>
        /// A key in the page's own resources wins over the same key in the application resources.
        /// If neither has it, the indexer throws.
        /// </summary>
        private Style GetStyle(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return (Style)value;

            return (Style)Application.Current.Resources[key];
        }
    }
}
