using UnityEngine;

namespace Foundation
{
    public static class UnityUtil
    {
        public static bool IsEditor()
        {
            return Application.isEditor;
        }
    }
}
