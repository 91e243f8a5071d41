/*
 * Declares an empty ScriptableObject type with no members of its own.
 */
using UnityEngine;

public class DortaviaXMLCache : ScriptableObject
{
}
