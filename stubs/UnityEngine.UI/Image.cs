// Stand-in for Unity's UnityEngine.UI.Image (sprite, fillAmount), written from the game's calls.
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Image : MaskableGraphic
    {
        // The texture each sprite is cut from: one per sprite, named after it.
        private static readonly Dictionary<Sprite, Texture> spriteTextures = new Dictionary<Sprite, Texture>();

        [SerializeField] private Sprite m_Sprite;
        [SerializeField] private float m_FillAmount = 1f;

        public Sprite sprite
        {
            get { return m_Sprite; }
            set { m_Sprite = value; }
        }

        public float fillAmount
        {
            get { return m_FillAmount; }
            set { m_FillAmount = value < 0f ? 0f : (value > 1f ? 1f : value); }
        }

        public override Texture mainTexture
        {
            get
            {
                if (m_Sprite == null) return WhiteTexture();
                Texture texture;
                if (!spriteTextures.TryGetValue(m_Sprite, out texture))
                {
                    texture = NewTexture(m_Sprite.name);
                    spriteTextures[m_Sprite] = texture;
                }
                return texture;
            }
        }
    }
}
