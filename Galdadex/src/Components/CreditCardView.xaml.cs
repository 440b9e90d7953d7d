/*
 * Shows a payment card as a Xamarin.Forms view with a bindable Card property. Its child elements
 * bind to the view itself. Any change to Card raises a notification for CardBackground, an image
 * name derived from the card type. The view's height is fixed at construction from the main page
 * width.
 */
using JalsaLio.Services.PaymentCard.Entities;
using Xamarin.Forms;

namespace Galdadex.Components
{
    public partial class CreditCardView : ContentView
    {
        public CreditCardView()
        {
            InitializeComponent();
            // The view itself is the binding context, so child bindings resolve against Card and
            // CardBackground here rather than an inherited context.
            CardDescription.BindingContext = this;
            CardNumber.BindingContext = this;
            CardHolderName.BindingContext = this;
            CardImage.BindingContext = this;
            CardPrefix.BindingContext = this;
            BackgroundImage.BindingContext = this;
            
            // Height is 60% of the page width minus 40. For example, width 400 gives 216. This
            // needs MainPage set beforehand, and the width is read only once.
            HeightRequest = (Application.Current.MainPage.Width - 40) * 0.6;
            MinimumHeightRequest = HeightRequest;
        }

        public static readonly BindableProperty CardProperty = BindableProperty.Create(
            propertyName: "Card",
            returnType: typeof(CustomerCard),
            declaringType: typeof(CreditCardView),
            defaultValue: null,
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: OnCardPropertyChanged);

        /// <summary>
        /// Values set through bindings call SetValue without passing through the Card setter, so
        /// this callback keeps CardBackground in step for those changes too.
        /// </summary>
        private static void OnCardPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((CreditCardView)bindable).OnPropertyChanged(nameof(CardBackground));
        }

        public CustomerCard Card
        {
            get { return (CustomerCard)GetValue(CardProperty); }
            set
            {
                // Assigning an equal card raises no notifications.
                if (Equals(this.Card, value))
                {
                    return;
                }

                SetValue(CardProperty, value);
                OnPropertyChanged(nameof(CardBackground));
                OnPropertyChanged(nameof(Card));
            }
        }

        public string CardBackground
        {
            // A Mastercard gets creditcard3.png. Any other type, or a null card, gets
            // creditcard5.png.
            get { return Card?.CardType == CustomerCard.CardTypeEnum.Mastercard ? "creditcard3.png" : "creditcard5.png"; }
        }
    }
}
