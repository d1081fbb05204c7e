namespace com.SollaTo.Framework.TPS.NGUI
{
    using UnityEngine;

    /// <summary>
    /// Reapplied every frame, in the editor too, so anything else that changes the overflow is
    /// overridden.
    /// </summary>
    [ExecuteInEditMode]
    [RequireComponent(typeof (UILabel))]
    public class ForceLabelOverflow : MonoBehaviour
    {
        UILabel uiLabel;
        public UILabel.Overflow overflow;

        void Awake()
        {
            uiLabel = GetComponent<UILabel>();
        }

        void Update()
        {
            if (uiLabel == null)
            {
                return;
            }
            uiLabel.overflowMethod = overflow;
        }
    }
}
