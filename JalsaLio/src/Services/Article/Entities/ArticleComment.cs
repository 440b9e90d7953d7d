/*
 * Carries an article comment's id, external id and external description, its description and an
 * editable flag as a change-notifying entity. Every setter first compares with the stored value
 * (Guid and bool by value, strings by content), returns on a match, and otherwise raises
 * property-changing, stores, then raises property-changed through the RichEntity base. No member
 * depends on another, so each setter announces only its own name.
 */
using System;
using JalsaLio.Common.Entities;

namespace JalsaLio.Services.Article.Entities
{
    public class ArticleComment : RichEntity
    {
        private Guid _articleCommentId;
        private string _externalId;
        private string _externalDescription;
        private string _description;
        private bool _editable;

        public Guid ArticleCommentId
        {
            get => _articleCommentId;
            set
            {
                if (this._articleCommentId == value)
                {
                    return;
                }

                this.OnPropertyChanging(nameof(ArticleCommentId));
                this._articleCommentId = value;
                this.OnPropertyChanged(nameof(ArticleCommentId));
            }
        }

        public string ExternalId
        {
            get => _externalId;
            set
            {
                // String == compares contents and treats null as equal to null, so setting null on
                // an unset ExternalId, or an equal string, notifies nothing.
                if (this._externalId == value)
                {
                    return;
                }

                this.OnPropertyChanging(nameof(ExternalId));
                this._externalId = value;
                this.OnPropertyChanged(nameof(ExternalId));
            }
        }

        public string ExternalDescription
        {
            get => _externalDescription;
            set
            {
                if (this._externalDescription == value)
                {
                    return;
                }

                this.OnPropertyChanging(nameof(ExternalDescription));
                this._externalDescription = value;
                this.OnPropertyChanged(nameof(ExternalDescription));
            }
        }

        public string Description
        {
            get => _description;
            set
            {
                if (this._description == value)
                {
                    return;
                }

                this.OnPropertyChanging(nameof(Description));
                this._description = value;
                this.OnPropertyChanged(nameof(Description));
            }
        }

        public bool Editable
        {
            get => _editable;
            set
            {
                if (this._editable == value)
                {
                    return;
                }

                // Because changing is raised before the store, anything run by OnPropertyChanging
                // still sees the old value, and anything run by OnPropertyChanged sees the new
                // one.
                this.OnPropertyChanging(nameof(Editable));
                this._editable = value;
                this.OnPropertyChanged(nameof(Editable));
            }
        }
    }
}
