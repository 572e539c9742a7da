using UnityEngine;

namespace Assets.Scripts.Runtime
{
    /// <summary>
    /// The scene's sound settings object that the callback interfaces hand out.
    /// </summary>
    public class SoundModel : MonoBehaviour
    {
    }
}
