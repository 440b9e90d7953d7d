/*
 * Links a file to a store and classifies it by an integer DocumentType checked against the File
 * constants for Png, Jpeg and Pdf; IsMain marks the document that Store.MainDocument returns.
 */
using JalsaLio.Common.Entities;
using JalsaLio.Services.Document.Entities;
using System;

namespace JalsaLio.Services.Store.Entities
{
    public class StoreDocument : RichEntity
    {
        private Guid storeId;
        public Guid StoreId { get => storeId; set { if (storeId != value) { OnPropertyChanging(nameof(StoreId)); storeId = value; OnPropertyChanged(); } } }

        private Guid fileId;
        public Guid FileId { get => fileId; set { if (fileId != value) { OnPropertyChanging(nameof(FileId)); fileId = value; OnPropertyChanged(); } } }

        private int documentType;
        /// <summary>
        /// IsImage and IsPdf derive from DocumentType, so its setter announces both before and
        /// after the write.
        /// </summary>
        public int DocumentType { get => documentType; set { if (documentType != value) { OnPropertyChanging(nameof(IsImage)); OnPropertyChanging(nameof(IsPdf)); OnPropertyChanging(nameof(DocumentType)); documentType = value; OnPropertyChanged(nameof(IsImage)); OnPropertyChanged(nameof(IsPdf)); OnPropertyChanged(); } } }

        private bool isMain;
        public bool IsMain { get => isMain; set { if (isMain != value) { OnPropertyChanging(nameof(IsMain)); isMain = value; OnPropertyChanged(); } } }

        // if the file can be processed as image
        public bool IsImage => DocumentType == File.Png || DocumentType == File.Jpeg;
        /// <summary>
        /// Any DocumentType other than those three constants leaves both IsImage and IsPdf false.
        /// </summary>
        public bool IsPdf => DocumentType == File.Pdf;
    }
}
