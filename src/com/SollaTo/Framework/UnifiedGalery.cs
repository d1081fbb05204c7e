namespace com.SollaTo.Framework
{
    using System;
    using UnityEngine;

    /// <summary>
    /// Saves images as PNGs to the gallery folder "sdcard/Pictures"; ImageSaved reports each result.
    /// </summary>
    public static class UnifiedGalery
    {
        public class UnifiedGalerySaveResult
        {
            public bool isSuccess;
        }

        public static event Action<UnifiedGalerySaveResult> ImageSaved = delegate { };

        public static void SaveToGalery(Texture texture, string imageName)
        {
            var isSuccess = false;
            // Only a Texture2D can be encoded. Any other Texture, or null, reports a failure
            // without throwing.
            var texture2D = texture as Texture2D;
            if (texture2D != null)
            {
                try
                {
                    // The relative path resolves against the working directory.
                    texture2D.SaveToFile(IOUtil.GenerateUniquePath("sdcard".SlashedCombinePath("Pictures"), imageName, ".png"));
                    isSuccess = true;
                }
                catch (Exception)
                {
                    // Not a success: the file could not be written.
                }
            }

            // Raised exactly once per call, whether or not the save worked. The empty default
            // handler makes a null check unnecessary.
            ImageSaved(new UnifiedGalerySaveResult { isSuccess = isSuccess });
        }
    }
}
