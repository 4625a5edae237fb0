// Stand-in for Unity's UI elements (UnityEngine.UI): Image, Text, RawImage and Button. Nothing is
// drawn; each keeps the state the scripts set and the host shows.
namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        /// <summary>The renderer's alpha that CrossFadeAlpha moves.</summary>
        public float alpha = 1;
        float fade_from, fade_to, fade_time, fade_length;

        /// <summary>Moves alpha to the target over duration seconds (at once for 0).</summary>
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            fade_from = this.alpha;
            fade_to = alpha;
            fade_time = 0;
            fade_length = duration;
            if (duration <= 0) this.alpha = alpha;
        }

        internal void Fade()
        {
            if (fade_time >= fade_length) return;
            fade_time += Time.deltaTime;
            alpha = fade_from + (fade_to - fade_from) * Mathf.Clamp01(fade_time / fade_length);
        }
    }

    public class Image : Graphic
    {
        float fill = 1;
        public float fillAmount { get => fill; set => fill = Mathf.Clamp01(value); }
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class RawImage : Graphic { }

    public class Button : Behaviour
    {
        public bool interactable = true;
    }
}
