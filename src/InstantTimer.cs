/*
 * Calls an action once after a delay, through a coroutine on this component that yields a
 * WaitForSeconds first.
 */
using UnityEngine;
using System;
using System.Collections;

/**
 * 指定秒数後に処理を実行する
 */
public class InstantTimer : SingletonMonoBehaviour<InstantTimer>
{
    public void Wait(float seconds, Action action)
    {
        this.StartCoroutine(this.WaitAndRun(seconds, action));
    }

    private IEnumerator WaitAndRun(float seconds, Action action)
    {
        yield return new WaitForSeconds(seconds);

        action();
    }
}
