// Stand-in for DOTween (DG.Tweening): Image.DOFillAmount only, eased frame by frame on game time.
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening {
    public static class ShortcutExtensions {
        public static void DOFillAmount(this Image target, float endValue, float duration) {
            target.StartCoroutine(Fill(target, endValue, duration));
        }

        /// <summary>Eases out: fast at first, slowing down, ending on endValue exactly.</summary>
        private static IEnumerator Fill(Image target, float endValue, float duration) {
            float _start = target.fillAmount, _time = 0;
            while (_time < duration) {
                yield return null;
                _time += Time.deltaTime;
                float _t = Math.Min(_time / duration, 1);
                target.fillAmount = _t < 1 ? _start + (endValue - _start) * _t * (2 - _t) : endValue;
            }
        }
    }
}
