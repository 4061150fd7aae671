/*
 * Parameters for showing the mini wheel: start and end transforms plus a duration and an easing
 * curve.
 */
using UnityEngine;

namespace BrivaRix.HiGame.View.Data
{
    /// <summary>
    /// 迷你转盘显示参数
    /// </summary>
    public class TurntableMiniUIData
    {
        public Transform StartPoint;
        public Transform EndPoint;
        public float ShowAnimationTime;
        public AnimationCurve ShowAnimationCurve;
    }
}
