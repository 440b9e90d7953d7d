/*
 * Adds web-view loading state to the survey page. WebView navigation events toggle IsWebLoading,
 * and IsAllLoading combines it with the base IsLoading. A page whose URL contains a set path is
 * zoomed out by script.
 */
using System;
using Xamarin.Forms;

namespace Galdadex.Mvvm
{
    public class SurveyViewModel : JalsaLio.Mvvm.SurveyViewModel
    {
        private bool _isWebLoading;

        public bool IsWebLoading
        {
            get { return _isWebLoading; }
            set
            {
                if (_isWebLoading == value) return;
                _isWebLoading = value;
                // IsAllLoading is computed, so its change notice is raised here; changes to the
                // base IsLoading do not raise it from this class.
                RaisePropertyChanged(nameof(IsAllLoading));
                RaisePropertyChanged(nameof(IsWebLoading));
            }
        }
        public bool IsAllLoading => IsLoading || IsWebLoading;

        public async void OnNavigated(object sender, WebNavigatedEventArgs e)
        {
            IsWebLoading = false;

            if (sender is WebView webView && e.Url.Contains("core/index.html"))
            {
                await webView.EvaluateJavaScriptAsync("javascript:document.body.style.zoom=0.417;");
            }
        }

        public void OnNavigating(object sender, WebNavigatingEventArgs e)
        {
            IsWebLoading = true;
        }
    }
}
