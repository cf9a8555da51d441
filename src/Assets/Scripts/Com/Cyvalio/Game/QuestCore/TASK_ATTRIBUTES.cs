/*
 * Defines fixed string keys in one class, so each key's spelling is set in one place.
 */
namespace Assets.Scripts.Com.Cyvalio.Game.QuestCore
{
    public class TASK_ATTRIBUTES
    {
        public const string ROOM = "room_id";
        public const string STATE = "state";
        public const string ITEM = "item";
        public const string ID = "id";
        public const string DIALOG_ID = "dialog_id";
        public const string LEVEL = "level";
        /// <summary>
        /// The stored value "usr_count" is spelled differently from the constant's name.
        /// </summary>
        public const string USER_ITEM_COUNT = "usr_count";
        public const string DIALOGUE_TYPE = "dialogue_type";
    }
}
