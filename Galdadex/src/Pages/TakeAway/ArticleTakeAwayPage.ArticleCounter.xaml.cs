/*
 * Part of the take-away article page that broadcasts the number of ordered article line items and
 * builds the view template for one article line, whose bindings resolve against the ArticleLine
 * set as its binding context.
 */
using JalsaLio.Services.Article.Entities;
using JalsaLio.Services.Ordering.Entities;
using Newtonsoft.Json;
using System.Resources;
using Galdadex.Behaviors;
using Galdadex.Entities;
using Galdadex.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Galdadex.Pages.TakeAway
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [XamlFilePath("Pages/TakeAway/ArticleTakeAwayPage.xaml")]
    public partial class ArticleTakeAwayPage : Extensions.BasePage
    {
        private void RefreshArticlesCounter()
        {
            int articlesCounter = LastChefArticleService.OrderedArticleLineItemsCount();

            // Only subscribers registered under the same message name, with ArticleTakeAwayPage as
            // sender type and int as argument type, receive this count.
            MessagingCenter.Send(this, "ReloadArticles", articlesCounter);
        }

        // Template for one article line: the line type's name and its ordered items.
        private static DataTemplate CreateArticleLineTemplate()
        {
            return new DataTemplate(() =>
            {
                var nameLabel = new Label();
                // The nameof parts build the path "ArticleLineType.Name", so renaming either
                // property keeps the binding path in step.
                nameLabel.SetBinding(Label.TextProperty, nameof(ArticleLine.ArticleLineType) + "." + nameof(ArticleLineType.Name));

                var orderedItemsLayout = new StackLayout();
                orderedItemsLayout.SetBinding(BindableLayout.ItemsSourceProperty, nameof(ArticleLine.OrderedArticleLineItems));

                return new StackLayout
                {
                    Children = { nameLabel, orderedItemsLayout }
                };
            });
        }
    }
}
