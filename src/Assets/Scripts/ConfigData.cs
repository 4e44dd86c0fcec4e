/*
 * Declares six private static key bindings for movement, interaction and jumping; this class never
 * reads or assigns them.
 */
using UnityEngine;

public class ConfigData : MonoBehaviour
{
	[SerializeField]	private static KeyCode upKeyCode;
	[SerializeField]	private static KeyCode downKeyCode;
	[SerializeField]	private static KeyCode leftKeyCode;
	[SerializeField]	private static KeyCode rightKeyCode;
	[SerializeField]	private static KeyCode InteractKeyCode;
	[SerializeField]	private static KeyCode JumpKeyCode;
}
