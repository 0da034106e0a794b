/*
 * Lets a Nullable reference be tested as a bool: true when non-null.
 */
using UnityEngine;
using System;

public class Nullable
{
	public static implicit operator bool(Nullable Object)
	{
	   return Object != null;
	}
}
