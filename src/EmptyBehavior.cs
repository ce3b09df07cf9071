/*
 * A memberless component that TurnBasedMove adds to spawned animations so they can run coroutines.
 */
using UnityEngine;

public class EmptyBehavior : MonoBehaviour
{    
}
