using UnityEngine;

namespace TelraTia.Drawing
{
    public class CustomCanvas : Canvas
    {
        #region Unity methods

        protected override void Start()
        {
            base.Start();

            if(HardwareManager.Instance.IsTablet())
            {
                // This halves the canvas's starting brush scale on a tablet. A chalk tap later
                // sets BrushScale outright from the chalk's own size.
                m_BrushScale *= 0.5f;
            }
        }
        #endregion

        #region Public methods

        /// <summary>
        /// Resets the smooth line state using the canvas's own direction fields.
        /// </summary>
        /// <param name="bezierLastDirection">Bezier last direction.</param>
        /// <param name="lastDirection">Last direction.</param>
        public void CustomResetRenderSmoothLine(ref Vector2 bezierLastDirection, ref Vector2 lastDirection)
        {
            // Smoothing directions are reset on the canvas's own fields.
            this.ResetRenderSmoothLine(ref m_BezierLastDirection, ref m_LastDirection);
        }

        #endregion
    }
}
