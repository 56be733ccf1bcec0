/*
 * Shows one shop item as a tile. On Start it finds the object tagged Info, then fills the sprites,
 * glow color, box frame and name from the type, level and color set on this component. Clicking
 * the tile moves that dialog into view and asks it to show the same item.
 */
using DG.Tweening;
using UnityEngine;
using tk2dUI;
using tk2dRuntime.TileMap;
using UnityEngine.SceneManagement;
using CodeStage.AntiCheat.ObscuredTypes;
public class ItemRefresh : MonoBehaviour {
	private ItemController Items;
	public tk2dSprite spriteItem;
	public tk2dSprite spriteLight;
	public tk2dSprite spriteBorderBox;
	public tk2dSprite spriteBgBox;
	public tk2dTextMesh textMeshName;
	public int numbercolor;
	public int typesItem;
	public int levelItem;
	public GameObject EffTim;
	public GameObject EffVang;
	GameObject InfoItemShop;
	void Start () {
		// An object tagged Info must exist when Start runs, because OnclickMySeft uses this
		// reference.
		InfoItemShop = GameObject.FindGameObjectWithTag ("Info");
		SetImage ();
	}
	void OnclickMySeft(){
		InfoItemShop.GetComponent<DialogInfomationItem> ().typeofTable = 2;
		InfoItemShop.transform.position = new Vector3 (0f,0f,-2f);
		InfoItemShop.GetComponent<DialogInfomationItem> ().GetInfoItemShop (typesItem, levelItem,numbercolor);
	}
	public void SetImage(){
		Items = DataController.GetInfoItemBytype (typesItem,levelItem,numbercolor);
		// Colors 3 and 4 switch on an extra effect; other colors leave both effects as they are.
		if (numbercolor == 3) {//VANGGGGGG
			EffVang.SetActive (true);
		} else if (numbercolor == 4) {//tim
			EffTim.SetActive (true);
		}
		// typesItem picks the sprite-name table (0 to 5) and levelItem indexes it; any other type
		// leaves both sprites unchanged.
		switch(typesItem){
		case 0:
			spriteItem.SetSprite (GameManager.namespriteWeapon [levelItem]);
			spriteLight.SetSprite (GameManager.namespriteWeapon [levelItem]);
			break;
		case 1:
			spriteItem.SetSprite (GameManager.namespriteHead [levelItem]);
			spriteLight.SetSprite (GameManager.namespriteHead [levelItem]);
			break;
		case 2:
			spriteItem.SetSprite (GameManager.namespriteArmor [levelItem]);
			spriteLight.SetSprite (GameManager.namespriteArmor [levelItem]);
			break;
		case 3:
			spriteItem.SetSprite (GameManager.namespriteGlove [levelItem]);
			spriteLight.SetSprite (GameManager.namespriteGlove [levelItem]);
			break;
		case 4:
			spriteItem.SetSprite (GameManager.namespriteLeg [levelItem]);
			spriteLight.SetSprite (GameManager.namespriteLeg [levelItem]);
			break;
		case 5:
			spriteItem.SetSprite (GameManager.namespriteWing [levelItem]);
			spriteLight.SetSprite (GameManager.namespriteWing [levelItem]);
			break;
		}
		// numbercolor indexes colorLight, nameBorderBox and nameBgBox, so it must be within range
		// for all three.
		spriteLight.color = GameManager.colorLight [numbercolor];
		spriteBorderBox.SetSprite (GameManager.nameBorderBox [numbercolor]);
		spriteBgBox.SetSprite (GameManager.nameBgBox [numbercolor]);
		textMeshName.text = Items.Information.name;
		textMeshName.Commit ();
		textMeshName.color = GameManager.colorLight [numbercolor];
	}
}
