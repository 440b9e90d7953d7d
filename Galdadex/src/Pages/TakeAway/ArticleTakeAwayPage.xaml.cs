/*
 * Builds the takeaway dish detail page in code rather than XAML. The view tree is a top bar over a
 * scrolling image, description, attribute icons, option groups, quantity steppers and add buttons,
 * with a cart toast on top. DataTriggers on the current article's IsConfigurable choose which
 * controls show. Attribute icons come from LoadDataTemplate, and option groups from
 * LoadArticleLineTemplate, which nests one row per item built by CreateArticleLineTemplate. The
 * BasePage field is set while the tree is built and is read later, when rows are created, so each
 * row's tap binding can reach the page's view model.
 */
using JalsaLio.Extensions;
using JalsaLio.Services.Article.Entities;
using JalsaLio.Services.ArticleAttribute.Entities;
using FFImageLoading.Forms;
using Galdadex.Components;
using Galdadex.Converters;
using Galdadex.Mvvm.TakeAway;
using Syncfusion.XForms.Buttons;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Galdadex.Pages.TakeAway
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ArticleTakeAwayPage : BasePage
    {
        // The page itself, as the row templates' bindings reach the view model through it.
        private BasePage BasePage;

        /// <summary>
        /// The InitializeComponent called here is the hand-written builder in this file; besides
        /// building the tree, it sets the BasePage field that row templates bind through.
        /// </summary>
        public ArticleTakeAwayPage()
        {
            // Builds the page's controls from its XAML markup; named elements are null before this
            // call.
            this.InitializeComponent();
        }

        // Loaders the page's builder hands to its templates: AttributeImageTemplateLoader builds an
        // attribute image, ArticleLineTemplateLoader an ordered article line; the objects they were
        // created under are kept with them.
        private sealed class AttributeImageTemplateLoader
        {
            /// <summary>
            /// Holds the template followed by the views it sits in, innermost first and ending with
            /// the page: template, attribute stack, inner grid, scroll view, outer grid, page.
            /// </summary>
            internal object[] parentValues;
            /// <summary>
            /// The page whose builder method produces each item's view.
            /// </summary>
            internal ArticleTakeAwayPage root;

            /// <summary>
            /// Each call returns a new CachedImage, so no attribute icons share a view.
            /// </summary>
            internal object LoadDataTemplate() => root.LoadDataTemplate();
        }

        private sealed class ArticleLineTemplateLoader
        {
            /// <summary>
            /// Same innermost-first order as the attribute loader, with the ordered-lines stack and
            /// its grid between the template and the inner grid.
            /// </summary>
            internal object[] parentValues;
            internal ArticleTakeAwayPage root;

            /// <summary>
            /// Returns a whole option group built by LoadArticleLineTemplate, not a single item
            /// row.
            /// </summary>
            internal object LoadDataTemplate() => root.LoadArticleLineTemplate();
        }

        /// <summary>
        /// Serves as the factory of the nested item template in LoadArticleLineTemplate; every call
        /// makes a new DataTemplate and immediately runs it, so each item gets its own grid.
        /// </summary>
        private object LoadArticleLineItemTemplate() => CreateArticleLineTemplate().CreateContent();

        /// <summary>
        /// Row layout: column 0 holds the check image, column 1 the texts; rows hold name,
        /// description and divider.
        /// </summary>
        private DataTemplate CreateArticleLineTemplate()
        {
            return new DataTemplate(() =>
            {
                var grid = new Grid();
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(36) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                // A 1-unit row holds the divider line under the description.
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1) });

                // Every row creates its own recognizer, so a tap is tied to that row's item.
                var tap = new TapGestureRecognizer();
                // The command is looked up on the page's binding context, not the row's, because
                // each row's context is its own item.
                tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.TapArticleLine", source: BasePage));
                // Passes the row's own item as the parameter, so the command learns which dish was
                // tapped.
                tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                grid.GestureRecognizers.Add(tap);

                var checkbox = new Image
                {
                    HeightRequest = 30,
                    WidthRequest = 22,
                    Aspect = Aspect.Fill,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Start,
                    Source = "round_checkbox.png"
                };
                // Spanning all three rows keeps the checkbox in the 36-unit column beside name,
                // description and divider, so the row height follows the text.
                Grid.SetRowSpan(checkbox, 3);
                // Added before the checkmark, so the checkmark draws over it.
                grid.Children.Add(checkbox);

                var checkmark = new Image
                {
                    Margin = new Thickness(8, 6, 0, 3),
                    WidthRequest = 16,
                    HeightRequest = 12,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Start,
                    IsVisible = false,
                    Source = "checkmark.png"
                };
                // The checkmark is laid over the checkbox in the same cell; its 8,6 margin places
                // the 16x12 mark inside the 22x30 box, and it must be added after the checkbox to
                // draw on top.
                Grid.SetRowSpan(checkmark, 3);
                // The trigger compares against the string "True", which matches a bool IsSelected
                // through value conversion; while IsSelected is false the checkmark keeps its
                // default IsVisible false.
                var selectedTrigger = new DataTrigger(typeof(Image))
                {
                    Binding = new Binding("IsSelected"),
                    Value = "True"
                };
                selectedTrigger.Setters.Add(new Setter { Property = VisualElement.IsVisibleProperty, Value = true });
                checkmark.Triggers.Add(selectedTrigger);
                // The checkmark comes into view only when the row item's IsSelected becomes true.
                grid.Children.Add(checkmark);

                // Goes in the default row 0, next to the check image.
                var nameLabel = new Label();
                Grid.SetColumn(nameLabel, 1);
                nameLabel.SetBinding(Label.TextProperty, new Binding("Article.Name"));
                nameLabel.Style = FindStyle("LabelStyle");
                // A FontSize set on the label itself takes precedence over any font size in the
                // style.
                nameLabel.FontSize = 15;
                grid.Children.Add(nameLabel);

                var descriptionLabel = new Label();
                Grid.SetColumn(descriptionLabel, 1);
                Grid.SetRow(descriptionLabel, 1);
                descriptionLabel.SetBinding(Label.TextProperty, new Binding("Article.Description"));
                descriptionLabel.Style = FindStyle("LabelStyle");
                descriptionLabel.FontSize = 14;
                descriptionLabel.TextColor = Color.LightGray;
                grid.Children.Add(descriptionLabel);

                // Fills the 1-unit row in the text column only, so the line does not run under the
                // check image.
                var divider = new BoxView { BackgroundColor = Color.LightGray };
                Grid.SetColumn(divider, 1);
                Grid.SetRow(divider, 2);
                grid.Children.Add(divider);

                return grid;
            });
        }

        /// <summary>
        /// Page resources win over application resources; returns null when the key is absent or
        /// not a Style, which leaves the label with its default style.
        /// </summary>
        private Style FindStyle(string key)
        {
            // A page-level entry that is not a Style yields null here, without falling back to the
            // application resources.
            if (Resources != null && Resources.TryGetValue(key, out var localStyle))
                return localStyle as Style;
            // If there is no current Application, the null-conditional check skips this lookup and
            // the method returns null.
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out var appStyle))
                return appStyle as Style;
            return null;
        }

        /// <summary>
        /// Builds the view tree in code; configurable and plain dishes share grid rows, so
        /// DataTriggers on IsConfigurable decide which controls show.
        /// </summary>
        private void InitializeComponent()
        {
            this.BasePage = this;

            this.BackgroundColor = (Color)Application.Current.Resources["PageBackgroundColor"];

            this.SetValue(AutoWireViewModelProperty, true);

            this.SetBinding(IsLoadingVisibleProperty,
                new Binding(nameof(ArticleTakeAwayViewModel.IsLoading)));

            this.Title = (string)new Translate { Value = "TAKEAWAY_CATALOG_TITLE" }.ProvideValue(null);

            Grid stackLayout = new Grid();
            stackLayout.RowSpacing = 0;

            RowDefinition row1a = new RowDefinition();
            row1a.Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("Auto");
            stackLayout.RowDefinitions.Add(row1a);

            RowDefinition row1b = new RowDefinition();
            row1b.Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("*");
            stackLayout.RowDefinitions.Add(row1b);

            // first
            Components.TakeAway.TopBar topBar = new Components.TakeAway.TopBar();
            topBar.SetBinding(IsVisibleProperty, new Binding("FromCatalog"));
            topBar.SetBinding(Components.TakeAway.TopBar.TitleProperty, new Binding("TakeAwaySession.CurrentArticle.Name", converter: new LowerCaseStringConverter()));
            topBar.SetBinding(Components.TakeAway.TopBar.CartCommandProperty, new Binding("OpenCart"));
            topBar.SetBinding(Components.TakeAway.TopBar.BadgeProperty, new Binding("TakeAwaySession.CartCounter", converter: new CartBadgeConverter()));
                        
            stackLayout.Children.Add(topBar);

            ScrollView scrollView = new ScrollView();
            scrollView.SetValue(Grid.RowProperty, 1);
            scrollView.BackgroundColor = (Color)Application.Current.Resources["PageBackgroundColor"];

            Grid row2grid = new Grid();

            RowDefinition row2a = new RowDefinition();
            row2a.Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("320");
            row2grid.RowDefinitions.Add(row2a);

            RowDefinition row2b = new RowDefinition();
            row2b.Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("Auto");
            row2grid.RowDefinitions.Add(row2b);

            RowDefinition row2c = new RowDefinition();
            row2c.Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("25");
            row2grid.RowDefinitions.Add(row2c);

            RowDefinition row2d = new RowDefinition();
            row2d.Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("Auto");
            row2grid.RowDefinitions.Add(row2d);

            RowDefinition row2e = new RowDefinition();
            row2e.Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("Auto");
            row2grid.RowDefinitions.Add(row2e);

            RowDefinition row2f = new RowDefinition();
            row2f.Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("Auto");
            row2grid.RowDefinitions.Add(row2f);

            RowDefinition row2g = new RowDefinition();
            row2g.Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("Auto");
            row2grid.RowDefinitions.Add(row2g);

            CachedImage image = new CachedImage();
            image.SetValue(Grid.RowProperty, 0);
            image.SetBinding(CachedImage.SourceProperty,
                new Binding(path: "TakeAwaySession.CurrentArticle.MainDocument.FileId", 
                    converter: new DocumentImageSquaredConverter(), 
                    converterParameter: "320"));

            row2grid.Children.Add(image);

            Label articleText = new Label();
            articleText.SetValue(Grid.RowProperty, 1);
            articleText.SetValue(View.MarginProperty, new Thickness(20, 10));
            articleText.Style = (Style)Xamarin.Forms.Application.Current.Resources["LabelStyle"];
            articleText.SetBinding(Label.TextProperty, 
                new Binding("TakeAwaySession.CurrentArticle.Description", 
                    converter: new LowerCaseStringConverter()));

            row2grid.Children.Add(articleText);

            StackLayout articleAttributesSession = new StackLayout();

            articleAttributesSession.SetValue(Grid.RowProperty, 2);
            articleAttributesSession.SetValue(View.MarginProperty, new Thickness(20, 0));
            articleAttributesSession.SetValue(StackLayout.OrientationProperty, StackOrientation.Horizontal);

            ArticleAttributeConverter articleAttributeConverter = new ArticleAttributeConverter();
            articleAttributeConverter.SetBinding(ArticleAttributeConverter.ArticleAttributesProperty,
                new Binding("BindingContext.ArticleAttributes", source: this));

            articleAttributesSession.SetBinding(
                BindableLayout.ItemsSourceProperty, 
                new Binding(
                    path: "TakeAwaySession.CurrentArticle.ArticleArticleAttributes", 
                    converter: articleAttributeConverter));

            DataTemplate articleAttributeTemplate = new DataTemplate();
            AttributeImageTemplateLoader articleAttributeTemplateLoader = new AttributeImageTemplateLoader();
            articleAttributeTemplateLoader.parentValues = new object[] { articleAttributeTemplate, articleAttributesSession, row2grid, scrollView, stackLayout, this };
            articleAttributeTemplateLoader.root = this;
            ((Xamarin.Forms.Internals.IDataTemplate)articleAttributeTemplate).LoadTemplate = articleAttributeTemplateLoader.LoadDataTemplate;

            articleAttributesSession.SetValue(BindableLayout.ItemTemplateProperty, articleAttributeTemplate);

            row2grid.Children.Add(articleAttributesSession);

            // ordered lines section
            Grid orderedLinesGrid = new Grid();
            orderedLinesGrid.SetValue(Grid.RowProperty, 3);
            orderedLinesGrid.SetValue(View.VerticalOptionsProperty, LayoutOptions.End);
            orderedLinesGrid.SetValue(
                VisualElement.IsVisibleProperty,
                new VisualElement.VisibilityConverter().ConvertFromInvariantString("False"));
            orderedLinesGrid.SetValue(View.MarginProperty, new Thickness(0, 20));

            DataTrigger orderedLinesTrigger = new DataTrigger(typeof(Grid))
            {
                Binding = new Binding("TakeAwaySession.CurrentArticle.IsConfigurable"),
                Value = "True",
                Setters =
                        {
                                new Setter
                                {
                                    Property = VisualElement.IsVisibleProperty,
                                    // convert string to bool value
                                    Value = new VisualElement.VisibilityConverter().ConvertFromInvariantString("True")
                                }
                        }
            };
            orderedLinesGrid.Triggers.Add(orderedLinesTrigger);

            StackLayout orderedLines = new StackLayout();
            orderedLines.SetBinding(BindableLayout.ItemsSourceProperty,
                new Binding("TakeAwaySession.CurrentArticle.OrderedArticleLine"));

            DataTemplate orderedLineTemplate = new DataTemplate();
            ArticleLineTemplateLoader orderedLineTemplateLoader = new ArticleLineTemplateLoader();
            orderedLineTemplateLoader.parentValues = new object[] { orderedLineTemplate, orderedLines, orderedLinesGrid, row2grid, scrollView, stackLayout, this };
            orderedLineTemplateLoader.root = this;
            ((Xamarin.Forms.Internals.IDataTemplate)orderedLineTemplate).LoadTemplate = orderedLineTemplateLoader.LoadDataTemplate;

            orderedLines.SetValue(BindableLayout.ItemTemplateProperty, orderedLineTemplate);

            orderedLinesGrid.Children.Add(orderedLines);

            row2grid.Children.Add(orderedLinesGrid);

            NumericUpDownView numericUpDownComponent = new NumericUpDownView();
            numericUpDownComponent.SetValue(Grid.RowProperty, 4);
            numericUpDownComponent.SetValue(View.MarginProperty, new Thickness(20, 0, 20, 20));
            numericUpDownComponent.SetValue(VisualElement.WidthRequestProperty, 120d);

            numericUpDownComponent.SetValue(NumericUpDownView.ValueFontSizeProperty, 22d);
            numericUpDownComponent.SetValue(NumericUpDownView.ButtonFontSizeProperty, 22d);
            numericUpDownComponent.SetValue(NumericUpDownView.ButtonSizeProperty, 30);
            numericUpDownComponent.HorizontalOptions = LayoutOptions.Start;
            numericUpDownComponent.SetValue(
                VisualElement.IsVisibleProperty,
                new VisualElement.VisibilityConverter().ConvertFromInvariantString("False"));
            numericUpDownComponent.SetValue(NumericUpDownView.MinValueProperty, 1);
            numericUpDownComponent.SetBinding(NumericUpDownView.CommandArgumentProperty, "TakeAwaySession.CurrentArticle");
            numericUpDownComponent.SetBinding(NumericUpDownView.AddCommandProperty, "ConfigurableArticleIncrease");
            numericUpDownComponent.SetBinding(NumericUpDownView.RemoveCommandProperty, "ConfigurableArticleDecrease");
            numericUpDownComponent.SetBinding(NumericUpDownView.ValueProperty, "ConfigurableQuantity");

            DataTrigger dtAdd1 = new DataTrigger(typeof(NumericUpDownView))
            {
                Binding = new Binding("TakeAwaySession.CurrentArticle.IsConfigurable"),
                Value = "True",
                Setters =
                        {
                                new Setter
                                {
                                    Property = VisualElement.IsVisibleProperty,
                                    // convert string to bool value
                                    Value = new VisualElement.VisibilityConverter().ConvertFromInvariantString("True")
                                }
                        }
            };
            numericUpDownComponent.Triggers.Add(dtAdd1);

            row2grid.Children.Add(numericUpDownComponent);

            // downwards butoon section
            Label priceLabel = new Label();
            priceLabel.SetValue(Grid.RowProperty, 4);
            priceLabel.SetValue(View.MarginProperty, new Thickness(20, 0, 20, 20));

            priceLabel.Style = (Style)Xamarin.Forms.Application.Current.Resources["LabelBoldStyle"];
            priceLabel.SetValue(Label.LineBreakModeProperty, LineBreakMode.TailTruncation);
            priceLabel.SetValue(Label.FontSizeProperty, 22d);
            priceLabel.SetValue(View.HorizontalOptionsProperty, LayoutOptions.End);
            priceLabel.SetValue(Label.HorizontalTextAlignmentProperty, new TextAlignmentConverter().ConvertFromInvariantString("End"));
            priceLabel.SetValue(
                        VisualElement.IsVisibleProperty,
                        new VisualElement.VisibilityConverter().ConvertFromInvariantString("False"));
            priceLabel.SetBinding(Label.TextProperty,
                                    new Binding(
                                        path: "ConfigurablePrice",
                                        stringFormat: "{0:N}€"));

            DataTrigger dtPriceLabel = new DataTrigger(typeof(Label))
            {
                Binding = new Binding("TakeAwaySession.CurrentArticle.IsConfigurable"),
                Value = "True",
                Setters =
                        {
                                new Setter
                                {
                                    Property = VisualElement.IsVisibleProperty,
                                    // convert string to bool value
                                    Value = new VisualElement.VisibilityConverter().ConvertFromInvariantString("True")
                                }
                        }
            };
            priceLabel.Triggers.Add(dtPriceLabel);

            row2grid.Children.Add(priceLabel);
            
            // downwards section
            Grid actionButtons = new Grid();

            actionButtons.SetValue(Grid.RowProperty, 5);
            actionButtons.SetValue(View.VerticalOptionsProperty, LayoutOptions.End);
            actionButtons.SetValue(View.IsVisibleProperty,
                new VisualElement.VisibilityConverter().ConvertFromInvariantString("False"));
            actionButtons.SetValue(View.MarginProperty, new Thickness(0, 20));

            DataTrigger dtButton = new DataTrigger(typeof(Grid))
            {
                Binding = new Binding("TakeAwaySession.CurrentArticle.IsConfigurable"),
                Value = "True",
                Setters =
                        {
                                new Setter
                                {
                                    Property = VisualElement.IsVisibleProperty,
                                    // convert string to bool value
                                    Value = new VisualElement.VisibilityConverter().ConvertFromInvariantString("True")
                                }
                        }
            };
            actionButtons.Triggers.Add(dtButton);

            ColumnDefinition column1 = new ColumnDefinition();
            column1.SetValue(ColumnDefinition.WidthProperty, new GridLengthTypeConverter().ConvertFromInvariantString("7*"));

            actionButtons.ColumnDefinitions.Add(column1);

            ColumnDefinition column2 = new ColumnDefinition();
            column2.SetValue(ColumnDefinition.WidthProperty, new GridLengthTypeConverter().ConvertFromInvariantString("3*"));

            actionButtons.ColumnDefinitions.Add(column2);

            SfButton sfButtonAdd = new SfButton();
            sfButtonAdd.Style = (Style)Xamarin.Forms.Application.Current.Resources["ButtonLeftStyle"];
            sfButtonAdd.SetBinding(SfButton.CommandProperty, "ConfigurableArticleAdd");

            sfButtonAdd.SetBinding(SfButton.CommandParameterProperty,
                new Binding("TakeAwaySession.CurrentArticle"));
            sfButtonAdd.Text = (string)new Translate { Value = "TAKEAWAY_ADD_TO_CART" }.ProvideValue(null);

            actionButtons.Children.Add(sfButtonAdd);

            row2grid.Children.Add(actionButtons);

            // downwards section 2
            Grid actionButtons2 = new Grid();
            actionButtons2.SetValue(Grid.RowProperty, 3);
            actionButtons2.SetValue(View.VerticalOptionsProperty, LayoutOptions.End);
            actionButtons2.SetValue(View.IsVisibleProperty,
                new VisualElement.VisibilityConverter().ConvertFromInvariantString("False"));
            actionButtons2.SetValue(View.MarginProperty, new Thickness(0, 20));

            DataTrigger actionButtons2Trigger = new DataTrigger(typeof(Grid))
            {
                Binding = new Binding("TakeAwaySession.CurrentArticle.IsConfigurable"),
                Value = "False",
                Setters =
                        {
                                new Setter
                                {
                                    Property = VisualElement.IsVisibleProperty,
                                    // convert string to bool value
                                    Value = new VisualElement.VisibilityConverter().ConvertFromInvariantString("True")
                                }
                        }
            };
            actionButtons2.Triggers.Add(actionButtons2Trigger);

            ColumnDefinition column12 = new ColumnDefinition();
            column12.SetValue(ColumnDefinition.WidthProperty, new GridLengthTypeConverter().ConvertFromInvariantString("7*"));

            actionButtons2.ColumnDefinitions.Add(column12);

            ColumnDefinition column22 = new ColumnDefinition();
            column22.SetValue(ColumnDefinition.WidthProperty, new GridLengthTypeConverter().ConvertFromInvariantString("3*"));

            actionButtons2.ColumnDefinitions.Add(column22);

            SfButton sfButtonAdd2 = new SfButton();
            sfButtonAdd2.Style = (Style)Xamarin.Forms.Application.Current.Resources["ButtonLeftStyle"];
            sfButtonAdd2.SetBinding(SfButton.CommandProperty, "ArticleAdd");

            sfButtonAdd2.SetBinding(SfButton.CommandParameterProperty,
                new Binding("TakeAwaySession.CurrentArticle"));
            sfButtonAdd2.Text = "aggiungi al carrello";

            actionButtons2.Children.Add(sfButtonAdd2);

            row2grid.Children.Add(actionButtons2);

            NumericUpDownView numericUpDown2 = new NumericUpDownView();
            numericUpDown2.SetValue(Grid.RowProperty, 4);
            numericUpDown2.SetValue(View.MarginProperty, new Thickness(20, 0, 20, 20));
            numericUpDown2.SetValue(VisualElement.WidthRequestProperty, 120d);
            
            numericUpDown2.SetValue(NumericUpDownView.ValueFontSizeProperty, 22d);
            numericUpDown2.SetValue(NumericUpDownView.ButtonFontSizeProperty, 22d);
            numericUpDown2.SetValue(NumericUpDownView.ButtonSizeProperty, 30);
            numericUpDown2.HorizontalOptions = LayoutOptions.Start;
            numericUpDown2.SetValue(
                VisualElement.IsVisibleProperty,
                new VisualElement.VisibilityConverter().ConvertFromInvariantString("False"));
            numericUpDown2.SetBinding(NumericUpDownView.CommandArgumentProperty, "TakeAwaySession.CurrentArticle");
            numericUpDown2.SetBinding(NumericUpDownView.AddCommandProperty, "ArticleAdd");
            numericUpDown2.SetBinding(NumericUpDownView.RemoveCommandProperty, "ArticleRemove");
            numericUpDown2.SetBinding(NumericUpDownView.ValueProperty, "TakeAwaySession.CurrentArticle.Quantity");

            DataTrigger numericUpDown2Trigger = new DataTrigger(typeof(NumericUpDownView))
            {
                Binding = new Binding("TakeAwaySession.CurrentArticle.IsConfigurable"),
                Value = "False",
                Setters =
                        {
                                new Setter
                                {
                                    Property = VisualElement.IsVisibleProperty,
                                    // convert string to bool value
                                    Value = new VisualElement.VisibilityConverter().ConvertFromInvariantString("True")
                                }
                        }
            };
            numericUpDown2.Triggers.Add(numericUpDown2Trigger);

            row2grid.Children.Add(numericUpDown2);

            scrollView.Content = row2grid;

            stackLayout.Children.Add(scrollView);

            // toast
            Syncfusion.XForms.Border.SfBorder toast = new Syncfusion.XForms.Border.SfBorder();
            toast.SetValue(Grid.RowProperty, 1);
            toast.SetValue(View.MarginProperty, new Thickness(0, 20, 0, 0));
            toast.SetValue(View.VerticalOptionsProperty, LayoutOptions.Start);
            toast.SetValue(View.HorizontalOptionsProperty, LayoutOptions.Center);
            toast.SetValue(WidthRequestProperty, 120d);
            toast.SetValue(HeightRequestProperty, 30d);
            toast.SetValue(Syncfusion.XForms.Border.SfBorder.CornerRadiusProperty, new Thickness(15));
            toast.SetValue(Syncfusion.XForms.Border.SfBorder.BackgroundColorProperty, Color.White);
            toast.SetBinding(IsVisibleProperty, new Binding(path: "CartToastIsVisible"));

            toast.SetValue(Syncfusion.XForms.Border.SfBorder.BorderWidthProperty, (double)0);

            Label cartToastLabel = new Label();
            cartToastLabel.Style = (Style)Xamarin.Forms.Application.Current.Resources["LabelBoldStyle"];
            cartToastLabel.SetValue(Label.TextColorProperty, new Color(0.003921568859368563, 0.007843137718737125, 0.01568627543747425, 1));
            cartToastLabel.SetValue(Label.VerticalTextAlignmentProperty, new TextAlignmentConverter().ConvertFromInvariantString("Center"));
            cartToastLabel.SetValue(Label.HorizontalTextAlignmentProperty, new TextAlignmentConverter().ConvertFromInvariantString("Center"));
            cartToastLabel.Text = (string)new Translate { Value = "CART_TOAST_MESSAGE" }.ProvideValue(null);

            toast.SetValue(ContentView.ContentProperty, cartToastLabel);

            stackLayout.Children.Add(toast);

            this.Content = stackLayout;
        }

        /// <summary>
        /// Builds one attribute icon; AspectFit keeps the whole icon visible, and parameter "25"
        /// matches the 25-unit row the attribute strip occupies.
        /// </summary>
        private object LoadDataTemplate()
        {
            var image = new FFImageLoading.Forms.CachedImage
            {
                Aspect = Aspect.AspectFit
            };
            image.SetBinding(FFImageLoading.Forms.CachedImage.SourceProperty,
                new Binding(nameof(ArticleAttribute.FileId),
                    converter: new Converters.DocumentImageHeightConverter(),
                    converterParameter: "25"));
            return image;
        }

        /// <summary>
        /// Builds the view for one option group: a lower-case name and the "required" note, with
        /// the group's ordered items listed below.
        /// </summary>
        private object LoadArticleLineTemplate()
        {
            // The name fills the star column and the required note sits in the auto-sized column
            // at the right edge.
            var header = new Grid
            {
                Margin = new Thickness(20, 0)
            };
            header.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            header.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var nameLabel = new Label();
            nameLabel.SetBinding(Label.TextProperty, new Binding("ArticleLineType.Name", converter: new LowerCaseStringConverter()));
            // GetStyle throws when neither dictionary has the key, so a missing LabelBoldStyle
            // fails when the group view is built.
            nameLabel.Style = GetStyle("LabelBoldStyle");
            header.Children.Add(nameLabel);

            var requiredLabel = new Label();
            Grid.SetColumn(requiredLabel, 1);
            // Translate is a XAML markup extension, so it is called directly here; ProvideValue
            // gets null because no XAML service provider exists in code.
            requiredLabel.Text = (string)new Translate { Value = "TAKEAWAY_REQUIRED" }.ProvideValue(null);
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

            // Stacks the header above the group's item list.
            var content = new StackLayout();
            content.Children.Add(header);

            var items = new StackLayout
            {
                Margin = new Thickness(0, 20, 20, 40)
            };
            // Each entry of the group's OrderedArticleLineItems becomes one row, whose
            // BindingContext must expose IsSelected and Article.
            items.SetBinding(BindableLayout.ItemsSourceProperty, new Binding("OrderedArticleLineItems"));
            // The factory is invoked once per item, giving each row fresh views.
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
            // Unlike FindStyle, a non-Style value under the key throws an InvalidCastException
            // here.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return (Style)value;

            // With no current Application this throws a NullReferenceException before the key is
            // looked up.
            return (Style)Application.Current.Resources[key];
        }
    }
}
