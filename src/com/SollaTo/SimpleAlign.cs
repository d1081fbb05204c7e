using System;
using System.Linq;
using com.SollaTo.Framework;
using UnityEngine;

namespace com.SollaTo {
    [ExecuteInEditMode]
    public class SimpleAlign : MonoBehaviour {

        public Vector3 offset;
        public Transform[] objects = new Transform[0];

        public bool everyFrame = true;

        private void Update()
        {
            if (everyFrame)
                Align();
        }

        [ContextMenu("Align")]
        private void Align()
        {
            for (var idx = 1; idx < objects.Length; idx++)
                objects[idx].position = objects[idx - 1].position + offset;
        }

        [ContextMenu("searchObjectsInChildren()")]
        private void SearchObjectsInChildren()
        {
            objects = transform.Cast<Transform>().ToArray();
        }

    }
}
