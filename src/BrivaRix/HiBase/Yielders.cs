/*
 * Caches one WaitForSeconds per distinct duration, so coroutines reuse it instead of allocating a
 * new one each wait. Keys are exact float values, so durations computed differently may not share
 * an entry.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BrivaRix.HiBase
{
    /// <summary>
    /// 协程等待对象缓存
    /// </summary>
    public static class Yielders
    {
        private static Dictionary<float, WaitForSeconds> waitDic = new Dictionary<float, WaitForSeconds>();

        public static WaitForSeconds GetWaitForSeconds(float seconds)
        {
            WaitForSeconds tempWait;
            if (!waitDic.TryGetValue(seconds, out tempWait))
            {
                tempWait = new WaitForSeconds(seconds);
                waitDic[seconds] = tempWait;
            }
            return tempWait;
        }
    }
}
