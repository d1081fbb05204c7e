using System;

namespace com.SollaTo {
    public class DestoryGameObject : UnityEngine.MonoBehaviour {

        public UnityEngine.GameObject target;

        public void DoDestroy()
        {
            UnityEngine.Object.Destroy(target);
        }

    }
}
