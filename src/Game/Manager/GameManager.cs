/*
 * Unity component whose Start and Update callbacks do nothing, so it holds no state.
 */
using UnityEngine;

namespace Game.Manager
{
    public class GameManager : MonoBehaviour
    {
        private void Start()
        {
            
        }

        private void Update()
        {
            
        }
    }
}
