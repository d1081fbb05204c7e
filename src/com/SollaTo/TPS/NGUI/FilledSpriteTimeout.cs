using com.talvedex;

namespace com.SollaTo.TPS.NGUI
{
    using UnityEngine;

    /// <summary>
    /// Fills a UIBasicSprite to create a timeout effect.
    /// </summary>
    [RequireComponent(typeof (UIBasicSprite))]
    public class FilledSpriteTimeout : MonoBehaviour
    {
        /// <summary>
        /// Event handler for the FillComplete event.
        /// </summary>
        public delegate void FilledSpriteTimeoutEventHandler(FilledSpriteTimeout filledSpriteTimeout);

        /// <summary>
        /// completeAt, startedAt and progress are absolute clock times, not durations.
        /// </summary>
        private float completeAt;
        private float startedAt;
        private float progress;

        public UIBasicSprite sprite;
        public bool ignoreTimeScale;
        public bool reverse;

        /// <summary>
        /// Raised when the sprite reaches 100% of fillAmount.
        /// </summary>
        public event FilledSpriteTimeoutEventHandler FillCompleted = delegate { };

        /// <summary>
        /// If no sprite is assigned, a UISprite is fetched and forced to Filled, because fillAmount
        /// has no visible effect on other types.
        /// </summary>
        protected virtual void Awake()
        {
            if (sprite == null)
            {
                sprite = GetComponent<UISprite>();
            }

            sprite.type = UIBasicSprite.Type.Filled;
        }

        protected virtual void Update()
        {
            progress = ignoreTimeScale ? progress + RealTime.deltaTime : progress + Time.deltaTime;
            // Keeps completeAt nonzero before StartTimeout has run. This presumably stops the
            // relative calculation from dividing by zero.
            if (completeAt == 0)
            {
                completeAt = 1E-10f;
            }

            // E.g. a start at 10, a duration of 4 and a progress of 12 gives a fill of 0.5, or 0.5
            // in reverse too.
            sprite.fillAmount = reverse
                                    ? 1 - progress.Relative01FromAbsolute(startedAt, completeAt)
                                    : progress.Relative01FromAbsolute(startedAt, completeAt);

            // Completion uses a 0.001 tolerance, so the event fires once when the fill gets close
            // to the end and the component then disables itself.
            if (reverse && System.Math.Abs(sprite.fillAmount) < 0.001f)
            {
                enabled = false;
                FillCompleted(this);
            }
            else if (!reverse && System.Math.Abs(sprite.fillAmount - 1) < 0.001f)
            {
                enabled = false;
                FillCompleted(this);
            }
        }

        /// <summary>
        /// Starts a timeout that lasts <paramref name="duration"/> seconds.
        /// </summary>
        public void StartTimeout(float duration)
        {
            enabled = true;

            startedAt = ignoreTimeScale ? RealTime.time : Time.time;
            completeAt = startedAt + duration;
            // progress counts from startedAt, so it stays on the same clock chosen by
            // ignoreTimeScale.
            progress = startedAt;
        }

        /// <summary>
        /// Stops the timeout and keeps the sprite width the actual value.
        /// </summary>
        public void StopTimeout()
        {
            enabled = false;
        }
    }
}
