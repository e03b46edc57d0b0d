/*
 * Pushes six float values into six UI Slider components, one per GameObject, when the state is
 * entered, then finishes. Each GameObject and float pair is handled the same way in a fixed order:
 * fetch the object, look up its Slider, then assign the value. The private fields are overwritten
 * on every entry and only hold the lookups for the current pass.
 */
using UnityEngine;
using UnityEngine.UI;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(" === Garbebex ===")]
    [Tooltip("set the values of the UI sliders since they can not be reached by a prefab.")]
    public class Set_Sliders : FsmStateAction
    {

        [RequiredField]
        public FsmGameObject IntensityGO;
        public FsmFloat intensity;

        [RequiredField]
        public FsmGameObject SizeGO;
        public FsmFloat size;

        [RequiredField]
        public FsmGameObject RotationGO;
        public FsmFloat rotation;

        [RequiredField]
        public FsmGameObject ColorRGO;
        public FsmFloat color_R;

        [RequiredField]
        public FsmGameObject ColorGGO;
        public FsmFloat color_G;

        [RequiredField]
        public FsmGameObject ColorBGO;
        public FsmFloat color_B;


        private GameObject cachedIntensityGO;
        private Slider cachedIntensityComponent;

        private GameObject cachedSizeGO;
        private Slider cachedSizeComponent;

        private GameObject cachedRotationGO;
        private Slider cachedRotationComponent;

        private GameObject cachedColorRGO;
        private Slider cachedColorRComponent;

        private GameObject cachedColorGGO;
        private Slider cachedColorGComponent;

        private GameObject cachedColorBGO;
        private Slider cachedColorBComponent;

        public override void Reset()
        {

        }

        public override void OnEnter()
        {
            cachedIntensityGO = IntensityGO.Value;
            // A GameObject without a Slider gives null here and the assignment throws. Any sliders
            // later in the order are then left unchanged.
            cachedIntensityComponent = cachedIntensityGO.GetComponent<Slider>();
            // Setting Slider.value clamps it to the slider's min and max and fires onValueChanged,
            // so with a 0..1 range, 1.5 becomes 1. If wholeNumbers is on, the value is also
            // rounded.
            cachedIntensityComponent.value = intensity.Value;


            cachedSizeGO = SizeGO.Value;
            cachedSizeComponent = cachedSizeGO.GetComponent<Slider>();
            cachedSizeComponent.value = size.Value;


            cachedRotationGO = RotationGO.Value;
            cachedRotationComponent = cachedRotationGO.GetComponent<Slider>();
            cachedRotationComponent.value = rotation.Value;

            // The three color sliders each take a separate channel float, so each channel is set
            // on its own slider.
            cachedColorRGO = ColorRGO.Value;
            cachedColorRComponent = cachedColorRGO.GetComponent<Slider>();
            cachedColorRComponent.value = color_R.Value;

            cachedColorGGO = ColorGGO.Value;
            cachedColorGComponent = cachedColorGGO.GetComponent<Slider>();
            cachedColorGComponent.value = color_G.Value;

            cachedColorBGO = ColorBGO.Value;
            cachedColorBComponent = cachedColorBGO.GetComponent<Slider>();
            cachedColorBComponent.value = color_B.Value;

            Finish();
        }
    }
}
