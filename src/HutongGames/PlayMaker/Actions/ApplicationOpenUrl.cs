/*
 * Passes the url string to Unity's Application.OpenURL when the state is entered, then finishes in
 * the same frame. It does not run again until the state is re-entered.
 */
namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory(ActionCategory.Application)]
    [Tooltip("Open a Url link in the browser")]
    public class ApplicationOpenUrl : FsmStateAction
    {
        [RequiredField]
        public FsmString url;
        [Tooltip("When in webPlayer, will open a new window, define the name of that window here.")]
        public FsmString WebWindowTitle;



        /// <summary>
        /// Only url is cleared here, and the empty string is not checked before it goes to OpenURL.
        /// </summary>
        public override void Reset()
        {
            url = string.Empty;
        }

        public override void OnEnter()
        {


                UnityEngine.Application.OpenURL(url.Value);
 

            Finish();
        }
    }
}
