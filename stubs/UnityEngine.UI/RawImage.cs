// Stand-in for Unity's UnityEngine.UI.RawImage (texture), written from the game's calls.
namespace UnityEngine.UI
{
    public class RawImage : MaskableGraphic
    {
        [SerializeField] private Texture m_Texture;

        public Texture texture
        {
            get { return m_Texture; }
            set { m_Texture = value; }
        }

        public override Texture mainTexture
        {
            get { return m_Texture != null ? m_Texture : WhiteTexture(); }
        }
    }
}
