/*
 * A PlayMaker action that, on entering its state, changes one property of the UI Image on the
 * given GameObject. update_value picks the property: alpha, RGB color, square size, Z rotation or
 * sprite. OnEnter caches the object and its Image, then calls GetValues. GetValues reads current
 * values only where the chosen operation needs them, and then always calls SetValues to apply the
 * change. The action finishes in the same frame it starts.
 */
using UnityEngine;
using UnityEngine.UI;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(" === Nico ===")]
    [Tooltip("get all the values for the editor")]
    public class Set_SpriteLight_Values : FsmStateAction
    {
        [RequiredField]
        public FsmGameObject SpriteLightGO;
        /// <summary>
        /// Selects the single property that GetValues and SetValues touch; each run changes only
        /// that one.
        /// </summary>
        public Operation update_value;
        public FsmFloat intensity;
        public FsmColor color;
        public FsmFloat color_value_R;
        public FsmFloat color_value_G;
        public FsmFloat color_value_B;
        public FsmFloat size;
        public FsmFloat rotation;
        /// <summary>
        /// SetValues overwrites this in the Rotation case with (0, 0, rotation), so any value set
        /// here is not used.
        /// </summary>
        public Vector3 rotationXYZ;
        private Color coloretemp;
        private float coloretempR;
        private float coloretempG;
        private float coloretempB;
        private Color coloreRGBA;
        private Vector2 sizeXY;
        public Sprite stencyl;

        GameObject cachedSpriteLightGO;
        Image cachedComponent;
        public enum Operation
        {
            Intensity,
            Color,
            Size,
            Rotation,
            Stencyl
        }

public override void Reset()
        {

        }
        public override void OnEnter()
        {

            cachedSpriteLightGO = SpriteLightGO.Value;
            // The object must carry an Image, because every case below uses cachedComponent.
            cachedComponent = cachedSpriteLightGO.GetComponent<Image>();
            GetValues();
            Finish();
        }

        public void GetValues()
        {
            //get values from the sprite light image
            switch (update_value)
            {
                //update intensity
                case Operation.Intensity:
                    // Stores the Image's current color so SetValues changes only its alpha; for
                    // example, (1, 0.5, 0, 1) with intensity 0.3 becomes (1, 0.5, 0, 0.3).
                    color.Value = cachedComponent.color;
                    coloretemp = color.Value;
                    break;
                //update color
                case Operation.Color:
                    // Copies the current alpha into intensity, so SetValues writes that same alpha
                    // back while taking R, G and B from the three color_value fields.
                    intensity.Value = cachedComponent.color.a;
                    color.Value = cachedComponent.color;
                    coloretempR = color_value_R.Value;
                    coloretempG = color_value_G.Value;
                    coloretempB = color_value_B.Value;

                    break;
                //update size
                case Operation.Size:
                    // Size, Rotation and Stencyl read nothing here, because SetValues uses the
                    // action's fields directly.
                    break;

            }
            SetValues();

        }
        public void SetValues()
        {
            //set value to the light
            switch (update_value)
            {
                //update intensity
                case Operation.Intensity:
                        coloretemp.a = intensity.Value;
                        cachedComponent.color = coloretemp;
                    break;
                //update color
                case Operation.Color:
                    coloreRGBA.a = intensity.Value;
                    coloreRGBA.r = coloretempR;
                    coloreRGBA.g = coloretempG;
                    coloreRGBA.b = coloretempB;
                    color.Value = coloreRGBA;
                    cachedComponent.color = color.Value;
                    break;
                //update size
                case Operation.Size:
                    // One value sets both width and height, so size 64 gives a 64 by 64 sizeDelta.
                    sizeXY.Set(size.Value, size.Value);
                    cachedComponent.rectTransform.sizeDelta = sizeXY;
                    break;
                //update rotation
                case Operation.Rotation:
                    rotationXYZ.Set(0, 0, rotation.Value);
                    // Sets world-space Euler angles, which replaces any X and Y tilt with zero.
                    cachedComponent.rectTransform.eulerAngles = rotationXYZ;
                    break;
                //update Stencyl
                case Operation.Stencyl:
                    // Replaces the Image's sprite with the stencyl asset assigned on the action.
                    cachedComponent.sprite = stencyl;
                    break;
            }
          }
    }
}
