/*
 * Holds one global flag, shared by every instance, that starts false.
 */
using UnityEngine;

#pragma warning disable 0414

public class ShownMessage : MonoBehaviour
{
	public static bool s_ShownMessageForPerson = false;

}
