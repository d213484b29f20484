/*
 * Per-level UI data asset that captures a screenshot, keeps it as a Base64 PNG string and can
 * rebuild the texture from that string; Crop cuts a square region around a point.
 */
using UnityEngine;

namespace TalroDor.Internal
{
    public class UILevelDataSO : ScriptableObject
    {
        public string Name;
        public int levelNum;
        public LevelInterface levelPrefab;

        public Texture2D texture;
        public Texture2D textureDefault;
        public string byteString;

        public void SaveImage()
        {
            texture = ScreenCapture.CaptureScreenshotAsTexture();
            var png = texture.EncodeToPNG();
            // Base64 keeps the PNG bytes in a plain serialized string field, which LoadImage
            // reverses.
            byteString = System.Convert.ToBase64String(png);
        }
        
        /// <summary>
        /// The bounds come from Screen, not tex, so tex is expected to match the screen size.
        /// </summary>
        public Texture2D Crop(Texture2D tex, int x, int y, int cropSize)
        {
            var tempTex = new Texture2D(cropSize, cropSize, TextureFormat.RGB24, false);
            Debug.Log(x);
            Debug.Log(y);
            Debug.Log(x - cropSize / 2);
            Debug.Log(y - cropSize / 2);
            Debug.Log(cropSize);

            // Clamps the centre so the square fits on screen: with cropSize 200 and x 50, x
            // becomes 100; with width 1080 and x 1050, x becomes 980.
            if (0 > (x - cropSize / 2))
            {
                x = cropSize / 2;
            }

            if (Screen.width < (x + cropSize / 2))
            {
                 x = Screen.width - cropSize/2;
            }
            
            if (0 > (y - cropSize / 2))
            {
                y = cropSize / 2;
            }

            if (Screen.height < (y + cropSize / 2))
            {
                y = Screen.height - cropSize/2;
            }
            
            // Still out of bounds only when cropSize exceeds the screen size; the blank texture is
            // returned then.
            if ((0 > (x - cropSize / 2)) || (0 > (y - cropSize / 2)) || (Screen.width < (x + cropSize / 2)) || (Screen.height < (y + cropSize / 2)))
            {
                Debug.Log("unable to return image");
                return tempTex;
            }

            Debug.Log(tex.GetPixels(x - cropSize / 2, y - cropSize / 2, cropSize, cropSize).Length);
            
            var pix = tex.GetPixels(x - cropSize / 2, y - cropSize / 2, cropSize, cropSize);
            tempTex.SetPixels(0, 0, cropSize, cropSize, pix);
            
            // Apply uploads the copied pixels so the texture can be rendered.
            tempTex.Apply();
            
            return tempTex;
        }

        public void LoadImage()
        {
            // Empty or one-character strings are treated as no saved image and leave texture
            // unchanged.
            if (string.IsNullOrEmpty(byteString))
            {
                return;
            }

            if (byteString.Length <= 1)
            {
                return;
            }
            // Malformed Base64 makes FromBase64String throw FormatException.
            var png = System.Convert.FromBase64String(byteString);
            // LoadImage replaces this size with the PNG's own dimensions.
            texture = new Texture2D(Screen.width , Screen.height);
            texture.LoadImage(png);
        }
        
    }
}
