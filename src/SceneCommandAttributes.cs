/*
 * Subclass of CommandAttributes that only passes its key and value to the base constructor.
 */
using Assets.Scripts.Com.Cyvalio.Game.QuestCore;

public class SceneCommandAttributes : CommandAttributes
{
    public SceneCommandAttributes(string key, string value) : base(key, value)
    {
    }
}
