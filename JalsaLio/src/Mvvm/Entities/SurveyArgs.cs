/*
 * Immutable pair of survey URL and title; note the constructor takes the URL first.
 */
using Xamarin.Forms;

namespace JalsaLio.Mvvm.Entities
{
    public class SurveyArgs
    {
        public SurveyArgs(string url, string title)
        {
            Title = title;
            Url = url;
        }

        public string Title { get; }

        public string Url { get; }
    }
}
