/*
 * MonoBehaviour whose Start and Update callbacks do nothing; it defines no state.
 */
using UnityEngine;

namespace Game.UI
{
    public class UiBase : MonoBehaviour
    {
        
        private void Start()
        {
            
        }

        private void Update()
        {
            
        }
    }
}
