/*
 * Runtime record for one board cell: its type, scene object and transform, item controller, flags
 * and effect type.
 */
using GameModel;
using UnityEngine;

namespace Assets.Scripts.Model
{
    public struct CellDescriptor
    {
        public CellType CellType;
        public GameObject CellObject;
        public Transform CellTransform;
        public ItemController ItemController;
        public CellFlags Flags;
        public EffectType EffectType;

        public bool CanMove
        {
            get
            {
                // The type test comes first, so ItemController is read only for item cells and may
                // be null on any other cell.
                return CellTypeTools.IsItem(CellType) && !ItemController.IsBusy && (Flags & CellFlags.Destroy) == 0 &&
                       (Flags & CellFlags.Blocked) == 0;
            }
        }
    }
}
