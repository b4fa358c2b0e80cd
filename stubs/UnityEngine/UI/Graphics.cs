// Stand-in for Unity's UI graphics (Graphic, MaskableGraphic, Image, Text): they keep their state, only what this project calls.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        [SerializeField] private Color _color = Color.white;
        public Color color { get => _color; set => _color = value; }
        public RectTransform rectTransform => (RectTransform)transform;
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        [SerializeField] private Sprite _sprite;
        [SerializeField] private float _fillAmount = 1;
        [SerializeField] private bool _preserveAspect;

        public Sprite sprite { get => _sprite; set => _sprite = value; }
        /// <summary>Clamped to 0..1 on set.</summary>
        public float fillAmount { get => _fillAmount; set => _fillAmount = Mathf.Clamp01(value); }
        public bool preserveAspect { get => _preserveAspect; set => _preserveAspect = value; }

        /// <summary>Sizes the rect to the sprite's rect.</summary>
        public void SetNativeSize()
        {
            if (_sprite != null) rectTransform.sizeDelta = _sprite.rect.size;
        }
    }

    public class Text : MaskableGraphic
    {
        [SerializeField] private string _text = "";
        /// <summary>Stored verbatim, rich-text tags included.</summary>
        public string text { get => _text; set => _text = value; }
    }
}
