/// <summary>
/// Empty class: it holds no members and adds no behaviour.
/// </summary>
public class MeshUtilities
{
}
