namespace com.SollaTo.Framework
{
    using UnityEngine;

    public static class ObjectExtensions
    {
        /// <summary>
        /// The engine's Instantiate, typed.
        /// </summary>
        public static T Instantiate<T>(this T original) where T : Object
        {
            // Lets a call read original.Instantiate() and keep its type without a cast.
            return Object.Instantiate<T>(original);
        }
    }
}
