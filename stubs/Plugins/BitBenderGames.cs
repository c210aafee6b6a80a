// Stand-in for the BitBenderGames touch camera plug-in: it holds the zoom (there is no touch input or rendering).
using UnityEngine;

namespace BitBenderGames
{
    public class MobileTouchCamera : MonoBehaviour
    {
        public float CamZoomMin = 4f;
        public float CamZoomMax = 12f;

        public float CamZoom { get; set; } = 12f;
    }
}
