/*
 * Describes one file attached to an article: the article and file ids, a numeric document type and
 * a flag marking the main document. The type is compared with constants on File from the Document
 * entities to derive IsImage and IsPdf, which are recomputed on each read. Because they depend on
 * DocumentType, its setter announces them too. Article.MainDocument reads IsMain to choose a
 * document.
 */
using System;
using JalsaLio.Common.Entities;
using JalsaLio.Services.Document.Entities;

namespace JalsaLio.Services.Article.Entities
{
    public class ArticleDocument : RichEntity
    {
        private Guid _articleId;
        private Guid _fileId;
        private int _documentType;
        private bool _isMain;

        public Guid ArticleId
        {
            get => _articleId;
            set
            {
                if (this._articleId == value)
                {
                    return;
                }

                this.OnPropertyChanging(nameof(ArticleId));
                this._articleId = value;
                this.OnPropertyChanged(nameof(ArticleId));
            }
        }

        public Guid FileId
        {
            get => _fileId;
            set
            {
                if (this._fileId == value)
                {
                    return;
                }

                this.OnPropertyChanging(nameof(FileId));
                this._fileId = value;
                this.OnPropertyChanged(nameof(FileId));
            }
        }

        public int DocumentType
        {
            get => _documentType;
            set
            {
                if (this._documentType == value)
                {
                    return;
                }
                // IsImage and IsPdf are derived from DocumentType, so they are announced with it
                // to make listeners re-read them.
                this.OnPropertyChanging(nameof(IsImage));
                this.OnPropertyChanging(nameof(IsPdf));
                this.OnPropertyChanging(nameof(DocumentType));
                this._documentType = value;
                this.OnPropertyChanged(nameof(IsImage));
                this.OnPropertyChanged(nameof(IsPdf));
                this.OnPropertyChanged(nameof(DocumentType));
            }
        }

        public bool IsMain
        {
            get => _isMain;
            set
            {
                if (this._isMain == value)
                {
                    return;
                }

                this.OnPropertyChanging(nameof(IsMain));
                this._isMain = value;
                this.OnPropertyChanged(nameof(IsMain));
            }
        }

        /// <summary>
        /// True for either of the two image type values, Png or Jpeg; any other value, including
        /// the Pdf one, gives false.
        /// </summary>
        public bool IsImage => this.DocumentType == File.Png || this.DocumentType == File.Jpeg;

        public bool IsPdf => this.DocumentType == File.Pdf;
    }
}
