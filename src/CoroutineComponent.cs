/*
 * Empty MonoBehaviour that Engine adds to its own object so it can use its StartCoroutine and
 * StopCoroutine.
 */
using UnityEngine;
public class CoroutineComponent : MonoBehaviour
{
}
