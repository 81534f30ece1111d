/*
 * Declares an empty MonoBehaviour named Test with no fields or Unity callbacks.
 */
using UnityEngine;

public class Test : MonoBehaviour
{
}
