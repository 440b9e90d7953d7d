using JalsaLio.Mvvm.Base;
using JalsaLio.Services.Content;
using JalsaLio.Services.Content.Entities;
using Xamarin.Forms;

namespace JalsaLio.Mvvm.Contents
{
    /// <summary>
    /// Base for content list screens; subclasses choose the contents through ContentService.
    /// </summary>
    public abstract class ContentsViewModel : BaseListViewModel<Content>
    {
        public ContentsViewModel()
        {
            ContentService = DependencyService.Resolve<ContentService>();
        }

        protected ContentService ContentService { get; }
    }
}
