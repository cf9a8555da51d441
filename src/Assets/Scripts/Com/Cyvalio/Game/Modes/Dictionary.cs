/*
 * Declares an internal generic class with one type parameter and no members.
 */
namespace Assets.Scripts.Com.Cyvalio.Game.Modes
{
	internal class Dictionary<T> 
	{
	}
}
