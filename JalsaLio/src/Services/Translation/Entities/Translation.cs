/*
 * Extends the partial Translation entity, pairing a translation key with its text. Both setters
 * compare ordinally and raise Changing and Changed only when the string actually differs,
 * including a change in letter case.
 */
using JalsaLio.Common.Entities;

namespace JalsaLio.Services.Translation.Entities
{
    public partial class Translation : BaseEntity
    {
        private string translationId;

        public string TranslationId
        {
            get => this.translationId;
            set
            {
                if (string.Equals(this.translationId, value, System.StringComparison.Ordinal))
                {
                    return;
                }

                this.OnPropertyChanging("TranslationId");
                this.translationId = value;
                OnPropertyChanged(Entities.Translation.Props.TranslationId);
            }
        }

        /// <summary>
        /// The field is named value_ because, inside the setter, value is the incoming argument.
        /// </summary>
        private string value_;
        public string Value
        {
            get => this.value_;
            set
            {
                if (string.Equals(this.value_, value, System.StringComparison.Ordinal))
                {
                    return;
                }

                this.OnPropertyChanging("Value");
                this.value_ = value;
                OnPropertyChanged(Entities.Translation.Props.Value);
            }
        }
    }
}
