using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 飞金币
/// </summary>
public class FlyCoinController : MonoSingleton<FlyCoinController>
{
    /// <summary>
    /// count coins start a little apart at from, fly one after another to to and are removed on
    /// arrival; the callback runs after the last one.
    /// </summary>
    public void FlyCoin(Transform from, Transform to, int count, Action callback)
    {
        int tempLeft = count;
        Sprite tempSprite = Resources.Load<Sprite>("Textures/Coin");
        for (int i = 0; i < count; i++)
        {
            GameObject tempCoin = new GameObject("Coin");
            tempCoin.AddComponent<RectTransform>().sizeDelta = new Vector2(56, 56);
            tempCoin.AddComponent<Image>().sprite = tempSprite;
            tempCoin.transform.SetParent(transform, false);
            tempCoin.transform.position = from.position + new Vector3((i - (count - 1) * 0.5f) * 24, (i % 2) * 24 - 12, 0);
            tempCoin.transform.DOMove(to.position, 0.6f).SetDelay(i * 0.08f).OnComplete(() =>
            {
                Destroy(tempCoin);
                tempLeft--;
                if (tempLeft == 0 && callback != null)
                {
                    callback();
                }
            });
        }
    }
}
