/*
 * Holds one reward or slot entry for display and builds its widget from it. The data comes either
 * from a SlotData or from separate values. InitUI clones a template, turns on the child slot that
 * matches the item type, sets the count label, and fills the slot's Root child with artwork looked
 * up from ExtraData. For character and weapon fragments, ExtraData is first reduced to a base id
 * through FragmentUtils; characters and weapons use it directly, and entities use it as the name
 * of a child to activate. Borrowed artwork has each UI2DSprite depth raised by 4.
 */
using System;
using UnityEngine;

[Serializable]
public class ItemUIData
{
	public Item_Type Type;
	public int ExtraData;
	public string Name;
	public int LeftNum;
	public int Num;
	public int Quality;
	public float Probability;
	public string Text;
	
	public ItemUIData( SlotData s )
	{
		// SlotData stores Type as an int, so it is cast to the enum here; Text is not set by this
		// constructor and stays null.
		this.Type = (Item_Type)s.Type;
		this.ExtraData = s.ExtraData;
		this.Name = s.Name;
		this.LeftNum = s.LeftNum;
		this.Num = s.Amount;
		this.Probability = s.Probability;
		this.Quality = s.Quality;
	}
	
	/// <summary>
	/// The name and left count are not set here, so Name remains null and LeftNum 0.
	/// </summary>
	public ItemUIData ( Item_Type type, int extraData, int num,int quality, float probability, string text ) {
		this.Type = type;
		this.ExtraData = extraData;
		this.Num = num;
		this.Quality = quality;
		this.Probability = probability;
		this.Text = text;
	}

	/// <summary>
	/// Returns the new instance, placed under parent at vertical offset pos with unit scale; the
	/// template's child names must match the slot strings below, because the chosen name is passed
	/// to SetChildActive.
	/// </summary>
	public virtual Transform InitUI ( Transform item_Transform, Transform parent, int pos ) {
		var item = MonoBehaviour.Instantiate ( item_Transform ) as Transform;

		item.parent = parent;
		item.localPosition = new Vector3(0, pos, 0);
		item.localScale = Vector3.one;
		
		UILabel numLabel = null;
		string slotType = string.Empty;
		
		switch (Type) {
		case Item_Type.Gold:
			slotType = "SlotGold";
			break;
		case Item_Type.Gem:
			slotType = "SlotGem";
			break;
		case Item_Type.CharacterFragment: 
			slotType = "SlotCharacterFragment"; 
			break;
		case Item_Type.WeaponFragment: 
			slotType = "SlotWeaponFragment"; 
			break;
		case Item_Type.Character:
			slotType = "SlotCharacter";
			break;
		case Item_Type.Weapon:
			slotType = "SlotWeapon";
			break;
		case Item_Type.Entity:
			slotType = "SlotEntity";
			break;
		// Unmatched types log a warning and fall back to the gold slot, so a widget is still
		// produced.
		default: 
			Debug.LogWarning("UnKnown Slot Type:" + Type);
			
			slotType = "SlotGold";
			break;
		}
		
		var slot = item.SetChildActive(slotType);

		numLabel = slot.GetComponent<UILabel>();

		// A slot without a UILabel on itself gets no count text; otherwise a Num of 5 shows as x5.
		if (numLabel != null) {
			numLabel.text = "x" + Num;
		}

		switch (Type) {
		case Item_Type.CharacterFragment: 
			int heroId  = FragmentUtils.GetFragmentBaseID ( ExtraData );
			
			var che = DataManager.GetBaseHeroData ( heroId );
			
			var artwork = PoolManager.Instance.BorrowResource ( che.PrefabHeadPath );
			slot.FindChild("Root").AttachChild(artwork.transform, true);
			artwork.transform.localScale = Vector3.one;
			
			var fores = artwork.GetComponentsInChildren<UI2DSprite> ();
			foreach ( var fore in fores ) {
				// Raising depth by 4 makes the borrowed sprites draw over sprites of lower depth
				// in the slot.
				fore.depth = fore.depth + 4;
			}
			break;
			
		case Item_Type.WeaponFragment: 
			
			int weaId  = FragmentUtils.GetFragmentBaseID ( ExtraData );
			
			var wea = DataManager.GetBaseWeaponData ( weaId );
			
			var weapon = PoolManager.Instance.BorrowResource ( wea.IconPrefab );
			slot.FindChild("Root").AttachChild(weapon.transform, true);
			
			weapon.GetComponent<Weapon>().updateUI ( wea, null );
			
			var weaponFores = weapon.GetComponentsInChildren<UI2DSprite> ();
			foreach ( var fore in weaponFores ) {
				fore.depth = fore.depth + 4;
			}

			var which = slot.FindChild("Which");

			// The Which child is optional; when it is present, the child named after the
			// GetWhichFragment value for ExtraData is turned on.
			if (which != null)
				which.SetChildActive(FragmentUtils.GetWhichFragment(ExtraData).ToString());
			break;
			
		case Item_Type.Character:
			var cha = DataManager.GetBaseHeroData ( ExtraData );
			
			var artwork1 = PoolManager.Instance.BorrowResource ( cha.PrefabHeadPath );
			slot.FindChild("Root").AttachChild ( artwork1.transform, true );
			artwork1.transform.localScale = Vector3.one;
			
			var fores1 = artwork1.GetComponentsInChildren<UI2DSprite> ();
			foreach ( var fore in fores1 ) {
				fore.depth = fore.depth + 4;
			}
			
			break;
			
		case Item_Type.Weapon:
			
			var wea2 = DataManager.GetBaseWeaponData ( ExtraData );
			
			var weapon2 = PoolManager.Instance.BorrowResource ( wea2.IconPrefab );
			slot.FindChild("Root").AttachChild(weapon2.transform, true);
			
			weapon2.GetComponent<Weapon>().updateUI ( wea2, null );
			
			var fores2 = weapon2.GetComponentsInChildren<UI2DSprite> ();
			foreach ( var fore in fores2 ) {
				fore.depth = fore.depth + 4;
			}
			
			break;
			
		case Item_Type.Entity:
			slot.FindChild("Root").SetChildActive(ExtraData.ToString());
			// Entity slots show LeftNum as a plain number, without the x prefix used for Num.
			slot.FindChild("Left").GetComponent<UILabel>().text = LeftNum.ToString();
			break;
		}

		return item;
	}

	public override string ToString ()
	{
		// Id is always printed empty, and Name, Quality, LeftNum and Text are left out.
		return string.Format ("[Item: Id={0}, Type={1}, ExtraData={2}, Amount={3}, Probability={4}]",
			string.Empty,
			this.Type,
			this.ExtraData,
			this.Num,
			this.Probability);
	}
}
