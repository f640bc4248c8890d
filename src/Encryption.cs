/*
 * Declares a class whose only member is an empty constructor.
 */
using System.Security.Cryptography;
using UnityEngine;

public class Encryption
{
	public Encryption ()
	{
	}
}
