// Stand-in for Unity's CanvasRenderer (the alpha a Graphic is drawn with), written from the game's calls.
namespace UnityEngine
{
    public class CanvasRenderer : Component
    {
        // Runtime state, not serialized: a copy starts fully opaque.
        private float alpha = 1f;

        public float GetAlpha()
        {
            return alpha;
        }

        public void SetAlpha(float alpha)
        {
            this.alpha = alpha;
        }
    }
}
