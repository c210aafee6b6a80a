using UnityEngine;

namespace Assets.Scripts.RENRATROControls
{
    /// <summary>The pointer direction that picks a tile up (the other direction scrolls the list).</summary>
    public enum DragTriggerDir
    {
        Any,
        Horizontal
    }

    /// <summary>A player tile that moves to a seat (without pointer drags here: a click seats it, NewGameManager.PlayerClicked).</summary>
    public class PlayerDragHandler : MonoBehaviour
    {
        public DragTriggerDir DragTriggerDir;
    }
}
