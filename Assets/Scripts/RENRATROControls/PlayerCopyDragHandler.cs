using UnityEngine;

namespace Assets.Scripts.RENRATROControls
{
    /// <summary>A player tile of which a copy is seated while the tile stays in the list (the AI, which may play several seats).</summary>
    public class PlayerCopyDragHandler : MonoBehaviour
    {
        public DragTriggerDir DragTriggerDir;
    }
}
