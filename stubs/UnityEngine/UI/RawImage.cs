// Stand-in for UnityEngine.UI.RawImage (the engine is not available here): a UI surface showing a
// texture through a UV rectangle (0,0,1,1 = the whole texture); nothing is drawn.
namespace UnityEngine.UI
{
    public class RawImage : Graphic
    {
        [SerializeField] Texture m_Texture;
        [SerializeField] Rect m_UVRect = new Rect(0f, 0f, 1f, 1f);

        public Texture texture
        {
            get { return m_Texture; }
            set { m_Texture = value; }
        }

        public Rect uvRect
        {
            get { return m_UVRect; }
            set { m_UVRect = value; }
        }
    }
}
