// Stand-in for Photon PUN classic (Photon.MonoBehaviour, PhotonView, PhotonNetwork, PhotonTargets,
// [PunRPC]): offline, one room, and this client is its master. PhotonNetwork.Instantiate builds the
// prefab through the engine stand-in's prefab builder (Resources.Load of the name, then a copy)
// with a PhotonView that is this client's; an RPC to All runs the [PunRPC] method here at once (as a
// coroutine when it returns IEnumerator); an RPC to Others reaches nobody, as no other client is in
// the room. Only the members the project calls, and what the host needs to stand for the other client.
using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Photon
{
	/// <summary>The base of a networked object's scripts (they find their PhotonView with GetComponent).</summary>
	public partial class MonoBehaviour : UnityEngine.MonoBehaviour
	{
	}
}

/// <summary>Marks a method that an RPC may call by name.</summary>
[AttributeUsage(AttributeTargets.Method)]
public class PunRPC : Attribute { }

/// <summary>Who an RPC goes to.</summary>
public enum PhotonTargets { All, Others }

/// <summary>The network identity of an object: who owns it, and the RPCs sent through it.</summary>
public partial class PhotonView : Photon.MonoBehaviour
{
	/// <summary>The owning player's number; 0 is an object of the room, which the master client controls.</summary>
	public int ownerId;

	public bool isMine { get { return ownerId == PhotonNetwork.LocalPlayer || ownerId == 0 && PhotonNetwork.isMasterClient; } }

	/// <summary>All: runs here now; Others: sent to the other clients, of which there are none.</summary>
	public void RPC(string methodName, PhotonTargets target, params object[] parameters)
	{
		if (target == PhotonTargets.All) Receive(methodName, parameters);
	}

	/// <summary>What an RPC arriving at this object does: the [PunRPC] method of that name on the
	/// object's scripts runs, as a coroutine of its script when it returns IEnumerator. The host calls
	/// it for a message from the other client.</summary>
	public void Receive(string methodName, params object[] parameters)
	{
		parameters = parameters ?? new object[0];
		foreach (UnityEngine.MonoBehaviour mb in GetComponents<UnityEngine.MonoBehaviour>())
			for (Type t = mb.GetType(); t != null && t != typeof(UnityEngine.MonoBehaviour); t = t.BaseType)
			{
				MethodInfo m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == methodName && x.IsDefined(typeof(PunRPC)) && x.GetParameters().Length == parameters.Length);
				if (m == null) continue;
				object r = m.Invoke(mb, parameters);
				if (r is IEnumerator) mb.StartCoroutine((IEnumerator)r);
				return;
			}
		Debug.LogError("PhotonView of " + name + " has no method \"" + methodName + "\" marked with the [PunRPC] attribute");
	}
}

/// <summary>The network: one room, offline, this client its master.</summary>
public static partial class PhotonNetwork
{
	/// <summary>This client's player number in the room.</summary>
	internal const int LocalPlayer = 1;

	public static bool isMasterClient { get { return true; } }

	/// <summary>A copy of the prefab of that name (from Resources) at the place given, owned by this
	/// client: its PhotonViews are this client's before its scripts wake.</summary>
	public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, int group)
	{
		GameObject prefab = Resources.Load(prefabName) as GameObject;
		if (prefab == null || prefab.GetComponent<PhotonView>() == null)
		{
			Debug.LogError("Failed to Instantiate prefab: " + prefabName + ". It must be in a Resources folder and have a PhotonView.");
			return null;
		}
		return prefab.Clone(go =>
		{
			go.transform.position = position;
			go.transform.rotation = rotation;
			foreach (PhotonView v in go.GetComponentsInChildren<PhotonView>()) v.ownerId = LocalPlayer;
		});
	}

	/// <summary>Removes the networked object for everyone: here, at the end of the frame.</summary>
	public static void Destroy(GameObject targetGo)
	{
		UnityEngine.Object.Destroy(targetGo);
	}
}
