namespace Assets.com.SollaTo.Framework
{
    using System;

    public static class EnumUtil
    {
        /// <summary>
        /// A random defined value of the enum T.
        /// </summary>
        public static T GetRandomValue<T>()
        {
            // An enum with no members leaves an empty array, and reading index 0 then throws.
            var values = (T[])Enum.GetValues(typeof(T));
            return values[UnityEngine.Random.Range(0, values.Length)];
        }
    }
}
