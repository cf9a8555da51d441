/// <summary>
/// Single member Finished, value zero, so an unset field already reads Finished.
/// </summary>
public enum IntroSceneState
{
    Finished
}
