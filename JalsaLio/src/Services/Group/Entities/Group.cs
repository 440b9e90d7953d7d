/*
 * Entity for a brand's group with ordering, an optional parent group, external identifiers and its
 * list of articles. Each setter notifies through the RichEntity base. It raises the changing and
 * changed notifications around the assignment and skips them when the value is unchanged.
 * IsSelected is excluded from JSON, so selection stays local and is never part of a serialized
 * payload.
 */
using System;
using System.Collections.Generic;
using JalsaLio.Common.Entities;
using Newtonsoft.Json;
using JalsaLio.Services.Article.Entities;

namespace JalsaLio.Services.Group.Entities
{
    public class Group : RichEntity
    {
        private Guid groupId;
        public Guid GroupId
        {
            get => groupId;
            set
            {
                // Equal values return early, so assigning the same id again raises no
                // notification.
                if (groupId == value)
                    return;
                OnPropertyChanging(nameof(GroupId));
                groupId = value;
                OnPropertyChanged(nameof(GroupId));
            }
        }

        private Guid brandId;
        public Guid BrandId
        {
            get => brandId;
            set
            {
                if (brandId == value)
                    return;
                OnPropertyChanging(nameof(BrandId));
                brandId = value;
                OnPropertyChanged(nameof(BrandId));
            }
        }

        private int order;
        public int Order
        {
            get => order;
            set
            {
                if (order == value)
                    return;
                OnPropertyChanging(nameof(Order));
                order = value;
                OnPropertyChanged(nameof(Order));
            }
        }

        private Guid? parentGroupId;
        public Guid? ParentGroupId
        {
            get => parentGroupId;
            set
            {
                OnPropertyChanging(nameof(ParentGroupId));
                // Nullable ids are compared with object.Equals, so null to null counts as
                // unchanged and no changed notification follows.
                if (object.Equals(ParentGroupId, value))
                    return;
                parentGroupId = value;
                OnPropertyChanged(nameof(ParentGroupId));
            }
        }

        private string externalId;
        public string ExternalId
        {
            get => externalId;
            set
            {
                // string.Equals is null-safe and ordinal, so null and empty are different values
                // and a change in letter case still notifies.
                if (string.Equals(externalId, value))
                    return;
                OnPropertyChanging(nameof(ExternalId));
                externalId = value;
                OnPropertyChanged(nameof(ExternalId));
            }
        }

        private string externalName;
        public string ExternalName
        {
            get => externalName;
            set
            {
                if (string.Equals(externalName, value))
                    return;
                OnPropertyChanging(nameof(ExternalName));
                externalName = value;
                OnPropertyChanged(nameof(ExternalName));
            }
        }

        private string name;
        public string Name
        {
            get => name;
            set
            {
                if (string.Equals(name, value))
                    return;
                OnPropertyChanging(nameof(Name));
                name = value;
                OnPropertyChanged(nameof(Name));
            }
        }

        private bool enabled;
        public bool Enabled
        {
            get => enabled;
            set
            {
                if (enabled == value)
                    return;
                OnPropertyChanging(nameof(Enabled));
                enabled = value;
                OnPropertyChanged(nameof(Enabled));
            }
        }

        private List<Article.Entities.Article> articles;
        public List<Article.Entities.Article> Articles
        {
            get => articles;
            set
            {
                OnPropertyChanging(nameof(Articles));
                // List does not override Equals, so this compares references. Assigning a new list
                // with the same items counts as a change, while adding to or removing from the
                // current list raises nothing.
                if (object.Equals(Articles, value))
                    return;
                articles = value;
                OnPropertyChanged(nameof(Articles));
            }
        }

        private bool isSelected;
        /// <summary>
        /// Excluded from JSON, so the selection state is neither sent to nor read from the service.
        /// </summary>
        [JsonIgnore]
        public bool IsSelected
        {
            get => isSelected;
            set
            {
                if (isSelected == value)
                    return;
                OnPropertyChanging(nameof(IsSelected));
                isSelected = value;
                OnPropertyChanged(nameof(IsSelected));
            }
        }
    }
}
