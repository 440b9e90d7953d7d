/*
 * Holds the app's remote configuration and translations after start-up and answers typed lookups
 * on them. Init must run first: it installs the JSON settings, starts the services, awaits
 * authentication, downloads configuration and translations (retrying once after logout on a 401),
 * then reads the brand id. Until DownloadBasicData has run, _configurations and _translations are
 * null, so every getter returns its default. Config and label keys are prefixed with
 * Options.ConfigPrefix, and GetLabel picks the text for the language chosen by GetCurrentLanguage.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Akavache;
using System.Reactive.Linq;
using JalsaLio.Helpers;
using JalsaLio.NativeServices;
using JalsaLio.Services.Authentication;
using JalsaLio.Services.Configuration;
using JalsaLio.Services.Configuration.Entities;
using JalsaLio.Services.Translation;
using JalsaLio.Services.Translation.Entities;
using JalsaLio.Services.SelviRel;
using Microsoft.AppCenter.Crashes;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using Xamarin.Forms;
using JalsaLio.Services.Notification;
using JalsaLio.Services.Salesforce;

namespace JalsaLio.Common
{
    public class Session
    {
        /// <summary>
        /// Compared with the server's unprefixed API_LEVEL int: 12 makes NeedUpdate true, while 11
        /// or a missing entry (default 0) makes it false.
        /// </summary>
        private static readonly int ApiLevel = 11;

        public bool NeedUpdate => GetConfigInt("API_LEVEL", 0, false) > ApiLevel;
        
        private List<Configuration> _configurations;
        private List<Translation> _translations;
        private static readonly string TranslationsVersionKey = "translations_version";
        private static readonly string TranslationsKey = "translations";
        
        private static readonly string ConfigSecret = "CONFIG_SECRET_PLACEHOLDER";
        private string _currentLanguage;
        
        private readonly Options _options;

        public Session(Options options)
        {
            _options = options;
        }

        public async Task Init()
        {
            // Applies to every JsonConvert call that passes no settings of its own, including the
            // deserialization in GetCurrentLanguage and GetLabel, so BaseEntity subclasses are
            // filtered by ShouldSerializeContractResolver.
            JsonConvert.DefaultSettings = () =>
                new JsonSerializerSettings { ContractResolver = new ShouldSerializeContractResolver() };
            
            // Sets the Akavache application name used by BlobCache.UserAccount in
            // DownloadBasicData.
            Registrations.Start("JalsaLio");

            var authentication = DependencyService.Resolve<AuthenticationService>();
            var notification = DependencyService.Resolve<NotificationService>();
            var configuration = DependencyService.Resolve<ConfigurationService>();
            var translation = DependencyService.Resolve<TranslationService>();
            var salesforce = DependencyService.Resolve<SalesforceService>();
            var selviRel = DependencyService.Resolve<SelviRelService>();
            var facebook = DependencyService.Resolve<IFacebookService>();

            salesforce.Init();
            selviRel.Init();
            facebook.Init();

            await authentication.Init();
            notification.Init();

            try
            {
                await DownloadBasicData(configuration, translation);
            }
            catch (Exception e)
            {
                // Only a 401 from the service triggers one logout and a single retry; a failure of
                // the retry, or any other error, propagates out of Init.
                if (e is ServiceException ex && ex.HttpResponseMessage?.StatusCode == HttpStatusCode.Unauthorized)
                {
                    // Remove old sessions
                    await authentication.UserLogout();

                    // Retry with clean configuration
                    await DownloadBasicData(configuration, translation);
                }
                else
                {
                    throw;
                }
            }

            try
            {
                // A missing BRAND_ID makes Guid.Parse throw on null; the error is logged, BrandId
                // keeps its earlier value and start-up continues.
                _options.BrandId = Guid.Parse(GetConfigString("BRAND_ID"));
            }
            catch (Exception e)
            {
                Crashes.TrackError(e, new Dictionary<string, string> {{ "Message", "Cannot initialize brand id" } });
            }

            selviRel.Start();
            salesforce.Start();
        }

        private async Task DownloadBasicData(ConfigurationService configurationService, TranslationService translationService)
        {
            // Configurations are fetched on every call; translations are downloaded only when no
            // cached copy matches TRANSLATIONS_VERSION.
            _configurations = await configurationService.GetByApplicationId(_options.ApplicationId);
            var savedTranslationsVersion = GetConfigInt("TRANSLATIONS_VERSION");

            try
            {
                // Example: config version 5 with cached version 5 loads the cached list; cached
                // version 4 skips it, and a missing cache key throws and is ignored.
                var cachedTranslationsVersion = await BlobCache.UserAccount.GetObject<int>(TranslationsVersionKey);
                if (cachedTranslationsVersion == savedTranslationsVersion)
                {
                    _translations = await BlobCache.UserAccount.GetObject<List<Translation>>(TranslationsKey);
                }
            }
            catch (Exception)
            {
                // NOP
            }

            // _translations is not cleared beforehand, so a list loaded by an earlier call is kept
            // even if the versions differ.
            if (_translations == null)
            {
                _translations = await translationService.GetByApplicationId(_options.ApplicationId);
                // Version and list are stored together so the next start can reuse the list while
                // TRANSLATIONS_VERSION stays the same.
                await BlobCache.UserAccount.InsertObject(TranslationsVersionKey, savedTranslationsVersion);
                await BlobCache.UserAccount.InsertObject(TranslationsKey, _translations);
            }
        }

        private string GetDecryptedValue(Configuration configuration)
        {
            if (!configuration.Crypted)
            {
                return configuration.Value;
            }

            try
            {
                return Crypt.DecryptStringAes(configuration.Value, ConfigSecret);
            }
            catch (Exception e)
            {
                // Decryption errors are logged with the configuration id and yield null, which the
                // Int, Decimal, Bool and DateTime getters turn into their default while
                // GetConfigString returns the null itself.
                Crashes.TrackError(e, new Dictionary<string, string> { { "ConfigurationId", configuration.ConfigurationId } });
                return null;
            }
        }

        public string GetConfigString(string key, string defaultValue = null, bool havePrefix = true)
        {
            if (havePrefix)
                key = $"{_options.ConfigPrefix}{key}";
            // Example: with ConfigPrefix "app_", GetConfigString("BRAND_ID") looks for
            // "app_BRAND_ID"; an entry with that id but a non-String DataType is skipped, and the
            // first match wins.
            var configuration = _configurations?.FirstOrDefault(c => c.ConfigurationId == key && c.DataType == Configuration.DataTypeEnum.String);
            if (configuration == null)
                return defaultValue;
            return GetDecryptedValue(configuration);
        }
        
        public int GetConfigInt(string key, int defaultValue = 0, bool havePrefix = true)
        {
            if (havePrefix)
                key = $"{_options.ConfigPrefix}{key}";
            var configuration = _configurations?.FirstOrDefault(c => c.ConfigurationId == key && c.DataType == Configuration.DataTypeEnum.Int);
            if (configuration == null)
                return defaultValue;
            var decrypted = GetDecryptedValue(configuration);
            // int.TryParse uses the current culture; text such as "abc" or an out-of-range number
            // gives defaultValue.
            if (decrypted == null || !int.TryParse(decrypted, out var value))
                return defaultValue;
            return value;
        }
        
        public decimal GetConfigDecimal(string key, decimal defaultValue = 0, bool havePrefix = true)
        {
            if (havePrefix)
                key = $"{_options.ConfigPrefix}{key}";
            var configuration = _configurations?.FirstOrDefault(c => c.ConfigurationId == key && c.DataType == Configuration.DataTypeEnum.Decimal);
            if (configuration == null)
                return defaultValue;
            var decrypted = GetDecryptedValue(configuration);
            // Invariant culture keeps "12.50" meaning 12.5 whatever the device locale.
            if (decrypted == null || !decimal.TryParse(decrypted, NumberStyles.Number, CultureInfo.InvariantCulture, out var value))
                return defaultValue;
            return value;
        }

        public bool GetConfigBool(string key, bool defaultValue = false, bool havePrefix = true)
        {
            if (havePrefix)
                key = $"{_options.ConfigPrefix}{key}";
            var configuration = _configurations?.FirstOrDefault(c => c.ConfigurationId == key && c.DataType == Configuration.DataTypeEnum.Boolean);
            if (configuration == null)
                return defaultValue;
            var decrypted = GetDecryptedValue(configuration);
            // bool.TryParse accepts only "true" or "false" ignoring case, so "1" or "yes" returns
            // defaultValue.
            if (decrypted == null || !bool.TryParse(decrypted, out var value))
                return defaultValue;
            return value;
        }
        
        public DateTime GetConfigDateTime(string key, DateTime defaultValue, bool havePrefix = true)
        {
            if (havePrefix)
                key = $"{_options.ConfigPrefix}{key}";
            var configuration = _configurations?.FirstOrDefault(c => c.ConfigurationId == key && c.DataType == Configuration.DataTypeEnum.DateTime);
            if (configuration == null)
                return defaultValue;
            var decrypted = GetDecryptedValue(configuration);
            // Parsed with the current culture, so the same text can give different dates on
            // devices with different locales.
            if (decrypted == null || !DateTime.TryParse(decrypted, out var value))
                return defaultValue;
            return value;
        }
        
        /// <summary>
        /// Each flag rereads the configuration on every access and is false when the entry is
        /// missing.
        /// </summary>
        public bool HaveTablePayment => GetConfigBool("ENABLE_TABLE_PAYMENT");
        public bool HaveTableSplit => GetConfigBool("ENABLE_TABLE_SPLIT");
        public bool HaveTakeAway => GetConfigBool("ENABLE_TAKEAWAY");
        public bool HavePrepaid => GetConfigBool("ENABLE_PREPAID");
        public bool HaveReservations => GetConfigBool("ENABLE_RESERVATION");

        public string GetCurrentLanguage()
        {
            // Only a non-empty result is cached, so a null DEFAULT_LANGUAGE leads to a fresh
            // lookup on the next call.
            if (!string.IsNullOrEmpty(_currentLanguage))
                return _currentLanguage;

            var supportedLanguages = GetConfigString("SUPPORTED_LANGUAGES");
            try
            {
                // SUPPORTED_LANGUAGES is a JSON string array; a missing or malformed value throws
                // here and falls through to the device culture name, uncached.
                var supportedLanguagesList = JsonConvert.DeserializeObject<List<string>>(supportedLanguages);
                var currentLanguage = CultureInfo.CurrentUICulture.Name;
                // Matching is exact: with ["en-US","it-IT"], a device culture "en-GB" does not
                // match and DEFAULT_LANGUAGE is used.
                if (supportedLanguagesList.Contains(currentLanguage))
                {
                    _currentLanguage = currentLanguage;
                    return currentLanguage;
                }
                
                var defaultLanguage = GetConfigString("DEFAULT_LANGUAGE");
                _currentLanguage = defaultLanguage;
                return _currentLanguage;
            }
            catch (Exception)
            {
                // NOP
            }
            
            return CultureInfo.CurrentUICulture.Name;
        }

        public string GetLabel(string key, string defaultValue = null)
        {
            // Unlike the config getters, the prefix is always added.
            key = $"{_options.ConfigPrefix}{key}";
            var translationObj = _translations?.FirstOrDefault(t => t.TranslationId == key);
            if (translationObj != null)
            {
                try
                {
                    // The value is a JSON object keyed by language name, e.g.
                    // {"en-US":"Hello","it-IT":"Ciao"} yields "Ciao" when the current language is
                    // "it-IT".
                    var translation = JsonConvert.DeserializeObject<Dictionary<string, string>>(translationObj.Value);
                    var currentLanguage = GetCurrentLanguage();
                    if (translation.ContainsKey(currentLanguage))
                    {
                        return translation[currentLanguage];
                    }
                    
                    var defaultLanguage = GetConfigString("DEFAULT_LANGUAGE");
                    // A null DEFAULT_LANGUAGE makes ContainsKey throw; that and any parse error
                    // are logged below before falling back to defaultValue.
                    if (translation.ContainsKey(defaultLanguage))
                    {
                        return translation[defaultLanguage];
                    }
                }
                catch (Exception e)
                {
                    Crashes.TrackError(e, new Dictionary<string, string> { { "Message", "Error retrieving label translation" }, { "Key", key } });
                }
            }

            // A missing text is logged only when the caller gave no defaultValue; the result is
            // then null or empty.
            if (string.IsNullOrEmpty(defaultValue))
                Crashes.TrackError(new Exception("Missing label translation"), new Dictionary<string, string> { { "Message", "Missing label translation" }, { "Key", key } });
            
            return defaultValue;
        }
    }
    
   
    internal class ShouldSerializeContractResolver : DefaultContractResolver
    {
        protected override JsonProperty CreateProperty(System.Reflection.MemberInfo member, MemberSerialization memberSerialization)
        {
            JsonProperty property = base.CreateProperty(member, memberSerialization);
            // IsSubclassOf excludes BaseEntity itself, so properties it declares, such as
            // RowVersion, keep default serialization.
            if (property.DeclaringType.IsSubclassOf(typeof(Entities.BaseEntity)))
            {
                property.ShouldSerialize = instance =>
                {
                    var entity = (Entities.BaseEntity) instance;
                    // These audit fields are never written, whatever the instance's
                    // ShouldSerialize list holds.
                    if (property.PropertyName == "Created" ||
                        property.PropertyName == "CreatedUserId" ||
                        property.PropertyName == "Updated" ||
                        property.PropertyName == "UpdatedUserId")
                        return false;
                    // Example: a ShouldSerialize list of ["Name"] writes Name and skips every
                    // other property declared on the subclass.
                    if (entity.ShouldSerialize == null)
                        return true;
                    return entity.ShouldSerialize.Contains(property.PropertyName);
                };
            }
            return property;
        }
    }
}
