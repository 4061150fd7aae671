/*
 * Runs queued callbacks once Time.time reaches their due time, checked every frame in Update;
 * since Time.time is scaled time, the waits follow Time.timeScale.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 延时执行：按帧计时，到时间后执行回调
/// </summary>
public class TimeUpdateMgr : MonoSingleton<TimeUpdateMgr>
{
    private class WaitItem
    {
        public float PlayTime;
        public Action PlayAction;
    }

    private List<WaitItem> waitList = new List<WaitItem>();

    /// <summary>
    /// 等待 waitTime 秒后执行 action
    /// </summary>
    public void AddWaitSecondToPlay(float waitTime, Action action)
    {
        waitList.Add(new WaitItem { PlayTime = Time.time + waitTime, PlayAction = action });
    }

    private void Update()
    {
        // 回调里可能再添加等待，所以逐个取出再执行
        for (int i = 0; i < waitList.Count; i++)
        {
            WaitItem tempItem = waitList[i];
            if (tempItem.PlayTime <= Time.time)
            {
                // Removing the item before invoking it and stepping i back keeps the scan aligned;
                // a zero wait added inside a callback is appended and still runs in the same
                // frame, because Count is reread.
                waitList.RemoveAt(i);
                i--;
                if (tempItem.PlayAction != null)
                {
                    tempItem.PlayAction();
                }
            }
        }
    }
}
