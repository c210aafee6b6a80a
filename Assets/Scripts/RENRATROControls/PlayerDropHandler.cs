using UnityEngine;

namespace Assets.Scripts.RENRATROControls
{
    /// <summary>A seat of the new-game screen; Content is the player tile in it.</summary>
    public class PlayerDropHandler : MonoBehaviour
    {
        public GameObject Content;
        public GameObject EmptyMarker;

        /// <summary>Forgets a tile that has left the seat and shows whether the seat is empty.</summary>
        public void CheckContent()
        {
            if (Content != null && Content.transform.parent != transform)
            {
                Content = null;
            }
            EmptyMarker.SetActive(Content == null);
        }
    }
}
