/*
 * Shows a document chosen by id. PrepareAsync takes the id and title from DocumentArgs, and
 * InitializeAsync loads that document's stream from DocumentService into DocumentStream for the
 * view.
 */
using System.IO;
using System.Threading.Tasks;
using JalsaLio.Mvvm.Base.Entities;
using Galdadex.Mvvm.Entities;

namespace Galdadex.Mvvm
{
    public class DocumentViewModel : JalsaLio.Mvvm.DocumentViewModel
    {
        private Stream _documentStream;
        private string _title;

        public Stream DocumentStream
        {
            get => _documentStream;
            // Only this class and its subclasses can replace the stream; views read it and are
            // notified when it changes.
            protected set
            {
                if (Equals(_documentStream, value))
                {
                    return;
                }
                _documentStream = value;
                RaisePropertyChanged(nameof(DocumentStream));
            }
        }
        
        public string Title
        {
            get => _title;
            set
            {
                if (string.Equals(_title, value, System.StringComparison.Ordinal))
                {
                    return;
                }
                _title = value;
                RaisePropertyChanged(nameof(Title));
            }
        }
        
        public override async Task PrepareAsync(object navigationData)
        {
            await base.PrepareAsync(navigationData);
            // Navigation data of any other type leaves ItemId and Title unchanged.
            if (navigationData is DocumentArgs documentArgs)
            {
                ItemId = documentArgs.Item;
                Title = documentArgs.Title;
            }
        }
        
        public override async Task InitializeAsync()
        {
            await base.InitializeAsync();
            try
            {
                // Relies on ItemId having been set beforehand, as PrepareAsync does. On failure
                // the error is shown and DocumentStream keeps its previous value.
                DocumentStream = await DocumentService.GetStreamById(ItemId);
            }
            catch (System.Exception ex)
            {
                await OnShowError (ex);
            }
        }
    }
}
