/*
 * Turns a callback-style action into a coroutine by passing it a completion callback and yielding
 * every frame until that callback fires.
 */
using System.Collections;
using UnityEngine;

public static class CoroutineExtension
{
    private class Stub
    {
        public bool called;
    }

    public static IEnumerator DoAndWaitCallback(this Component obj, System.Action<System.Action> action)
    {
        var stub = new Stub();

        action(delegate
        {
            stub.called = true;
        });

        while (!stub.called)
            yield return null;
    }
}
