/*
 * Links one article to one article attribute by their ids, as a change-notifying entity on
 * BaseEntity: each setter returns early on an equal Guid and otherwise raises changing and changed
 * notifications around the assignment.
 */
using System;
using JalsaLio.Common.Entities;

namespace JalsaLio.Services.Article.Entities
{
    public class ArticleArticleAttribute : BaseEntity
    {
        private Guid _articleId;
        private Guid _articleAttributeId;


        public Guid ArticleId
        {
            get => _articleId;
            set
            {
                // Guid equality is by value, so re-assigning the same id causes no notification.
                if (this._articleId == value)
                {
                    return;
                }

                this.OnPropertyChanging(nameof(ArticleId));
                this._articleId = value;
                this.OnPropertyChanged(nameof(ArticleId));
            }
        }

        public Guid ArticleAttributeId
        {
            get => _articleAttributeId;
            set
            {
                if (this._articleAttributeId == value)
                {
                    return;
                }

                this.OnPropertyChanging(nameof(ArticleAttributeId));
                this._articleAttributeId = value;
                this.OnPropertyChanged(nameof(ArticleAttributeId));
            }
        }
       
    }
}
