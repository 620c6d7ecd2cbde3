/*
 * Captures a rectangle of the rendered screen as PNG bytes for a callback. TakeScreenshot only
 * records the request; the pixels are read later in OnPostRender, which Unity calls after the
 * camera this script sits on has rendered. Only one request is held at a time, so a second call
 * before the next render replaces the first request and its callback.
 */
using UnityEngine;

namespace Resource
{
    public class CameraUtilities : MonoBehaviour
    {
        #region Screen Shot Implementation

        public delegate void ScreenShotCallback(byte[] aScreenShotData);

        private bool takingScreenShot;

        private int screenShotX;

        private int screenShotY;

        private int screenShotWidth;

        private int screenShotHeight;

        private ScreenShotCallback screenShotCallback;

        public void TakeScreenshot(int aX, int aY, int aWidth, int aHeight, ScreenShotCallback aCallback)
        {
            takingScreenShot = true;

            screenShotX = aX;

            // The caller's aY is the rectangle's top edge, while ReadPixels counts rows up from
            // the bottom. For example, aY 300 with height 100 reads rows 200 to 300.
            screenShotY = aY - aHeight;

            screenShotWidth = aWidth;

            screenShotHeight = aHeight;

            screenShotCallback = aCallback;
        }

        private void OnPostRender()
        {
            if (!takingScreenShot)
            {
                return;
            }

            takingScreenShot = false;

            Texture2D lTexture = new Texture2D(screenShotWidth, screenShotHeight, TextureFormat.RGB24, false);

            Rect lRectangle = new Rect(screenShotX, screenShotY, screenShotWidth, screenShotHeight);

            lTexture.ReadPixels(lRectangle, 0, 0);

            lTexture.Apply();

            byte[] lBytes = lTexture.EncodeToPNG();

            // The PNG bytes are already encoded, so the temporary texture is destroyed before the
            // callback runs.
            Destroy(lTexture);

            screenShotCallback(lBytes);
        }
        
        #endregion
    }
}
