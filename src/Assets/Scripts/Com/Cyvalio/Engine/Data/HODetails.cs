/*
 * Declares an empty class with no fields; its parameterless constructor does nothing.
 */
using UnityEngine;
namespace Assets.Scripts.Com.Cyvalio.Engine.Data
{
    public class HODetails
    {
        public HODetails()
        {
 
        }           
    }
}
