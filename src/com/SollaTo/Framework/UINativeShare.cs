using System;

namespace com.SollaTo.Framework
{
    using global::com.SollaTo.TPS.NGUI;
    using UnityEngine;

    /// <summary>
    /// Share a text and a texture using the native share UI.
    /// </summary>
    public class UINativeShare : MonoBehaviour
    {
        /// <summary>
        /// The package name presets.
        /// </summary>
        public enum PackageNamePreset
        {
            Any,
            Facebook,
            Facebook3Party,
            Twitter,
            Instagram,
            GooglePlus,
            Custom,
        }

        #region Data

        public UIButton uiShareButton;

        /// <summary>
        /// Will share a texture from a UITexture UI component.
        /// </summary>
        public bool useTexture;

        /// <summary>
        /// The texture provider.
        /// </summary>
        public UITexture textureProvider;

        /// <summary>
        /// The caption.
        /// </summary>
        public string caption;

        /// <summary>
        /// The share message.
        /// </summary>
        public string message;

        /// <summary>
        /// The app that will be used to share the image.
        /// </summary>
        public PackageNamePreset app;

        /// <summary>
        /// A custom package name that what will be used to share the content.
        /// </summary>
        public string customPackageName;
        private EventDelegate shareDelegate;

        #endregion

        #region Private Interface

        /// <summary>
        /// Gets the package name.
        /// </summary>
        /// <param name="packageNamePreset">The preset name</param>
        private static string PackageName(PackageNamePreset packageNamePreset, string customPackageName = "")
        {
            if (packageNamePreset == PackageNamePreset.Facebook)
            {
                return "facebook.katana";
            }
            if (packageNamePreset == PackageNamePreset.Facebook3Party)
            {
                return "face";
            }
            if (packageNamePreset == PackageNamePreset.Twitter)
            {
                return "twi";
            }
            if (packageNamePreset == PackageNamePreset.Instagram)
            {
                return "insta";
            }
            if (packageNamePreset == PackageNamePreset.GooglePlus)
            {
                return "com.google.android.apps.plus";
            }
            if (packageNamePreset == PackageNamePreset.Custom)
            {
                // The custom name is returned as given, so it must be the exact package name.
                return customPackageName ?? string.Empty;
            }

            return string.Empty;
        }

        #endregion

        #region Public Interface

        /// <summary>
        /// Gets the caption, localized
        /// </summary>
        public string Caption
        {
            // The localized text is looked up on every read, so a language change applies to the
            // next share.
            get
            {
                return Localization.Get(caption);
            }
        }

        /// <summary>
        /// Gets the share message, localized.
        /// </summary>
        public string Message
        {
            get { return Localization.Get(message); }
        }

        /// <summary>
        /// Invokes the share logic, can be called in an NGui Event Delegate, for example.
        /// </summary>
        public void Share()
        {
            // Falls back to a text-only share when the texture is missing or useTexture is off.
            if (useTexture && this.textureProvider.mainTexture != null)
            {
                // The cast fails at runtime if the UITexture holds a texture that is not a
                // Texture2D.
                AndroidSocialGate.StartShareIntent(Caption, Message, (Texture2D)this.textureProvider.mainTexture, PackageName(app, customPackageName));
                return;
            }

            AndroidSocialGate.StartShareIntent(Caption, Message, PackageName(app, customPackageName));
        }

        protected virtual void Start()
        {
            // The delegate is kept so OnDestroy can remove the same instance from the button.
            shareDelegate = new EventDelegate(Share);

            // Adds the delegate to the button only once, so the share does not run twice per
            // click.
            uiShareButton.AddOnceToOnClick(shareDelegate);
        }

        protected virtual void OnDestroy()
        {
            uiShareButton.onClick.Remove(shareDelegate);
        }

        #endregion
    }
}
