/*
 * Serializable Unity event that passes one bool to listeners set in the Inspector.
 */
using System;
using UnityEngine.Events;

[Serializable]
public class BoolUEvent : UnityEvent<bool> {
}
