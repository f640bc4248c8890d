/*
 * Looks up an arm part name and returns its default position and Euler rotation. Both are written
 * into one array that each call reuses and returns.
 */
using UnityEngine;
using System.Collections.Generic;

public class ArmDefualtPositions
{
	static Dictionary<string,int> am;
	/// <summary>
	/// Slot 0 is position and slot 1 is rotation. Every call returns this same array, so a later
	/// call overwrites what earlier callers hold.
	/// </summary>
	Vector3[] posNrot = new Vector3[2];
	
	public ArmDefualtPositions()
	{
	}
	// 0 is position and 1 is roatation
	
	public Vector3[] returnArmPos (string part)
	{
		// An unmatched name leaves the array as it was, which is zero vectors before any match.
		switch (part) {
		case "upper_left":
			posNrot [0] = new Vector3 (-1.316155f, 0, 0.1f);
			posNrot [1] = new Vector3 (0, 180, 0);
			break;
			
		// Right parts mirror the left ones, with x negated and a 180 z rotation added.
		case "upper_right":
			posNrot [0] = new Vector3 (1.316155f, 0, 0.1f);
			posNrot [1] = new Vector3 (0, 180, 180);
			break;
			
		case "lower_left":
			posNrot [0] = new Vector3 (-2.291752f, 0, 0.1f);
			posNrot [1] = new Vector3 (0, 180, 0);
			break;
			
		case "lower_right":
			posNrot [0] = new Vector3 (2.291752f, 0, 0.1f);
			posNrot [1] = new Vector3 (0, 180, 180);
			break;
		}
		
		return posNrot;
	}
}
