using UnityEngine;

namespace com.SollaTo.TPS.NGUI
{
    public class UIDynamicGrid : MonoBehaviour
    {
        public bool dummyBelow;
        public Transform dummy;
        public Transform sibling;
        public UIGrid uiGrid;

        /// <summary>
        /// A dummy made here is created at the scene root; SetDummyIndex moves it next to the
        /// sibling before use.
        /// </summary>
        protected virtual void Awake()
        {
            if (dummy == null)
            {
                dummy = new GameObject("dummy").transform;
            }

            // Sorting is turned off so the grid keeps sibling order, which is where the dummy's
            // position matters.
            uiGrid.sorting = UIGrid.Sorting.None;
        }

        [ContextMenu("With dummy")]
        public void RepositionWithDummy()
        {
            // The dummy is placed right after or before the sibling and then included in the
            // grid's child list.
            SetDummyIndex();
            var activeChilds = uiGrid.GetChildList();
            activeChilds.Remove(dummy);
            activeChilds.Add(dummy);
            // Enabling the grid makes it reposition on its next update.
            uiGrid.enabled = true;
        }

        [ContextMenu("Without dummy")]
        public void RepositionWithoutDummy()
        {
            var activeChilds = uiGrid.GetChildList();
            activeChilds.Remove(dummy);
            // Hidden as well as removed, so the grid leaves no gap for it.
            dummy.gameObject.SetActive(false);
            uiGrid.enabled = true;
        }

        void SetDummyIndex()
        {
            dummy.gameObject.SetActive(true);
            dummy.parent = sibling.parent;
            dummy.SetSiblingIndex(sibling.GetSiblingIndex() + (dummyBelow ? 1 : 0));
        }
    }
}
