using System;
using System.Collections;
using com.SollaTo;
using com.SollaTo.Framework;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace com.sollato {

    public class Screenshot : MonoBehaviourSingleton<Screenshot> {
        private Texture2D texture;
        public string folder = "screenshots";
        public string filePrefix = "screenshot";

        private string ScreenshotPath {
            get { return IOUtil.GenerateUniquePath(ScreenshotDirectory, String.Format("{0} {1}", filePrefix, DateTime.Now.ToString("yyyy-MM-dd HH.mm.ss")), ".png"); }
        }

        private string ScreenshotDirectory {
            get { return "sdcard".SlashedCombinePath(folder); }
        }

        #region Overhead

        protected override Screenshot Typed {
            get { return this; }
        }
        #endregion

        public void DestroyTexture()
        {
            DestroyObject(texture);
        }
        public void TakeAndSave()
        {
            StartCoroutine(TakeScreenshotInternal());
        }

        public void Take(bool saveToFile, bool destroyTextureAfterUsing,
            Action<Texture2D> action = null,
            Action preScreenshot = null,
            Action postScreenshot = null
        )
        {
            StartCoroutine(TakeScreenshotInternal(saveToFile, destroyTextureAfterUsing, action, preScreenshot, postScreenshot));
        }

        private IEnumerator TakeScreenshotInternal(
            bool saveToFile = true, bool destroyTextureAfterUsing = true, 
            Action<Texture2D> action = null,
            Action preScreenshot = null,
            Action postScreenshot = null
        )
        {
            if (texture != null)
                DestroyTexture();

            if (preScreenshot != null) preScreenshot();

            yield return new WaitForEndOfFrame();
            texture = GetScreenshotAsTexture2D();
            if (action != null) action(texture);

            
            try {
                if (saveToFile && texture != null)
                    texture.SaveToFile(ScreenshotPath);
            } catch (Exception ex) {
                Debug.LogException(ex);
            }


            if (postScreenshot != null) postScreenshot();

            if (destroyTextureAfterUsing) {
                DestroyObject(texture);
            }
        }


        private static Texture2D GetScreenshotAsTexture2D()
        {
            var screenShotTexture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
            
            screenShotTexture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
            screenShotTexture.Apply();
 
            return screenShotTexture;
        }

    }
}
