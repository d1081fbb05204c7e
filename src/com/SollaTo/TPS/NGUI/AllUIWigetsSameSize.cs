using UnityEngine;

namespace com.SollaTo.TPS.NGUI
{
    public class AllUIWigetsSameSize : MonoBehaviour
    {
        public int widgetWidth;
        public int widgetHeight;
        public UIWidget[] uiWidgets;

        /// <summary>
        /// Editor helper; it includes widgets on this object as well as its children.
        /// </summary>
        [ContextMenu("Search widgets in children")]
        public void SearchWidgetsInChildren()
        {
            uiWidgets = GetComponentsInChildren<UIWidget>();
        }

        void Start()
        {
        }

        /// <summary>
        /// Runs only in the editor when values change; it resizes every listed widget while the
        /// component is enabled, and a null array throws.
        /// </summary>
        protected virtual void OnValidate()
        {
            if (enabled)
            {
                foreach (var w in uiWidgets)
                {
                    w.width = widgetWidth;
                    w.height = widgetHeight;
                }
            }
        }
    }
}
