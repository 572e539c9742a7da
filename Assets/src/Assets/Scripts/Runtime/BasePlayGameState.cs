namespace Assets.Scripts.Runtime
{
    /// <summary>
    /// The state type that the callback interfaces switch to.
    /// </summary>
    public abstract class BasePlayGameState
    {
    }
}
