using UnityEngine;
using UnityEngine.UI;
using DG;
using DG.Tweening;  

/// <summary>
/// Adds nothing beyond DortaviaMonoBehaviour.
/// </summary>
public class DortaviaPopScene : DortaviaMonoBehaviour
{
    public DortaviaPopScene ()
    {
    }
}
