/*
 * Declares a component with no members, so attaching it changes nothing.
 */
using UnityEngine;

public class HighScores : MonoBehaviour
{
}
