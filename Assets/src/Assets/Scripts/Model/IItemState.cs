/*
 * Item state contract: busy and respawn flags, plus per-frame update, press and drag handlers.
 */
using GameModel;

namespace Assets.Scripts.Model
{
    public interface IItemState
    {
        bool IsRespawn { get; }
        bool IsBusy { get; }
        void Update(float time, ItemController item);
        void OnPressed(bool pressed, ItemController item);
        void OnDrag(ItemController item);
    }
}
