/*
 * Keeps two registries of UI elements, both keyed by name: one for RectTransforms and one for
 * GameObjects. Awake creates the dictionaries, so registration only works after Awake has run.
 * Registering a name that is already present is ignored, so the first registration for a name
 * wins.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game.Manager
{
    public class UIManager : MonoBehaviour
    {
        private Dictionary<string, RectTransform> _uiObjRectTransforms;
        private Dictionary<string, GameObject> _uiObjects;
        private void Awake()
        {
            _uiObjRectTransforms = new Dictionary<string, RectTransform>();
            _uiObjects = new Dictionary<string, GameObject>();
        }

        public void RegistUIObj(string uiName,RectTransform rectTransform)
        {
            if (_uiObjRectTransforms.ContainsKey(uiName))
            {
                return;
            }
            _uiObjRectTransforms.Add(uiName,rectTransform);
        }
        
        public void RegistUIObj(string uiName,GameObject obj)
        {
            if (_uiObjects.ContainsKey(uiName))
            {
                return;
            }
            _uiObjects.Add(uiName,obj);
        }
    }
}
