/*
 * Holds the fixed tip strings and returns one of them at random for display.
 */
using UnityEngine;

public class StringManager {

        public static readonly string TIP_SAVE_ENERGY = "*TIP* Save each shot to save Energy";
        public static readonly string TIP_SHOT_BARREL = "*TIP* Shot on barrel to make damage area";
        public static readonly string TIP_SHOT_BRIDGE = "*TIP* Using Cannon shot on to bridge to destroy all enemys on bridge";
        public static readonly string TIP_UPGRADE_BASE = "*TIP* Upgrading base to retrieve full Energy and HP";
        public static readonly string TIP_UPGRADE_MAIN_GUN = "*TIP* Don't forget upgrade your guns and other components";
        public static readonly string TIP_PLAY_AID_TRAIN = "*TIP* Playing [Aid Train] mode to get more Energy and HP items";
        public static readonly string TIP_FILL_EN = "*TIP* Using Energy Item to restore your Energy";
        public static readonly string TIP_FILL_HP = "*TIP* Using HP Item to restore your HP";

        /// <summary>
        /// Adding a tip means adding its constant here as well, because getRandomTip draws only
        /// from this array.
        /// </summary>
        public static string[] ListTIPs = {
                                TIP_SAVE_ENERGY,
                                TIP_SHOT_BARREL,
                                TIP_SHOT_BRIDGE,
                                TIP_UPGRADE_BASE,
                                TIP_UPGRADE_MAIN_GUN,
                                TIP_PLAY_AID_TRAIN,
                                TIP_FILL_EN,
                                TIP_FILL_HP
                                    };

        public static string getRandomTip() {
                // The integer overload of Random.Range excludes its maximum, so each of the eight
                // indices from 0 to 7 can be picked. An empty array would throw here.
                return ListTIPs[Random.Range(0, ListTIPs.Length)];
        }
}
