/*
 * Copies the render texture targeted by a camera into a CPU-side float texture, writes it as an
 * EXR file on the user's desktop, then finishes in the same frame. The two branches differ only in
 * the encoder flag, which compression selects.
 */
using System;
using UnityEngine;
using System.IO;


namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(" === Garbebex ===")]
    [Tooltip("esporta un rendertexture in un file exr")]
    public class Save_EXR : FsmStateAction
    {
        [RequiredField]
        public Camera _cameraWithRendTexture;


        [RequiredField]
        public FsmString filename;

        /// <summary>
        /// This defaults to true through the implicit bool conversion, which selects ZIP
        /// compression.
        /// </summary>
        public FsmBool compression = true;

        
        public override void Reset()
        {
           
        }


        public override void OnEnter()
        {
            if (compression.Value)
            {
                // ReadPixels copies from whichever RenderTexture is active, so the camera's target
                // must be made active first. A camera with no target texture makes the next line
                // throw.
                RenderTexture.active = _cameraWithRendTexture.targetTexture;
                // RGBAFloat keeps values above 1, which EXR can store. Mipmaps are off because
                // only the base level is written.
                Texture2D texture = new Texture2D(_cameraWithRendTexture.targetTexture.width, _cameraWithRendTexture.targetTexture.height, TextureFormat.RGBAFloat, false);
                texture.ReadPixels(new Rect(0, 0, _cameraWithRendTexture.targetTexture.width, _cameraWithRendTexture.targetTexture.height), 0, 0);
                // Apply uploads the read pixels to the GPU, while EncodeToEXR reads the CPU copy.
                texture.Apply();
                byte[] data = texture.EncodeToEXR(Texture2D.EXRFlags.CompressZIP);
                string folder = System.Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
                // The name is appended as given, so it needs its own ".exr" extension. An existing
                // file with that name is overwritten.
                File.WriteAllBytes(folder + "/" + filename.Value, data);
                // The temporary texture is destroyed after writing so that each entry does not
                // leave one behind.
                UnityEngine.Object.Destroy(texture);
            }

            else
            { 
                     RenderTexture.active = _cameraWithRendTexture.targetTexture;
                     Texture2D texture = new Texture2D(_cameraWithRendTexture.targetTexture.width, _cameraWithRendTexture.targetTexture.height, TextureFormat.RGBAFloat, false);
                     texture.ReadPixels(new Rect(0, 0, _cameraWithRendTexture.targetTexture.width, _cameraWithRendTexture.targetTexture.height), 0, 0);
                     texture.Apply();
                     // OutputAsFloat writes uncompressed 32-bit floats instead of half floats.
                     byte[] data = texture.EncodeToEXR(Texture2D.EXRFlags.OutputAsFloat);
                     string folder = System.Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
                     File.WriteAllBytes(folder + "/" + filename.Value, data);
                     UnityEngine.Object.Destroy(texture);
                  
            }

            Finish();
        }

  
    }

}
