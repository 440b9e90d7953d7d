/*
 * Describes a stored document file as a change-tracked entity built on RichEntity. Every property
 * setter raises OnPropertyChanging before it writes its backing field and NotifyPropertyChanged
 * after. Most setters skip both notifications when the new value equals the current one.
 * FileTypeId holds one of the numeric type codes declared at the top. The computed IsImage and
 * IsPdf flags derive from it, so its setter also announces changes to those two.
 */
using System;
using JalsaLio.Common.Entities;

namespace JalsaLio.Services.Document.Entities
{
    public class File : RichEntity
    {
        /// <summary>
        /// Type codes that FileTypeId is compared against; they are static readonly fields rather
        /// than constants.
        /// </summary>
        public static readonly int Jpeg = 100;
        public static readonly int Png = 101;
        public static readonly int Pdf = 200;
        public static readonly int Csv = 300;

        private Guid m_FileId;
        private int m_FileTypeId;
        private string m_Name;
        private string m_Description;
        private string m_Path;
        private DateTime? m_Accessed;
        private Guid? m_AccessedUserId;
        private bool m_ReadOnly;
        private DateTime? m_ExpirationDate;
        private long m_Size;
        private string m_Keywords;

        public Guid FileId
        {
            get { return m_FileId; }
            set
            {
                // Guid equality is by value, so assigning the same id raises no notification.
                if (m_FileId != value)
                {
                    OnPropertyChanging(nameof(FileId));
                    m_FileId = value;
                    NotifyPropertyChanged(nameof(FileId));
                }
            }
        }

        public int FileTypeId
        {
            get { return m_FileTypeId; }
            set
            {
                if (m_FileTypeId != value)
                {
                    // IsImage and IsPdf are computed from FileTypeId and have no setter, so this
                    // is their only notification; changing 100 to 200 flips IsImage from true to
                    // false and IsPdf from false to true.
                    OnPropertyChanging(nameof(IsImage));
                    OnPropertyChanging(nameof(IsPdf));
                    OnPropertyChanging(nameof(FileTypeId));
                    m_FileTypeId = value;
                    NotifyPropertyChanged(nameof(IsImage));
                    NotifyPropertyChanged(nameof(IsPdf));
                    NotifyPropertyChanged(nameof(FileTypeId));
                }
            }
        }

        public string Name
        {
            get { return m_Name; }
            set
            {
                // The static string.Equals is null-safe and ordinal, so null over null does
                // nothing, while an empty string over null counts as a change and notifies.
                if (!string.Equals(m_Name, value))
                {
                    OnPropertyChanging(nameof(Name));
                    m_Name = value;
                    NotifyPropertyChanged(nameof(Name));
                }
            }
        }

        public string Description
        {
            get { return m_Description; }
            set
            {
                if (!string.Equals(m_Description, value))
                {
                    OnPropertyChanging(nameof(Description));
                    m_Description = value;
                    NotifyPropertyChanged(nameof(Description));
                }
            }
        }

        public string Path
        {
            get { return m_Path; }
            set
            {
                if (!string.Equals(m_Path, value))
                {
                    OnPropertyChanging(nameof(Path));
                    m_Path = value;
                    NotifyPropertyChanged(nameof(Path));
                }
            }
        }

        public DateTime? Accessed
        {
            get { return m_Accessed; }
            set
            {
                OnPropertyChanging(nameof(Accessed));
                // Nullable.Equals treats two nulls as equal and otherwise compares the underlying
                // values; it reads the current value through the getter, which returns m_Accessed.
                if (!Nullable.Equals(Accessed, value))
                {
                    m_Accessed = value;
                    NotifyPropertyChanged(nameof(Accessed));
                }
            }
        }

        public Guid? AccessedUserId
        {
            get { return m_AccessedUserId; }
            set
            {
                OnPropertyChanging(nameof(AccessedUserId));
                // The same null-aware comparison, applied to Guid?.
                if (!Nullable.Equals(AccessedUserId, value))
                {
                    m_AccessedUserId = value;
                    NotifyPropertyChanged(nameof(AccessedUserId));
                }
            }
        }

        public bool ReadOnly
        {
            get { return m_ReadOnly; }
            set
            {
                if (m_ReadOnly != value)
                {
                    OnPropertyChanging(nameof(ReadOnly));
                    m_ReadOnly = value;
                    NotifyPropertyChanged(nameof(ReadOnly));
                }
            }
        }

        public DateTime? ExpirationDate
        {
            get { return m_ExpirationDate; }
            set
            {
                OnPropertyChanging(nameof(ExpirationDate));
                // The same null-aware comparison; a null ExpirationDate is a valid state, distinct
                // from any date.
                if (!Nullable.Equals(ExpirationDate, value))
                {
                    m_ExpirationDate = value;
                    NotifyPropertyChanged(nameof(ExpirationDate));
                }
            }
        }

        public long Size
        {
            get { return m_Size; }
            set
            {
                // Size is a long, so values beyond the int range are kept without overflow.
                if (m_Size != value)
                {
                    OnPropertyChanging(nameof(Size));
                    m_Size = value;
                    NotifyPropertyChanged(nameof(Size));
                }
            }
        }

        public string Keywords
        {
            get { return m_Keywords; }
            set
            {
                if (!string.Equals(m_Keywords, value))
                {
                    OnPropertyChanging(nameof(Keywords));
                    m_Keywords = value;
                    NotifyPropertyChanged(nameof(Keywords));
                }
            }
        }

        /// <summary>
        /// True only for codes 101 and 100; for example 200 gives false here and true for IsPdf,
        /// and 300 gives false for both.
        /// </summary>
        public bool IsImage => FileTypeId == Png || FileTypeId == Jpeg;

        public bool IsPdf => FileTypeId == Pdf;
    }
}
