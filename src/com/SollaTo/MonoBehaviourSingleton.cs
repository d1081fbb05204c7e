using UnityEngine;

namespace com.SollaTo {
    public abstract class MonoBehaviourSingleton<T> : MonoBehaviour where T : MonoBehaviour {

        private static T instance;

        public static T Instance {
            get {
                if (instance != null)
                    return instance;
                return instance = GetMonoBehaviourSingleton();
            }
        }

        protected abstract T Typed { get; }

        protected virtual void Awake() {
            instance = Typed;
        }

        public static T GetMonoBehaviourSingleton(string gameObjectPrefix = "_singleton_") 
        {
            var singleton = FindObjectOfType<T>();
            if (singleton != null)
                return singleton;

            var gameObject = new GameObject(
                gameObjectPrefix + typeof(T).Name
            );
            singleton = gameObject.AddComponent<T>();
            return singleton;
        }

    }
}
