/*
 * Converts one input color to HSV and to a hex string in a single pass when the state is entered,
 * writes the four results into FSM variables, then finishes. The private fields only hold the
 * values between the RGBToHSV call and the copies into the outputs.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(" === Garbebex ===")]
    [Tooltip("manage color conversion from RGB to HSV and HEX")]
    public class Color_Conversions : FsmStateAction
    {
        public FsmColor colore_input;

        private Color coloreRGB;
        private float colore_H;
        private float colore_S;
        private float colore_V;


        public FsmFloat colore_output_H;
        public FsmFloat colore_output_S;
        public FsmFloat colore_output_V;
        public FsmString colore_output_HEX;

        public override void Reset()
        {
         
        }
        public override void OnEnter()
        {
            coloreRGB = colore_input.Value;

            // RGBToHSV gives hue, saturation and value each in 0..1, so pure red (1,0,0) gives H
            // 0, S 1, V 1.
            Color.RGBToHSV(coloreRGB, out colore_H, out colore_S, out colore_V);

            colore_output_H.Value = colore_H;
            colore_output_S.Value = colore_S;
            colore_output_V.Value = colore_V;


            // ToHtmlStringRGB drops alpha and writes no leading '#', so pure red becomes "FF0000".
            colore_output_HEX.Value = ColorUtility.ToHtmlStringRGB(coloreRGB);



            Finish();
        }
    }
}
