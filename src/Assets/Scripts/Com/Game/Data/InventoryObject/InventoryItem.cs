using UnityEngine;
using System.Collections;
using Assets.Scripts.Com.Cyvalio.Game.Data.InventoryObject;

namespace Assets.Scripts.Com.Game.Data.InventoryObject
{
    /// <summary>
    /// Count of one item, kept between 0 and ConfigConstants.MAX_INVENTORY_ITEM_COUNT, that fires
    /// STATE_CHANGED on every change and ITEM_EMPTY when a clue item reaches zero.
    /// </summary>
    public class InventoryItem : IEventDisptacher
    {
        private Item _item;
        private uint _count;
        private bool _is_empty;

        private EventDispatcher _event_dispatcher;

        public InventoryItem(Item item, uint count = 0)
        {
            _event_dispatcher = new EventDispatcher(this);
            _item = item;
            _count = count;
        }

        public Item item
        {
            get
            {
                return _item;
            }
        }

        public uint count
        {
            get
            {
                return _count;
            }
        }

        public bool is_empty
        {
            get
            {
                return _is_empty;
            }
        }

        public bool increaseCount()
        {
            return increaseCountBy(1);
        }

        public bool decreaseCount()
        {
            return decreaseCountBy(1);
        }

        public bool decreaseCountBy(uint count)
        {
            return updateCount(count, false);
        }

        public bool increaseCountBy(uint count)
        {
            return updateCount(count, true);
        }

        private bool updateCount(uint count, bool increase)
        {
            var current_count = _count;

            var has_count_changed = false;

            //increase or decrease the count now
            if (increase)
            {
                _count = _count + count;
            }
            else
            {
                // A uint would wrap below zero, so the result stops at 0; for example 5 minus 8
                // gives 0.
                _count = count > _count ? 0 : _count - count;
            }

            //clamp it to 0 and maximum inventory item count
            _count = (uint)Mathf.Clamp(_count, 0, ConfigConstants.MAX_INVENTORY_ITEM_COUNT);

            //now check if the count was changed after clamp or the new count is not equal to the previous count
            if (current_count != _count)
            {
                has_count_changed = true;
                //dispatch the event indicating that the item state has changed
                onStateChanged();
            }

            //a clue item whose count reached zero is done, once
			if (_count == 0 && !_is_empty && item.item_category == ITEM_CATEGORY.CLUE)
            {
                //if this is called we are done with this item so destroy this one
                inventoryIsEmpty();
            }

            return has_count_changed;
        }

        private void onStateChanged()
        {
            Hashtable values = new Hashtable();

            BaseEvent evt = new BaseEvent(INVENTORY_EVENT.STATE_CHANGED.ToString(),
                                          values);

            dispatchEvent(evt);
        }

        private void inventoryIsEmpty()
        {
            _is_empty = true;
            onItemEmpty();
            // After this the dispatcher is null, so a later add on this instance throws a
            // NullReferenceException; a later remove leaves the count at 0 and dispatches nothing.
            destroy();
        }

        public void destroy()
        {
            _event_dispatcher.clearListeners();
            _event_dispatcher = null;
        }


        private void onItemEmpty()
        {
            Hashtable values = new Hashtable();

            BaseEvent evt = new BaseEvent(INVENTORY_EVENT.ITEM_EMPTY.ToString(),
                                          values);

            dispatchEvent(evt);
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
