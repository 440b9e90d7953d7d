/*
 * Builds a support request from a subject, a message, a contact-me flag and up to two photos
 * picked from the gallery, then sends it. Send is enabled only while the subject and message are
 * both non-empty. AttachPhoto is enabled only while fewer than two photos are attached. Photos
 * stay as MediaFile objects until sending, when each one is read into memory and encoded as a
 * "filename,base64" string. Subclasses react to a successful send by overriding Sent.
 */
using JalsaLio.Mvvm.Base;
using JalsaLio.Services;
using JalsaLio.Services.Customer;
using JalsaLio.Services.Customer.Entities;
using Plugin.Media;
using Plugin.Media.Abstractions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace JalsaLio.Mvvm
{
    public class SupportViewModel : BaseViewModel
    {
        #region Services

        protected CustomerService CustomerService { get; }

        #endregion

        #region Commands & Props

        private string _subject;
        public string Subject
        {
            get => _subject; set
            {
                if (string.Equals(_subject, value)) return;
                _subject = value;
                RaisePropertyChanged(nameof(Subject));
            }
        }

        private string _message;
        public string Message
        {
            get => _message; set
            {
                if (string.Equals(_message, value)) return;
                _message = value;
                RaisePropertyChanged(nameof(Message));
            }
        }

        private bool _contactMe;
        public bool ContactMe
        {
            get => _contactMe; set
            {
                if (_contactMe == value) return;
                _contactMe = value;
                RaisePropertyChanged(nameof(ContactMe));
            }
        }

        /// <summary>
        /// Changes to this collection do not raise the view model's PropertyChanged, so AttachPhoto
        /// is refreshed explicitly after each add or remove.
        /// </summary>
        public ObservableCollection<MediaFile> MediaFiles { get; } = new ObservableCollection<MediaFile>();


        #endregion

        #region Custom Events
        public virtual Task Sent() { return Task.CompletedTask; }
        #endregion

        #region Initialization

        public SupportViewModel()
        {
            CustomerService = DependencyService.Resolve<CustomerService>();
            AttachPhoto = new Command(async () => await DoAttachPhoto(), CanDoAttachPhoto);
            RemovePhoto = new Command<MediaFile>(DoRemovePhoto);
            Send = new Command(async () => await DoSend(), CanDoSend);

            // Every raised property change, including IsLoading, re-evaluates Send. This is how
            // edits to Subject and Message enable or disable it.
            this.PropertyChanged += OnBasePropertyChanged;
        }

        private void OnBasePropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            (Send as Command).ChangeCanExecute();
        }

        /// <summary>
        /// The media plugin is initialized before the base initialization and before any photo can
        /// be picked.
        /// </summary>
        public override async Task InitializeAsync()
        {
            await CrossMedia.Current.Initialize();
            await base.InitializeAsync();
        }


        #endregion

        #region Actions

        public ICommand AttachPhoto { get; }

        public ICommand RemovePhoto { get; }

        public ICommand Send { get; }


        /// <summary>
        /// Removing a photo can bring the count below two, which re-enables AttachPhoto.
        /// </summary>
        private void DoRemovePhoto(MediaFile mediaFile)
        {
            MediaFiles.Remove(mediaFile);
            (AttachPhoto as Command).ChangeCanExecute();
        }

        private async Task DoAttachPhoto()
        {
            // On devices that cannot pick photos an alert is shown and the method returns before
            // IsLoading is touched.
            if (!CrossMedia.Current.IsPickPhotoSupported)
            {
                await AlertService.Show(AlertType.Error, Session.GetLabel("SUPPORT_NOT_SUPPORTED", null), null);
                return;
            }
            IsLoading = true;

            try
            {
                // Metadata is dropped and the photo is scaled so that neither side exceeds 1024
                // pixels, which limits the base64 payload.
                var media = await CrossMedia.Current.PickPhotoAsync(new PickMediaOptions { SaveMetaData = false, MaxWidthHeight = 1024, PhotoSize = PhotoSize.MaxWidthHeight });
                // A null result adds nothing and leaves the command state unchanged.
                if (media != null)
                {
                    MediaFiles.Add(media);
                    (AttachPhoto as Command).ChangeCanExecute();
                }
                IsLoading = false;
            }
            catch (Exception ex)
            {
                IsLoading = false;
                await OnShowError(ex);
            }
        }
        /// <summary>
        /// With two photos attached, 2 &lt; 2 is false, so a third cannot be added.
        /// </summary>
        private bool CanDoAttachPhoto() => MediaFiles.Count < 2;

        /// <summary>
        /// Each photo is fully buffered with its rotation applied. For example, a file at a path
        /// ending in IMG_1.jpg becomes "IMG_1.jpg," followed by its base64 text. The photos remain
        /// in MediaFiles after sending.
        /// </summary>
        private async Task DoSend()
        {
            IsLoading = true;
            try
            {
                List<string> images = new List<string>();

                foreach (var media in MediaFiles)
                {
                    var filename = Path.GetFileName(media.Path);
                    byte[] data;
                    using (var memoryStream = new MemoryStream())
                    {
                         await media.GetStreamWithImageRotatedForExternalStorage().CopyToAsync(memoryStream);
                        data = memoryStream.ToArray();
                       
                    }

                    string file = Convert.ToBase64String(data);
                    images.Add(filename + "," + file);
                }


                await CustomerService.AskSupport(
                    new SupportRequest()
                    {
                        Subject = Subject,
                        Message = Message,
                        CallMe = ContactMe,
                        ImageList = images
                    });
                IsLoading = false;
                await Sent();
            }
            catch (Exception ex)
            {
                IsLoading = false;
                await OnShowError(ex);
            }
        }

        /// <summary>
        /// Both fields are checked only for null or empty, so whitespace-only text still enables
        /// Send.
        /// </summary>
        private bool CanDoSend() => !String.IsNullOrEmpty(Subject) && !String.IsNullOrEmpty(Message);

        #endregion




    }
}
