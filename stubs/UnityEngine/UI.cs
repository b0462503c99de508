// Stand-in for Unity's UI: graphics that hold what they would draw, buttons the host taps, a
// scroll rect with Unity's inertia, the canvas scaler and the drag event type.
using System;

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color;
        public Material material;

        public RectTransform rectTransform => (RectTransform)transform;
    }

    public class Text : Graphic
    {
        public string text;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class RawImage : Graphic
    {
        public Texture texture;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
        public readonly ButtonClickedEvent onClick = new ButtonClickedEvent();

        public class ButtonClickedEvent
        {
            private Action listeners;

            public void AddListener(Action listener)
            {
                listeners += listener;
            }

            public void Invoke()
            {
                listeners?.Invoke();
            }
        }
    }

    public class ScrollRect : Behaviour
    {
        private const float DECELERATION_RATE = 0.135f;

        public RectTransform content;
        public Vector2 velocity;

        /// <summary>
        /// The content goes on by its velocity, which falls to 0.135 of itself each second and
        /// stops under 1.
        /// </summary>
        private void LateUpdate()
        {
            float decay = MathF.Pow(DECELERATION_RATE, Time.deltaTime);
            velocity = new Vector2(Slow(velocity.x, decay), Slow(velocity.y, decay));
            content.anchoredPosition += new Vector2(velocity.x * Time.deltaTime, velocity.y * Time.deltaTime);
        }

        private static float Slow(float speed, float decay) => Math.Abs(speed * decay) < 1 ? 0 : speed * decay;
    }

    public class CanvasScaler : Behaviour
    {
        public float scaleFactor = 1;
    }
}

namespace UnityEngine.EventSystems
{
    public class BaseEventData
    {
    }
}
