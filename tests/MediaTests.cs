using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using com.sollato;
using com.SollaTo;
using com.SollaTo.Framework;
using com.SollaTo.TPS.NGUI;
using UnityEngine;
using Xunit;

public class MediaTests : SceneTest, IDisposable
{
    /// <summary>
    /// Each test runs with its own temp directory as the current one, so relative sdcard/ paths
    /// land there.
    /// </summary>
    readonly string home = Directory.GetCurrentDirectory(), temp = Directory.CreateTempSubdirectory().FullName;

    public MediaTests() => Directory.SetCurrentDirectory(temp);

    public new void Dispose()
    {
        base.Dispose();
        // The old directory is restored before the temp one is deleted.
        Directory.SetCurrentDirectory(home);
        Directory.Delete(temp, true);
    }

    static string[] Pngs(string dir)
    {
        // Ordering by length puts a " (1)" name after the plain one, so names[1] is the second
        // shot.
        var files = Directory.GetFiles(dir).OrderBy(f => f.Length).ToArray();
        // Every file must start with the 8-byte PNG signature.
        Assert.All(files, f => Assert.Equal(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, File.ReadAllBytes(f).Take(8)));
        return files.Select(Path.GetFileName).ToArray();
    }

    static UITexture Texture(Component parent, Texture t)
    {
        var u = Add<UITexture>("Texture", parent);
        u.mainTexture = t;
        return u;
    }

    [Fact] // Callbacks in order, a PNG under sdcard/screenshots, a unique second name, the texture destroyed or kept.
    public void ScreenshotSavesPng()
    {
        var s = Add<Screenshot>();
        Activate(s);
        var seen = new List<string>();
        Texture2D shot = null;
        // "pre" runs at once; the shot callback and "post" wait a frame.
        s.Take(true, true, t => seen.Add("shot " + (shot = t).width), () => seen.Add("pre"), () => seen.Add("post"));
        Assert.Equal(new[] { "pre" }, seen);
        Player.Frame(1);
        Assert.Equal(new[] { "pre", "shot 640", "post" }, seen);
        // Passing true for the texture flag destroys the texture after the callback, so it
        // compares equal to null.
        Assert.True(shot == null);
        s.TakeAndSave();
        Player.Frame(1);
        var names = Pngs("sdcard/screenshots");
        Assert.Equal(2, names.Length);
        Assert.Matches(@"^screenshot \d{4}-\d\d-\d\d \d\d\.\d\d\.\d\d( \(1\))?\.png$", names[1]);
        // With both flags false nothing is saved and the texture survives.
        s.Take(false, false, t => shot = t);
        Player.Frame(1);
        Assert.True(shot != null);
        Assert.Equal(2, Pngs("sdcard/screenshots").Length);
    }

    [Fact] // The button takes a screenshot into the preview sized by the anchors, fires the trigger; watermark only during capture.
    public void ScreenshotWidgetPreviews()
    {
        var w = Add<UIScreenshotWidget>();
        w.screenshotAnimator = Add<Animator>("Animator", w);
        w.screenshotAnimatorTrigger = "flash";
        w.screenshotPreview = Texture(w, null);
        w.screenshotPreviewAnchors = Add<UIWidget>("Anchors", w);
        w.screenshotPreviewAnchors.width = 320;
        w.uiTakeScreenshotButton = Add<UIButton>("Button", w);
        w.watermark = Add<UIWidget>("Watermark", w);
        w.watermark.enabled = false;
        w.watermark.alpha = 0;
        w.watermark.gameObject.SetActive(false);
        w.activateGameObjectOfWatermark = true;
        Activate(w);
        Player.Frame(1);
        var m = w.watermark;
        // The watermark is shown fully only while the capture runs, then it goes back to hidden.
        Func<string> state = () => m.gameObject.activeSelf + " " + m.enabled + " " + m.alpha;
        w.uiTakeScreenshotButton.InvokeOnClick();
        Assert.Equal("True True 1", state());
        Assert.Null(w.screenshotPreview.mainTexture);
        Player.Frame(1);
        Assert.Equal("False False 0", state());
        Assert.Equal(640, w.screenshotPreview.mainTexture.width);
        // The preview takes its width, 320, from the anchors.
        Assert.Equal("320x100", w.screenshotPreview.width + "x" + w.screenshotPreview.height);
        Assert.True(w.screenshotAnimator.GetBool("flash"));
    }

    [Fact] // Save writes a PNG named after the localized key in sdcard/Pictures and toasts success; no Texture2D toasts failure; the toast can be turned off.
    public void SaveTextureToGalery()
    {
        var g = Add<UISaveTextureToGalery>();
        g.uiSaveButton = Add<UIButton>("Save", g);
        g.uiTextureProvider = Texture(g, new Texture2D(4, 4));
        Activate(g);
        Player.Frame(1);
        g.uiSaveButton.InvokeOnClick();
        Assert.Matches(@"^screenshot \d{4}-\d\d-\d\d \d\d\.\d\d\.\d\d\.png$", Pngs("sdcard/Pictures").Single());
        g.useDateTime = false;
        // With no date and an empty key the file is plain "screenshot.png".
        g.imageNameLocalizationKey = "";
        g.uiSaveButton.InvokeOnClick();
        Assert.Contains("screenshot.png", Pngs("sdcard/Pictures"));
        // A plain Texture is not a Texture2D, so nothing is written and the failure toast is
        // logged.
        g.uiTextureProvider.mainTexture = new Texture();
        g.uiSaveButton.InvokeOnClick();
        Assert.Equal(2, Pngs("sdcard/Pictures").Length);
        Assert.Equal(new[] { "Toast: Image saved!", "Toast: Image saved!", "Toast: Couldn't save image :'(" }, logs);
        Localization.dictionary["photo.name"] = "Foto";
        g.imageNameLocalizationKey = "photo.name";
        // With the notification off no toast is logged, so the log count stays 3.
        g.nativeNotificationOnComplete = false;
        g.uiTextureProvider.mainTexture = new Texture2D(4, 4);
        g.uiSaveButton.InvokeOnClick();
        // Localization.dictionary is shared, so added keys are removed before other tests run.
        Localization.dictionary.Remove("photo.name");
        Assert.Contains("Foto.png", Pngs("sdcard/Pictures"));
        Assert.Equal(3, logs.Count);
    }

    [Fact] // Share passes the localized caption, message and package, with the texture or text only.
    public void NativeShare()
    {
        var s = Add<UINativeShare>();
        s.uiShareButton = Add<UIButton>("Share", s);
        s.textureProvider = Texture(s, new Texture2D(8, 4));
        s.useTexture = true;
        s.caption = "share.caption";
        s.message = "Hi";
        s.app = UINativeShare.PackageNamePreset.Twitter;
        Localization.dictionary["share.caption"] = "Look";
        Activate(s);
        Player.Frame(1);
        s.uiShareButton.InvokeOnClick();
        // From here on the caption key has no entry, so the key itself is passed.
        Localization.dictionary.Remove("share.caption");
        s.app = UINativeShare.PackageNamePreset.Custom;
        s.customPackageName = "com.x";
        // Without a texture, or with useTexture off, the share is text only and logs no image
        // size.
        s.textureProvider.mainTexture = null;
        s.uiShareButton.InvokeOnClick();
        s.useTexture = false;
        s.app = UINativeShare.PackageNamePreset.GooglePlus;
        s.uiShareButton.InvokeOnClick();
        Assert.Equal(new[]
        {
            "Share: caption \"Look\", message \"Hi\", package \"twi\", image 8x4",
            "Share: caption \"share.caption\", message \"Hi\", package \"com.x\"",
            "Share: caption \"share.caption\", message \"Hi\", package \"com.google.android.apps.plus\""
        }, logs);
    }
}
