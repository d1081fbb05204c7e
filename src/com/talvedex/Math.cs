namespace com.talvedex
{
    public static class Math
    {
        public static float AbsoluteFromRelative01(float relative, float min, float max)
        {
            // Example: relative 0.5 between 10 and 20 gives 15. relative is not clamped.
            return min + relative * (max - min);
        }

        /// <summary>
        /// Where absolute lies from min (0) to max (1), kept within 0..1.
        /// </summary>
        public static float Relative01FromAbsolute(this float absolute, float min, float max)
        {
            // Example: 15 between 10 and 20 gives 0.5. Equal min and max divide by zero.
            return System.Math.Min(1f, System.Math.Max(0f, (absolute - min) / (max - min)));
        }
    }
}
