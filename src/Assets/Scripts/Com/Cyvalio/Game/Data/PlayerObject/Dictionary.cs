/*
 * Declares an empty class, with no fields or methods, in the player data namespace.
 */
using System.Collections.Generic;
using Assets.Scripts.Com.Cyvalio.Game.Data.InventoryObject;

namespace Assets.Scripts.Com.Cyvalio.Game.Data.PlayerObject
{
    class Dictionary
    {
    }
}
