// Stand-in for Unity's UnityEngine.UI.Graphic and MaskableGraphic (colour, alpha cross-fade, main texture), written from the game's calls.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(CanvasRenderer))]
    public abstract class Graphic : UIBehaviour
    {
        private static Texture whiteTexture;

        [SerializeField] private Color m_Color = new Color(1f, 1f, 1f, 1f);

        // The running CrossFadeAlpha, stepped in Update.
        private bool fading;
        private float fadeFrom, fadeTo, fadeDuration, fadeElapsed;
        private bool fadeIgnoreTimeScale;

        public Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }

        // The CanvasRenderer on this GameObject, added when there is none yet.
        public CanvasRenderer canvasRenderer
        {
            get { return gameObject.GetComponent<CanvasRenderer>() ?? gameObject.AddComponent<CanvasRenderer>(); }
        }

        public virtual Texture mainTexture
        {
            get { return WhiteTexture(); }
        }

        // Fades the CanvasRenderer's alpha from its current value to alpha over duration seconds
        // (unscaled time when ignoreTimeScale); a new call replaces the running fade.
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            CanvasRenderer cr = canvasRenderer;
            fading = false;
            float start = cr.GetAlpha();
            if (start == alpha) return;
            if (duration <= 0f || !gameObject.activeInHierarchy)
            {
                cr.SetAlpha(alpha);
                return;
            }
            fadeFrom = start;
            fadeTo = alpha;
            fadeDuration = duration;
            fadeElapsed = 0f;
            fadeIgnoreTimeScale = ignoreTimeScale;
            fading = true;
        }

        void Awake()
        {
            if (gameObject.GetComponent<CanvasRenderer>() == null) gameObject.AddComponent<CanvasRenderer>();
        }

        void Update()
        {
            if (!fading) return;
            fadeElapsed += fadeIgnoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
            float t = fadeElapsed >= fadeDuration ? 1f : fadeElapsed / fadeDuration;
            canvasRenderer.SetAlpha(fadeFrom + (fadeTo - fadeFrom) * t);
            if (t >= 1f) fading = false;
        }

        internal static Texture WhiteTexture()
        {
            if (whiteTexture == null) whiteTexture = NewTexture("UnityWhite");
            return whiteTexture;
        }

        internal static Texture NewTexture(string name)
        {
            Texture texture = new Texture();
            texture.name = name;
            return texture;
        }
    }

    public abstract class MaskableGraphic : Graphic
    {
    }
}
