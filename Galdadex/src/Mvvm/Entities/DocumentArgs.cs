/*
 * Immutable pair of a Guid and a title, both set once through the constructor.
 */
using System;

namespace Galdadex.Mvvm.Entities
{
    public class DocumentArgs
    {
        public DocumentArgs(Guid item, string title)
        {
            this.Item = item;
            this.Title = title;
        }

        public Guid Item { get; }
        public string Title { get; }
    }
}
