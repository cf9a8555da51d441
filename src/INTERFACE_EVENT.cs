/// <summary>
/// UI event kinds; CLICK, the only member, is sent by AtomMouseClick as its name string.
/// </summary>
public enum INTERFACE_EVENT
{
    CLICK
}
