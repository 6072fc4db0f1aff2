using UnityEngine;

// Guns of the ship, in WeaponsManager.guns order
public enum WeaponType {
	NormalShot,
	DoubleShot,
	SpreadShot
}

// Fires the ship's active gun (NormalShotGun, DoubleShotGun or SpreadShotGun) and switches guns
public class WeaponsManager : MonoBehaviour {

	public WeaponType activeWeapon;
	public GameObject[] guns;

	bool firing;

	public void FireActiveWeapon () {

		if (firing)
			return;

		firing = true;
		guns[(int) activeWeapon].SendMessage ("Fire");
	}

	// playerReleased: the finger left the ship (true) or shooting was disabled (false); the gun stops either way
	public void StopActiveWeapon (bool playerReleased) {
		firing = false;
		guns[(int) activeWeapon].SendMessage ("CeaseFire");
	}

	// upgrade: normal -> double -> spread
	public void SwitchWeapon () {
		if (activeWeapon < WeaponType.SpreadShot)
			ChangeWeapon (activeWeapon + 1);
	}

	// hit: back to the normal gun
	public void DropWeapons () {
		ChangeWeapon (WeaponType.NormalShot);
	}

	// lemon aid: the spread gun
	public void LemonAid () {
		ChangeWeapon (WeaponType.SpreadShot);
	}

	void ChangeWeapon (WeaponType weapon) {
		bool wasFiring = firing;

		StopActiveWeapon (false);
		activeWeapon = weapon;

		if (wasFiring)
			FireActiveWeapon ();
	}

}
