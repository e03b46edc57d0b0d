/*
 * Exposes a static SetDirty hook that takes an Fsm; its body does nothing.
 */
using UnityEngine;
using UnityEngine.Profiling;

namespace HutongGames.PlayMaker
{
	public class UpdateHelper
	{
        public static void SetDirty(Fsm fsm)
        {
        }
    }
}
