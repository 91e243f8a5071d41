/*
 * Lets one role run path search at a time. add makes the role current if none is, and otherwise
 * queues it once; runEnd from the current role hands over to the oldest waiting role.
 */
using UnityEngine;
using System.Collections.Generic;

public class RoleSearchPathQueue
{
	private static List<IDortaviaRoleBase> roles = new List<IDortaviaRoleBase> ();
	private static IDortaviaRoleBase currRunRole;
	public RoleSearchPathQueue ()
	{
	}

	public static void add (IDortaviaRoleBase rl)
	{
		// A running role is not in the list, so adding it again queues it for another turn.
		if (roles.IndexOf (rl) == -1) {
			roles.Add (rl);
		}
		if (currRunRole == null) {
			currRunRole = rl;
			roles.Remove (rl);
		}
	}

	public static void runEnd (IDortaviaRoleBase rl)
	{
		if (currRunRole == rl) {
			currRunRole = null;
			if (roles.Count == 0) {
				return;
			}
			currRunRole = roles [0];	
			roles.RemoveAt (0);
		} else {
			if (roles.Count == 0) {
				currRunRole = null;
			}
		}
	}

	public static void clear ()
	{
		currRunRole = null;
		roles.Clear ();
	}
}
