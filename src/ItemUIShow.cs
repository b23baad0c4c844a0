/*
 * Fills a slot widget that is already placed, from a SlotData, whereas ItemUIData clones a new
 * one. Init stores the data, activates the quality child and the type child under root, then walks
 * that child's direct children and dispatches by name: Root gets artwork, Left gets the remaining
 * count and Amount gets the x-prefixed amount. The Update methods read the stored slotData, so
 * Init must run before them.
 */
using UnityEngine;

public class ItemUIShow : MonoBehaviour {
	public Transform quality;
	
	public Transform root;
	
	public SlotData slotData;
	
	public virtual Transform Init(SlotData s)
	{
		slotData = s;

		if (quality != null)
			quality.SetChildActive(s.Quality.ToString());

		// Type is an int here, so the child name is its number rather than the enum name; if no
		// such child exists, Init logs an error and returns null.
		var slotItem = root.SetChildActive(slotData.Type.ToString());
		
		if (slotItem == null) {
			Debug.LogError(slotData.Type + " is not Exist");
			return null;
		}
		
		// Only direct children are checked, and children with any other name are left unchanged.
		for (int i = 0; i < slotItem.childCount; i++)
		{
			var c = slotItem.GetChild(i);
			
			if (c.name.Equals("Root"))
				UpdateRoot(c);
			else if (c.name.Equals("Left"))
				UpdateLeft(c);
			else if (c.name.Equals("Amount"))
				UpdateAmount(c);
		}
		
		return slotItem;
	}
	
	public virtual void UpdateRoot(Transform root) {
		
		// Old artwork is cleared for every type except Entity, because Entity switches on an
		// existing child of Root instead of attaching a new one.
		if(slotData.Type != (int)Item_Type.Entity)
			root.DestroyAllChild();
		
		switch ((Item_Type)slotData.Type) {
		case Item_Type.Character:
			
			var che = DataManager.GetBaseHeroData ( slotData.ExtraData );
			
			var artwork1 = PoolManager.Instance.BorrowResource ( che.PrefabHeadPath );
			root.AttachChild ( artwork1.transform, true );
			artwork1.transform.localScale = Vector3.one;
			
			var fores1 = artwork1.GetComponentsInChildren<UI2DSprite> ();
			foreach ( var fore in fores1 ) {
				fore.depth = fore.depth + 4;
			}
			
			break;
			
		case Item_Type.CharacterFragment: 
			
			int heroId  = FragmentUtils.GetFragmentBaseID ( slotData.ExtraData );
			
			var chd = DataManager.GetBaseHeroData ( heroId );
			
			var prefab = PoolManager.Instance.BorrowResource ( chd.PrefabHeadPath );
			root.AttachChild ( prefab.transform, true );
			prefab.transform.localScale = Vector3.one;
			
			var fores2 = prefab.GetComponentsInChildren<UI2DSprite> ();
			foreach ( var fore in fores2 ) {
				fore.depth = fore.depth + 4;
			}
			
			break;
			
		case Item_Type.Weapon:
			
			var wea = DataManager.GetBaseWeaponData ( slotData.ExtraData );
			
			var weapon = PoolManager.Instance.BorrowResource ( wea.IconPrefab );
			root.AttachChild(weapon.transform, true);
			
			weapon.GetComponent<Weapon>().updateUI ( wea, null );
			
			var fores3 = weapon.GetComponentsInChildren<UI2DSprite> ();
			foreach ( var fore in fores3 ) {
				fore.depth = fore.depth + 4;
			}
			
			break;
			
		case Item_Type.WeaponFragment: 
			
			int weaId  = FragmentUtils.GetFragmentBaseID ( slotData.ExtraData );
			
			var wef = DataManager.GetBaseWeaponData ( weaId );
			
			var wep = PoolManager.Instance.BorrowResource ( wef.IconPrefab );
			root.AttachChild(wep.transform, true);
			
			wep.GetComponent<Weapon>().updateUI ( wef, null );
			
			var fores4 = wep.GetComponentsInChildren<UI2DSprite> ();
			foreach ( var fore in fores4 ) {
				fore.depth = fore.depth + 4;
			}
			
			break;
			
		case Item_Type.Entity:
			// ExtraData is the child name here, so for example 3 activates the child named 3.
			root.SetChildActive(slotData.ExtraData.ToString());
			break;
		}
	}
	
	public virtual void UpdateAmount(Transform root)
	{
		root.GetComponent<UILabel>().text = "x" + slotData.Amount.ToString();
	}
	
	public virtual void UpdateLeft(Transform root)
	{
		root.GetComponent<UILabel>().text = slotData.LeftNum.ToString();
	}
}
