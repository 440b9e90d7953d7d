using JalsaLio.Services.Store.Entities;
using Syncfusion.XForms.Border;
using Xamarin.Forms;

namespace Galdadex.Pages.Stores
{
    public partial class StorePage : BasePage
    {
        /// <summary>
        /// Builds one store row; the caller invokes it per row, so every row gets fresh views.
        /// Returns object so it can serve as a DataTemplate factory.
        /// </summary>
        object LoadDataTemplate()
        {
            Grid grid = new Grid {ColumnSpacing = 0};
            grid.ColumnDefinitions.Add(new ColumnDefinition{Width = 40});
            grid.ColumnDefinitions.Add(new ColumnDefinition{Width = GridLength.Star});
            // No column set, so the dot sits in column 0; CornerRadius 5 on a 10x10 border makes
            // it a circle, top margin 6 roughly aligns it with the 18pt text.
            grid.Children.Add(new SfBorder{
                Margin = new Thickness(0,6,0,0),
                WidthRequest = 10,
                HeightRequest = 10,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start,
                BackgroundColor = (Color)Application.Current.Resources["PrimaryColor"],
                CornerRadius = new Thickness(5),
                BorderWidth = 0
            });
            
            Label label = new Label{
                Style = (Style)Application.Current.Resources["LabelStyle"],
                FontSize = 18,
                TextColor = Color.White
            };
            Grid.SetColumn(label, 1);
            // Binding path is relative, so each row's BindingContext must be a StoreInfo.
            label.SetBinding(Label.TextProperty, nameof(StoreInfo.Name));
            grid.Children.Add(label);
            return grid;
        }
    }
}
