/*
 * Empty MonoBehaviour with no behaviour of its own.
 */
using UnityEngine;
using LuaInterface;
using Debugger;
public  class IosInteractive : MonoBehaviour{
}
