/*
 * Copies text to the system clipboard by selecting all of it in a new TextEditor and calling Copy,
 * then finishes immediately.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory(ActionCategory.Application)]
    [ Tooltip("put string in the system clipboard")]
	public class Write_Clipboard : FsmStateAction
	{

		[RequiredField]
		public FsmString text;   
		public override void Reset()
		{
            text = string.Empty;
		}
		
		public override void OnEnter()
		{
			TextEditor te = new TextEditor();
			 te.text = text.Value;
			 te.SelectAll();
			 te.Copy();
			 Finish();

		}
		
	}
}
