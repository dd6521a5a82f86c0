/*
 * Empty Unity component: a MonoBehaviour with no fields or methods.
 */
using UnityEngine;

public class BaseTileMapCell : MonoBehaviour
{
}
