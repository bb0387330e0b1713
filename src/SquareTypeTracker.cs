/*
 * Tags a GameObject with a SquareTypes value that other code sets and reads.
 */
using UnityEngine;

public class SquareTypeTracker : MonoBehaviour
{
    public SquareTypes SquareType { get; set; }
}
