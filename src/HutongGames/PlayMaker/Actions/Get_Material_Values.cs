/*
 * Reads the current state of a UI Image on the given GameObject when the state is entered, then
 * finishes in the same frame. It copies the Image's alpha, full color, RectTransform size and
 * world rotation into four FSM variables.
 */
using UnityEngine;
using UnityEngine.UI;


namespace HutongGames.PlayMaker.Actions
{


    [ActionCategory(" === Garbebex ===")]
    [Tooltip("get all the values of the Image component assigned to a sprite")]
    public class Get_Material_Values : FsmStateAction
    {

        [RequiredField]
        public FsmGameObject SpriteLightGO;

        [RequiredField]
        [UIHint(UIHint.Variable)]
        public FsmFloat  intensity;

        [RequiredField]
        [UIHint(UIHint.Variable)]
        public FsmColor color;

        [RequiredField]
        [UIHint(UIHint.Variable)]
        public FsmVector2 size;

        [RequiredField]
        [UIHint(UIHint.Variable)]
        public FsmVector3 rotation;


        private GameObject cachedSpriteLightGO;
        private Image cachedComponent;

        public override void Reset()
        {

        }

        public override void OnEnter()
        {

           
            cachedSpriteLightGO = SpriteLightGO.Value;
            // If the GameObject has no Image, cachedComponent is null and the reads below throw,
            // which leaves the outputs unset.
            cachedComponent = cachedSpriteLightGO.GetComponent<Image>();

            // intensity is just the alpha channel, which color also carries, so a color of
            // (1,1,1,0.5) gives intensity 0.5.
            intensity.Value = cachedComponent.color.a;
            color.Value = cachedComponent.color;
            // sizeDelta equals the rect size only when the anchors coincide. With stretched
            // anchors it is the offset from the anchor area.
            size.Value = cachedComponent.rectTransform.sizeDelta;
            // eulerAngles is the world rotation, so any parent rotation is included.
            rotation.Value = cachedComponent.rectTransform.eulerAngles;

            Finish();
        }
    }
}
