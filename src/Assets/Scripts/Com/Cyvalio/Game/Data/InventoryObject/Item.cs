/*
 * Holds one item's fixed definition: id, display label, instance name, and a category and
 * sub-category parsed from text when it is built. The inventory keys its entries on id and, for
 * CLUE items, removes an entry whose count drops to zero.
 */
using UnityEngine;
using System;

namespace Assets.Scripts.Com.Cyvalio.Game.Data.InventoryObject
{
    public class Item
    {
        private string _id;
        private string _label_name;
        private string _instance_name;
        private ITEM_CATEGORY _item_category;
        private ITEM_SUB_CATEGORY _item_sub_category;

        public Item(string id, string label_name, string item_category, string item_sub_category, string instance_name)
        {
            _id = id;
            _label_name = label_name;
            _instance_name = instance_name;
            // Both strings are upper-cased before Enum.Parse, so "clue" becomes "CLUE" and parses
            // to ITEM_CATEGORY.CLUE; text naming no member makes Enum.Parse throw, and the
            // constructor with it.
            _item_category = (ITEM_CATEGORY)Enum.Parse(typeof(ITEM_CATEGORY), item_category.ToUpper());
            _item_sub_category = (ITEM_SUB_CATEGORY)Enum.Parse(typeof(ITEM_SUB_CATEGORY), item_sub_category.ToUpper());
        }

        public string label
        {
            get
            {
                return _label_name;
            }
        }

        public string instance_name
        {
            get
            {
                return _instance_name;
            }
        }

        public string id
        {
            get
            {
                return _id;
            }
        }

        public ITEM_CATEGORY item_category
        {
            get
            {
                return _item_category;
            }
        }

        public ITEM_SUB_CATEGORY item_sub_category
        {
            get
            {
                return _item_sub_category;
            }
        }
    }

}
