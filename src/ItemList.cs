/*
 * The game's tables of prefabs, sprites and sounds, filled in the scene. Sprite lists are indexed
 * by id: GearList by gear or material id (1101+ station levels, 1121-1125 storage levels),
 * Character by staff or NPC id, Skills by skill id, Enemys by enemy id (less 100 or 200).
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemList : MonoBehaviour
{
	public GameObject Damage;
	public GameObject Hit;
	public GameObject Miss;
	public GameObject Shock;
	public GameObject Status_prefab;
	public GameObject Food_prefab;

	public List<GameObject> Enemy_prefab;
	public List<GameObject> Mine;
	public List<GameObject> Tree;
	public List<GameObject> Chest;
	public List<GameObject> BGs;
	public List<GameObject> ParticalAdvantureBG;
	public List<GameObject> Partical_Advanture;
	public List<GameObject> Partical_Shop;
	public List<GameObject> AudioAdvanture;
	public List<GameObject> AudioShop;
	public List<GameObject> Pets_prefab;

	public List<Sprite> GearList;
	public List<Sprite> Skills;
	public List<Sprite> Character;
	public List<Sprite> Enemys;
	public List<Sprite> GearCode;
	public List<Sprite> Raise;
	public List<Sprite> Food;
	public Sprite sprite_unknow;
	public Sprite spriteMoney;
}
