// Stand-in for the X_UniTMX map renderer (plain): LoadMap reads the map text and draws nothing.
using UnityEngine;

namespace X_UniTMX
{
    public class TiledMapComponent : MonoBehaviour
    {
        public TextAsset MapTMX;
        public string MapTMXPath = string.Empty;

        public void LoadMap()
        {
            Debug.Log("Map " + MapTMX.name + " loaded (" + MapTMX.text.Length + " characters)");
        }
    }
}
