/*
 * Read-write player model and initialization flag used while loading a level.
 */
using GameModel;

namespace Assets.Scripts.Runtime
{
    public interface ILoadLevelCallback
    {
        PlayerModel Player { get; set; }
        bool FacebookInitialized { get; set; }
    }
}
