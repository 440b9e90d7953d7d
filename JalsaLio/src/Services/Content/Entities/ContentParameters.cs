/*
 * Holds the options of a content item parsed from JSON: a main-image flag, a URL, an optional file
 * id and a name per language key. Name looks up the session's current language, then the
 * DEFAULT_LANGUAGE configuration value, and otherwise returns null.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace JalsaLio.Services.Content.Entities
{
    public class ContentParameters
    {
        public bool Main { get; set; }
        public Dictionary<string, string> JsonName { get; set; }
        public string Url { get; set; }
        public Guid? FileId { get; set; }

        public string Name
        {
            get
            {
                // The session is resolved on every read, so Name follows a change of language
                // without parsing the JSON again. For example, with only an "en" entry, current
                // language "it" and DEFAULT_LANGUAGE "en", it returns the "en" text.
                var session = DependencyService.Resolve<Common.Session>();
                var currentLang = session.GetCurrentLanguage();

                if (JsonName.ContainsKey(currentLang))
                    return JsonName[currentLang];

                var defaultLang = session.GetConfigString("DEFAULT_LANGUAGE");

                return JsonName.ContainsKey(defaultLang) ? JsonName[defaultLang] : null;
            }
        }
    }
}
