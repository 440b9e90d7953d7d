/*
 * Turns an article's list of attribute links into the full attribute records those links point to,
 * and sorts them by their Order value. The lookup list is a bindable property, so XAML can bind it
 * on the converter itself. Convert reads that list on every call, so the converter has to be given
 * the list before it can return anything. ConvertBack returns null.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using JalsaLio.Services.ArticleAttribute.Entities;
using Xamarin.Forms;

namespace Galdadex.Converters
{
    public class ArticleAttributeConverter : BindableObject, IValueConverter
    {
        public static readonly BindableProperty ArticleAttributesProperty = BindableProperty.Create(nameof(ArticleAttributes), typeof(IEnumerable<ArticleAttribute>), typeof(ArticleAttributeConverter));
        public IEnumerable<ArticleAttribute> ArticleAttributes
        {
            get { return (IEnumerable<ArticleAttribute>) GetValue(ArticleAttributesProperty); }
            set
            {
                // Setting an equal value returns early, so no SetValue and no change notification
                // happen.
                if (Equals(ArticleAttributes, value))
                {
                    return;
                }

                SetValue(ArticleAttributesProperty, value);
                OnPropertyChanged();
            }
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var result = new List<ArticleAttribute>();

            // A value that is not a List of link records, or a lookup list that is not set, gives
            // an empty list rather than null.
            if (!(value is List<JalsaLio.Services.Article.Entities.ArticleArticleAttribute> articleAttributes) || ArticleAttributes == null)
            {
                return result;
            }

            foreach (var articleArticleAttribute in articleAttributes)
            {
                // For each link, this takes the first attribute with the same id. A link with no
                // match is skipped, and links that repeat an id add that attribute again.
                var ingredients = ArticleAttributes.FirstOrDefault(x => x.ArticleAttributeId == articleArticleAttribute.ArticleAttributeId);

                if (ingredients != null)
                {
                    result.Add(ingredients);
                }
            }

            // The sort is ascending and stable, so attributes with equal Order keep the order of
            // their links.
            return result.OrderBy(x => x.Order).ToList();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
