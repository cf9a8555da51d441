/*
 * Holds one string key/value pair, with the key fixed at construction and the value replaceable
 * afterwards.
 */
using System;

namespace Assets.Scripts.Com.Cyvalio.Game.QuestCore
{
    public class CommandAttributes
    {
        private String _key;
        private String _value;
       
    
        /// <summary>
        /// Arguments are stored as given, with no null or empty checks.
        /// </summary>
        public CommandAttributes(String key, String value)
        {
            this._key = key;
            this._value = value;
        }
    public String key
        {
            get { return this._key; }
        }

    public String value
        {
            get { return this._value; }
            set { this._value = value; }
        }
    }
}
