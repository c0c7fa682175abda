/*
 * Process-wide flag MouseActive, false at start and held in a static field so it is shared without
 * any instance.
 */
using UnityEngine;

public class IsMouseActive {
    public static bool MouseActive = false;
}
