// Stand-in for Syncfusion's SfPdfViewer (Syncfusion.SfPdfViewer.XForms): a ContentView holding the
// InputFileStream it is given and showing that a document of N bytes is open; rendering PDF pages
// is a renderer's work and is not rebuilt.
using System.IO;
using Xamarin.Forms;

namespace Syncfusion.SfPdfViewer.XForms
{
    public class SfPdfViewer : ContentView
    {
        public static readonly BindableProperty InputFileStreamProperty =
            BindableProperty.Create(nameof(InputFileStream), typeof(Stream), typeof(SfPdfViewer), null,
                propertyChanged: (b, o, n) => ((SfPdfViewer)b).Load((Stream)n));

        private readonly Label _status = new Label();

        public SfPdfViewer()
        {
            Content = _status;
        }

        public Stream InputFileStream
        {
            get => (Stream)GetValue(InputFileStreamProperty);
            set => SetValue(InputFileStreamProperty, value);
        }

        public bool IsToolbarVisible { get; set; } = true;

        private void Load(Stream stream)
        {
            if (stream == null)
            {
                _status.Text = null;
                return;
            }
            long length;
            if (stream.CanSeek)
                length = stream.Length;
            else
            {
                var copy = new MemoryStream();
                stream.CopyTo(copy);
                length = copy.Length;
            }
            _status.Text = $"Document of {length} bytes";
        }
    }
}
