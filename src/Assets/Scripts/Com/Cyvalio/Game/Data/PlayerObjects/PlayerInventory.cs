/*
 * Keeps the player's item counts grouped by item category. It loads them from an XML file in the
 * user profile when the object is built, and writes the whole set back after each successful
 * public add or remove. Game item data from GameMain.game_resource_cache decides whether an id is
 * known and which category it belongs to. Public adds and removes dispatch events through an owned
 * EventDispatcher before saving, while items read from the file are added without any event.
 */
using System;
using System.Xml;
using System.IO;
using System.Collections.Generic;
using System.Collections;

using UnityEngine;

using Assets.Scripts.Com.Game.Manager;
using Assets.Scripts.Com.Cyvalio.Game.Data.InventoryObject;
using Assets.Scripts.Com.Game.Data.InventoryObject;


namespace Assets.Scripts.Com.Cyvalio.Game.Data.PlayerObjects
{
    public class PlayerInventory : IEventDisptacher
    {
        /// <summary>
        /// Holds one InventoryCategory per category that has been needed; entries are created on
        /// demand by updateCategory and are never removed by this class.
        /// </summary>
        private Dictionary<ITEM_CATEGORY, InventoryCategory> _user_inventory;
        private EventDispatcher _event_dispatcher;

        /// <summary>
        /// The dispatcher and the dictionary must exist before loadUserInventoryData runs, because
        /// loading fills the dictionary and may save it.
        /// </summary>
        public PlayerInventory()
        {
            _event_dispatcher = new EventDispatcher(this);

            _user_inventory = new Dictionary<ITEM_CATEGORY, InventoryCategory>();

            loadUserInventoryData();
        }

        public Dictionary<ITEM_CATEGORY, InventoryCategory> user_inventory
        {
            // Callers get what FileIO.CloneDictionary returns instead of the private field
            // reference.
            get { return FileIO.CloneDictionary(_user_inventory); }
        }

        /// <summary>
        /// Builds a document with only a UTF-8 declaration and an empty inventory root, which is
        /// the shape processInventoryXml expects.
        /// </summary>
        private XmlDocument getDefaultTemplate()
        {
            XmlDocument inventory_xml = new XmlDocument();
            XmlNode xml_node = inventory_xml.CreateXmlDeclaration("1.0", "UTF-8", null);
            inventory_xml.AppendChild(xml_node);

            XmlElement root_inventory = inventory_xml.CreateElement("inventory");
            inventory_xml.AppendChild(root_inventory);

            return inventory_xml;
        }

        private void loadUserInventoryData()
        {
            // When a saved file exists it is parsed into the dictionary; otherwise the empty
            // template is processed, which adds nothing, and saved so that a file exists from then
            // on.
            if (FileIO.fileExistsInUserStreamingAssets("user_inventory", "Users", ".xml"))
            {
                string file_text = FileIO.loadXmlDataFromUserProfile("user_inventory", string.Empty, ".xml");

                XmlDocument inventory_xml = new XmlDocument();
                // LoadXml parses its argument as XML text, so the value returned by
                // loadXmlDataFromUserProfile is used here as file content.
                inventory_xml.LoadXml(file_text);

                processInventoryXml(inventory_xml);
            }
            else
            {
                string game_user_file_dir = Path.Combine(Application.persistentDataPath, "Users");
                string file_path = FileIO.generateUrlFromUserStreamingAssets("user_inventory", "Users", Config.file_ext);       

                XmlDocument inventory_xml = getDefaultTemplate();

                // The Users folder under the persistent data path is created before saveInventory
                // writes into it.
                if (!Directory.Exists(game_user_file_dir))
                {
                    Directory.CreateDirectory(game_user_file_dir);
                }

                processInventoryXml(inventory_xml);

                saveInventory();
            }
        }

        /// <summary>
        /// Reads every item_category under the inventory root and every child node inside it,
        /// taking only the count and id attributes. The category's own id attribute is not read,
        /// because the category is found again from the game item data. A node without count or id
        /// makes GetNamedItem return null, and count text that is not a non-negative integer makes
        /// uint.Parse throw.
        /// </summary>
        private void processInventoryXml(XmlDocument xml_doc)
        {
            XmlNode inventory_root = xml_doc.SelectSingleNode("inventory");
            XmlNodeList category_list = inventory_root.SelectNodes("item_category");

            foreach (XmlNode category in category_list)
            {
                XmlNodeList item_list = category.ChildNodes;

                foreach (XmlNode item_node in item_list)
                {
                    string item_count = item_node.Attributes.GetNamedItem("count").Value;
                    string item_id = item_node.Attributes.GetNamedItem("id").Value;


                    addItemFromSavedXml(item_id, uint.Parse(item_count));
                }
            }
        }

        private void addItemFromSavedXml(string item_id, uint count = 1)
        {
            // Counts above ConfigConstants.MAX_INVENTORY_ITEM_COUNT are cut down to that limit
            // before they are stored.
            count =(uint)Mathf.Clamp(count, 0, ConfigConstants.MAX_INVENTORY_ITEM_COUNT);

            CustomDebug.Log(item_id+" item_id :: count:" + count, true);
            Item item = GameMain.game_resource_cache.getItemById(item_id);

            // An id the game data no longer knows is dropped, and the next save leaves it out.
            if (item == null)
            {
                return;
            }

            // The category is created here when this is the first loaded item belonging to it.
            InventoryCategory item_category = updateCategory(item.item_category);
            bool item_added = item_category.addInventoryItem(item.id, count);
        }


        /// <summary>
        /// Clamps the count, gets or creates the item's category and adds the item.
        /// ITEM_ADDED_TO_INVENTORY is dispatched and the file saved only when addInventoryItem
        /// reports success, and that result is returned.
        /// </summary>
        public bool addItemToUserInventory(string item_id, uint count = 1)
        {
            count = (uint)Mathf.Clamp(count, 0, ConfigConstants.MAX_INVENTORY_ITEM_COUNT);

            Item item = GameMain.game_resource_cache.getItemById(item_id);

            InventoryCategory item_category = updateCategory(item.item_category);

            CustomDebug.Log("category:"+item.id +" ::" + count,true);

            bool item_added = item_category.addInventoryItem(item.id, count);

            if (item_added)
            {
                Hashtable values = new Hashtable();
                // The value stored under item_category is the InventoryItem looked up after the
                // add, so listeners see the entry as it is now held.
                values["item_category"] = getInventoryItem(item_id);

                BaseEvent evt = new BaseEvent(PLAYER_EVENT.ITEM_ADDED_TO_INVENTORY.ToString(), values);

                dispatchEvent(evt);
                saveInventory();
            }

            return item_added;
        }

        /// <summary>
        /// Returns false and changes nothing when the id is not currently held.
        /// </summary>
        public bool removeItemFromInventory(string item_id,uint count)
        {
            bool item_remove = false;
            InventoryItem item = getInventoryItem(item_id);

            if (item!=null)
            {
                // The amount passed on stays between 1 and the held count: with 5 held, a request
                // for 0 becomes 1 and a request for 9 becomes 5.
                count = (uint)Mathf.Clamp(count, 1, item.count);


                InventoryCategory category = getCategory(item.item.item_category);

                item_remove = category.removeInventoryItem(item_id, count);
                if (item_remove)
                {
                    Hashtable values = new Hashtable();

                    // The event carries the InventoryItem reference fetched before the removal
                    // call.
                    values["item_category"] = item;

                    BaseEvent evt = new BaseEvent(PLAYER_EVENT.ITEM_REMOVED_FROM_INVENTORY.ToString(), values);

                    dispatchEvent(evt);
                    saveInventory();
                }
            }

            return item_remove;
        }

        /// <summary>
        /// Returns null for a category with no entry; unlike updateCategory, it never creates one.
        /// </summary>
        public InventoryCategory getCategory(ITEM_CATEGORY category_id)
        {
            InventoryCategory category = null;

            if (userInventoryContainsCategory(category_id))
            {
                category = _user_inventory[category_id];
            }

            return category;
        }

        /// <summary>
        /// Works as get-or-create, so callers that add items always receive a category stored in
        /// the dictionary.
        /// </summary>
        private InventoryCategory updateCategory(ITEM_CATEGORY category_id)
        {
            InventoryCategory category;
            if (!userInventoryContainsCategory(category_id))
            {
                category = new InventoryCategory(category_id);

                _user_inventory.Add(category_id, category);

                return category;
            }

            category = _user_inventory[category_id];

            return category;
        }

        /// <summary>
        /// Maps the id through the game item data to its category, then looks it up by item id
        /// there. It returns null when the id is unknown, the category has no entry, or the item is
        /// not in it.
        /// </summary>
        public InventoryItem getInventoryItem(String id)
        {
            Item _item = GameMain.game_resource_cache.getItemById(id);

            if (_item == null)
            {
                return null;
            }

            InventoryItem item = null;

            if (userInventoryContainsCategory(_item.item_category))
            {
                InventoryCategory category = _user_inventory[_item.item_category];
                if (category.inventory.ContainsKey(_item.id))
                {
                    item = category.inventory[_item.id];
                }

            }

            return item;
        }

        public bool userInventoryContainsCategory(ITEM_CATEGORY category_id)
        {
            return _user_inventory.ContainsKey(category_id);
        }

       

        /// <summary>
        /// Searches only the named category when it is not ANY and already has an entry. Otherwise
        /// it scans every category, so hasItem(id, ANY) and a call naming a category with no entry
        /// yet both search the whole inventory.
        /// </summary>
        public bool hasItem(string item_id ,ITEM_CATEGORY category_label)
        {
            InventoryCategory category = null;
            bool is_present = false;

            if (category_label !=ITEM_CATEGORY.ANY &&     _user_inventory.ContainsKey(category_label)) 
            {
                category = _user_inventory[category_label];
            }

            if (category!=null)
            {
                foreach (KeyValuePair<string, InventoryItem> entry in category.inventory)
                {
                    InventoryItem _item = entry.Value;

                    if (_item.item.id == item_id)
                    {
                        is_present = true;
                        break;
                    }
                }
            }
            else
            {
                foreach (KeyValuePair<ITEM_CATEGORY, InventoryCategory> entry in _user_inventory)
                {
                    Dictionary<string, InventoryItem> _item_list = entry.Value.inventory;

                    foreach (KeyValuePair<string, InventoryItem> _entry in _item_list)
                    {
                        InventoryItem _item = _entry.Value;

                            if (_item.item.id == item_id)
                            {
                                is_present = true;
                                break;
                            }
                    }
                }
            }
           
            return is_present;
        }


       /// <summary>
       /// Rebuilds the whole document from the current dictionary on each call and hands it to
       /// FileIO.saveFileToUserProfile. Each category is written with its enum name as id, and each
       /// item with label, sub_category, instance, count and id, though loading reads back only
       /// count and id.
       /// </summary>
       private void saveInventory()
        {
            Dictionary<ITEM_CATEGORY, InventoryCategory> inventory_dict = _user_inventory;

            XmlDocument inventory_xml = new XmlDocument();
            XmlNode xml_declaraion = inventory_xml.CreateXmlDeclaration("1.0", "UTF-8", null);
            inventory_xml.AppendChild(xml_declaraion);

            XmlElement root_inventory = inventory_xml.CreateElement("inventory");
            XmlNode inventory_node = inventory_xml.AppendChild(root_inventory);

            foreach (KeyValuePair<ITEM_CATEGORY, InventoryCategory> entry in _user_inventory)
            {
                XmlElement cat_element = inventory_xml.CreateElement("item_category");
                cat_element.SetAttribute("id", entry.Key.ToString());

                InventoryCategory category = entry.Value;
                Dictionary<string, InventoryItem> item_dict = category.inventory;

                foreach (KeyValuePair<string, InventoryItem> _item in item_dict)
                {
                    XmlElement item_element = inventory_xml.CreateElement("item");
                    item_element.SetAttribute("label", _item.Value.item.label);
                    item_element.SetAttribute("sub_category", _item.Value.item.item_sub_category.ToString());
                    item_element.SetAttribute("instance", _item.Value.item.instance_name.ToString());
                    item_element.SetAttribute("count", _item.Value.count.ToString());
                    item_element.SetAttribute("id", _item.Value.item.id);

                    cat_element.AppendChild(item_element);
                }


                inventory_node.AppendChild(cat_element);
            }

            string path = FileIO.generateUrlFromUserStreamingAssets("user_inventory", "Users", Config.file_ext);

            FileIO.saveFileToUserProfile(inventory_xml.OuterXml, "user_inventory", string.Empty, Config.file_ext);
        }

        /// <summary>
        /// These four methods forward to the dispatcher, which was created with this object as its
        /// owner.
        /// </summary>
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
