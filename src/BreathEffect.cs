/*
 * Each frame sets x and y scale to 1 plus a sine of time, so it swings between 0.95 and 1.05;
 * disabling restores unit scale.
 */
using UnityEngine;

/// <summary>
/// 呼吸效果：启用时缩放在1附近轻轻起伏
/// </summary>
public class BreathEffect : MonoBehaviour
{
    private float speed = 4f;
    private float range = 0.05f;

    private void Update()
    {
        float tempScale = 1 + Mathf.Sin(Time.time * speed) * range;
        transform.localScale = new Vector3(tempScale, tempScale, 1);
    }

    private void OnDisable()
    {
        transform.localScale = Vector3.one;
    }
}
