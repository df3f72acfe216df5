/*
 * Runs the inherited BasicGuard action update once every frame.
 */
using UnityEngine;

public class GuardSpear : BasicGuard
{

    /// <summary>
    /// フレーム更新
    /// </summary>
    void Update()
    {
        UpdateAction();
    }
}
