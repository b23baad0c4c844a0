/*
 * Serializable battle loadout records: a hero id, its weapon slots with ammo counts, and an equip
 * index, which BattleScene treats as unused when it is -1.
 */
using UnityEngine;
using System;


[Serializable()]
public class BattleWeapon
{
	[SerializeField]
	public int WeaponId;
	[SerializeField]
	public int Ammo;
	[SerializeField]
	public int AmmoBox;
}

[Serializable()]
public class BattleHeroData
{
	[SerializeField]
	public int HeroId;
	[SerializeField]
	public BattleWeapon[] Weapons;
	
	[SerializeField]
	public int EquipIndex;
}
