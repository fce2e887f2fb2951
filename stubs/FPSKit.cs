// Stand-in for the first-person shooter kit: the members that cGame calls, with the registry of live
// monsters and the damage that the wave and shelter logic rely on. Monsters do not walk, aim or
// shoot here; the example program plays their part and the player's.
using System.Collections.Generic;
using UnityEngine;

public class BreakableObject : MonoBehaviour {
	public float hitPoints;

	public void ApplyDamage(float damage) {
		hitPoints -= damage;
	}
}

/// <summary>
/// The live monsters of the scene.
/// </summary>
public class NPCRegistry : MonoBehaviour {
	public List<AI> Npcs = new List<AI>();

	public void UnregisterNPC(AI npc) {
		Npcs.Remove(npc);
	}
}

public class AI : MonoBehaviour {
	public Transform m_specialTarget;

	void Start() {
		// A monster registers itself in the scene's registry when it starts.
		FindObjectOfType<NPCRegistry>(true).Npcs.Add(this);
	}
}

public class NPCAttack : MonoBehaviour {
	public float damage;
}

public class WeaponBehavior : MonoBehaviour {
	public bool haveWeapon;
	public int ammo;
	public float damage;
	public float fireRate;
	public float shotSpread;
	public int bulletsPerClip;
	public int bulletsLeft;
	public int bulletsToReload;
	public float reloadTime;
	public float reloadAnimSpeed;
}

public class FPSPlayer : MonoBehaviour {
	public void showPainObject() {
		Debug.Log("FPSPlayer.showPainObject");
	}
}
