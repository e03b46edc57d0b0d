/*
 * Reads the machine's network adapters and stores the physical address of the first adapter that
 * reports a non-empty one into MACaddress. It also builds a prefixed string in MACfull. It runs
 * once per state entry and finishes right away.
 */
using System.Net.NetworkInformation;
using UnityEngine;


namespace HutongGames.PlayMaker.Actions

{
    [ActionCategory(" === Garbebex ===")]
    [Tooltip("gets the MAC address and builds a unique MAC id")]
    public class MAC_address : FsmStateAction
    {
        [UIHint(UIHint.Variable)]
        [RequiredField]
        public FsmString MACaddress;
        public string MACfull;
        private string MACprefix = "MACid:";


        public override void Reset()
        {
            MACaddress = string.Empty;
            MACprefix = "MACid:";
            MACfull = string.Empty;
        }

        public string GetMACAddress()
        {
            NetworkInterface[] nics = NetworkInterface.GetAllNetworkInterfaces();        
            // Clearing the value first lets the empty check below act as a "not found yet" flag.
            MACaddress.Value = string.Empty;
            foreach (NetworkInterface adapter in nics)
            {
                // Adapters that report an empty address are skipped this way, and once an address
                // is stored, later adapters are ignored. The text is hex digits with no
                // separators, for example "001A2B3C4D5E".
                if (MACaddress.Value == string.Empty)
                {
                    MACaddress.Value = adapter.GetPhysicalAddress().ToString();
                    MACfull = string.Concat(MACprefix, MACaddress);
                }
            }

            // If no adapter yields an address, MACfull keeps whatever it held before this call.
            return MACfull ;            
        }



        public override void OnEnter()
        {
            
            GetMACAddress();
            Finish();
        }

 

   

   
    }
}
