// Stand-in for ZXing.Net.Mobile.Forms' ZXingBarcodeImageView (no registry serves the package): the
// barcode is encoded with the served ZXing.Net (BarcodeWriterGeneric) into a BitMatrix, kept in
// Matrix; with no image renderer, the view shows the encoded value as its Label content.
using Xamarin.Forms;
using ZXing;
using ZXing.Common;

namespace ZXing.Net.Mobile.Forms
{
    public class ZXingBarcodeImageView : ContentView
    {
        public static readonly BindableProperty BarcodeFormatProperty =
            BindableProperty.Create(nameof(BarcodeFormat), typeof(BarcodeFormat), typeof(ZXingBarcodeImageView), BarcodeFormat.QR_CODE,
                propertyChanged: (bindable, oldValue, newValue) => ((ZXingBarcodeImageView)bindable).Encode());

        public static readonly BindableProperty BarcodeValueProperty =
            BindableProperty.Create(nameof(BarcodeValue), typeof(string), typeof(ZXingBarcodeImageView), null,
                propertyChanged: (bindable, oldValue, newValue) => ((ZXingBarcodeImageView)bindable).Encode());

        public static readonly BindableProperty BarcodeOptionsProperty =
            BindableProperty.Create(nameof(BarcodeOptions), typeof(EncodingOptions), typeof(ZXingBarcodeImageView), null,
                propertyChanged: (bindable, oldValue, newValue) => ((ZXingBarcodeImageView)bindable).Encode());

        private readonly Label _label = new Label();

        public ZXingBarcodeImageView()
        {
            Content = _label;
        }

        public BarcodeFormat BarcodeFormat
        {
            get => (BarcodeFormat)GetValue(BarcodeFormatProperty);
            set => SetValue(BarcodeFormatProperty, value);
        }

        public string BarcodeValue
        {
            get => (string)GetValue(BarcodeValueProperty);
            set => SetValue(BarcodeValueProperty, value);
        }

        public EncodingOptions BarcodeOptions
        {
            get => (EncodingOptions)GetValue(BarcodeOptionsProperty);
            set => SetValue(BarcodeOptionsProperty, value);
        }

        // The encoded barcode (null while there is no value): a module is black where Matrix[x, y].
        public BitMatrix Matrix { get; private set; }

        private void Encode()
        {
            if (string.IsNullOrEmpty(BarcodeValue))
            {
                Matrix = null;
                _label.Text = null;
                return;
            }
            var writer = new BarcodeWriterGeneric { Format = BarcodeFormat, Options = BarcodeOptions ?? new EncodingOptions() };
            Matrix = writer.Encode(BarcodeValue);
            _label.Text = $"{BarcodeFormat} {Matrix.Width}x{Matrix.Height}: {BarcodeValue}";
        }
    }
}
