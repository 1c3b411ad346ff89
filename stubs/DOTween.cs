// Stand-in for DOTween (DG.Tweening): a fade ends at once, setting the image's alpha.
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static void DOFade(this Image target, float endValue, float duration)
        {
            var color = target.color;
            color.a = endValue;
            target.color = color;
        }
    }
}
