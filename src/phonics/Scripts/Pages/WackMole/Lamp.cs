/*
 * Keeps the IsOn flag and the visibility of the Light sprite changing together, while Index sets
 * the order in which LampsTimer switches lamps off.
 */
using NGUI.Scripts.UI;
using UnityEngine;

namespace phonics.Scripts.Pages.WackMole
{
    public class Lamp : MonoBehaviour
    {
        public UISprite Light;
        public bool IsOn;
        public int Index;

        public void On()
        {
            IsOn = true;
            Light.gameObject.SetActive(true);
        }

        public void Off()
        {
            IsOn = false;
            Light.gameObject.SetActive(false);
        }
    }
}
