using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Com.Game.Data.InventoryObject;

namespace Assets.Scripts.Com.Cyvalio.Game.Data.InventoryObject
{
    /// <summary>
    /// Holds the items of one category keyed by item id and forwards their change and empty events
    /// to its own listeners.
    /// </summary>
    public class InventoryCategory : IEventDisptacher
    {
        private ITEM_CATEGORY _cat_id;
        private EventDispatcher _event_dispatcher;
        private Dictionary<string, InventoryItem> _item_inventory;

        public InventoryCategory(ITEM_CATEGORY cat_id)
        {
            _event_dispatcher = new EventDispatcher(this);
            _item_inventory = new Dictionary<string, InventoryItem>();
            _cat_id = cat_id;
        }

        public Dictionary<string, InventoryItem> inventory
        {
            get
            {
                // Callers get a copy made by FileIO.CloneDictionary, so adding or removing entries
                // in it does not alter this inventory.
                return FileIO.CloneDictionary(_item_inventory);
            }
        }

        public ITEM_CATEGORY cat_id
        {
            get
            {
                return _cat_id;
            }
        }

        public bool removeInventoryItem(string item_id, uint count = 1)
        {
            Item item = GameMain.game_resource_cache.getItemById(item_id);
            // Removal takes at least 1; a count of 0 becomes 1.
            count = (uint)Mathf.Clamp(count, 1, ConfigConstants.MAX_INVENTORY_ITEM_COUNT);
            return updateInventoryItem(item, false, count);
        }

        public bool addInventoryItem(string item_id, uint count = 1)
        {
            // Adding allows 0, which registers an unknown item with a count of 0.
            count = (uint)Mathf.Clamp(count, 0, ConfigConstants.MAX_INVENTORY_ITEM_COUNT);

            Item item = GameMain.game_resource_cache.getItemById(item_id);

            return updateInventoryItem(item, true, count);
        }

        private bool updateInventoryItem(Item item, bool add, uint count)
        {
            //if the provided item is null there is nothing to do
            if (null == item)
            {
                // An id that getItemById cannot resolve changes nothing and returns false.
                return false;
            }

            //get the count as uint and clamp it to 0 and MAX_INVENTORY_ITEM_COUNT
            count = (uint)Mathf.Clamp(count, 0, ConfigConstants.MAX_INVENTORY_ITEM_COUNT);

            InventoryItem inventory_item;

            //now check if the item is already in the inventory
            if (_item_inventory.ContainsKey(item.id))
            {
                //if the inventory already has this item we will just update the count and some other properities
                inventory_item = _item_inventory[item.id];

                //now based on the flag call the relevent function of the inventory item type
                if (add)
                {
                    return inventory_item.increaseCountBy(count);
                }
                else
                {
                    // Removing an item that is not held falls through and returns false.
                    return inventory_item.decreaseCountBy(count);
                }
            }
            else
            {
                //at this point the item is not present in the inventory so we create an instance of it
                //the item will not have any count by default
                if (add)
                {
                    // The item is stored and its events are hooked before the count rises, so the
                    // first STATE_CHANGED already reaches this category.
                    inventory_item = new InventoryItem(item);
                    _item_inventory.Add(item.id, inventory_item);

                    //now we will register the events from inventory item instance
                    inventory_item.addEventListener(INVENTORY_EVENT.ITEM_EMPTY.ToString(), onItemEmpty);
                    inventory_item.addEventListener(INVENTORY_EVENT.STATE_CHANGED.ToString(), onItemChanged);

                    //once the object is registered we will update the count now
                    return inventory_item.increaseCountBy(count);
                }
            }

            //nothing to do here return false
            return false;
        }

        /// <summary>
        /// STATE_CHANGED events are passed on as they come, without adding category data.
        /// </summary>
        private void onItemChanged(BaseEvent evt, Hashtable values)
        {
            //dispatch the changed event to all the listeners
            dispatchEvent(evt);
        }

        private void onItemEmpty(BaseEvent evt, Hashtable values)
        {
            // The sender is the InventoryItem that dispatched ITEM_EMPTY; removing its entry lets
            // a later add create a new instance.
            InventoryItem item = (InventoryItem)evt.currentTarget;

            //remove the item from the list
            _item_inventory.Remove(item.item.id);

            //dispatch this event to whoever is listening
            dispatchEvent(evt);


            //unregister the item as we don't need this anymore
            item = null;
        }

        public void addEventListener(string type, EventListenerDelegate listener, Hashtable values = null)
        {
            _event_dispatcher.addEventListener(type, listener, values);
        }

        public void dispatchEvent(BaseEvent evt)
        {
            _event_dispatcher.dispatchEvent(evt);
        }

        public void clearListeners()
        {
            _event_dispatcher.clearListeners();
        }

        public void removeEventListener(string type, EventListenerDelegate listener)
        {
            _event_dispatcher.removeEventListener(type, listener);
        }
    }
}
