/*
 * Plain data for one detail line of an Item, with auto-properties and no change notification, so
 * editing a detail's Order in place does not refresh Item.OrderedItemDetails bindings; its
 * identifiers are strings, unlike Item's Guids.
 */
using JalsaLio.Common.Entities;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using System;

namespace JalsaLio.Services.Payment.Entities
{
    /// <summary>
    /// Represent an Item Detail Entity
    /// </summary>
    public class ItemDetail
    {
        #region Constructors
        /// <summary>
        /// Default constructor
        /// </summary>
        public ItemDetail()
        {
        }
        #endregion

        #region Data
        public String ItemDetailId { get; set; }
        public String ItemId { get; set; }
        public String ExternalId { get; set; }
        public String Description { get; set; }
        public Int32 Order { get; set; }
        public Int32 Quantity { get; set; }
        public ItemDetailTypeEnum Type { get; set; }
        #endregion
    }//ItemDetail
}
