// Stand-in for UnityEngine.UI: the widgets keep their state; a Button's click is called by the host.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;

        /// <summary>
        /// Does nothing here; Unity sizes the RectTransform to the sprite's pixel size.
        /// </summary>
        public void SetNativeSize()
        {
        }
    }

    public class RawImage : Graphic
    {
        public Texture texture;
    }

    public class Text : Graphic
    {
        [SerializeField] private string textField = "";

        public string text
        {
            get { return textField; }
            set { textField = value; }
        }
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        [System.Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }
}
