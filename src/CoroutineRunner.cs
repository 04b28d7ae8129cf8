/*
 * Declares a delegate type that starts a Unity coroutine from an enumerator and returns its
 * Coroutine handle.
 */
using System.Collections;
using UnityEngine;

public delegate Coroutine CoroutineRunner(IEnumerator a_Enumerator);
