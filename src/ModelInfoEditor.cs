/*
 * Holds a LipSync component reference as an auto-property.
 */
using UnityEngine;

public class ModelInfoEditor : MonoBehaviour
{
	public RogoDigital.Lipsync.LipSync lip { get; set; }
}
