/*
 * Declares a delegate type taking a Coroutine handle and returning nothing; its signature matches
 * MonoBehaviour.StopCoroutine(Coroutine).
 */
using UnityEngine;

public delegate void CoroutineStopper(Coroutine a_Coroutine);
