/*
 * Applies dragon costumes, each pairing an item name with bone scales and four mesh materials. On
 * the first scene change after Start, Init loads the saved name and applies, without effects, the
 * first costume the player owns. Customize by name applies a costume with effects, saves it, and
 * takes one unit of every other costume item the player holds. LateUpdate reapplies the scales
 * each frame after animation has run, so the costume's bone scales take precedence.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class DragonCostume
{
	public string	name;
	public int		dragonLevel;
	public ItemType	itemtType;
	public Vector3	rootScale;
	public Vector3	headScale;
	public Vector3	elbowsScale;
	public Material	mainMaterial;
	public Material	backMaterial;
	public Material	eyesMaterial;
	public Material	hornsMaterial;
}

public class DragonCustomize : MonoBehaviour
{
	public GameObject	mesh;
	public GameObject	rootBone;
	public GameObject	headBone;
	public GameObject	elbowLeftBone;
	public GameObject	elbowRightBone;
	public DragonCostume[]	costumes;
	
	public static DragonCostume	currentCostume;
	
	public static string	dragonName = "DRAGON";
	public static string	dragonQuestName = "MAIN_DRAGON_NAME";
	public static char[]	dragonNameBadChars = new char[] {
									'[', ']', '{', '}', '!', '@', '#', '$', '%', // can be used in network requests
									':', ';', '&', '*', '(', ')', ',', '.', '~', '-', '+', '=', '"', '\'', '^', '/' };
	
	void Start()
	{
		// Init unsubscribes itself, so it runs once per component; OnDestroy covers the case where
		// it never fired.
		Game.ChangeSceneEvent += Init;
	}

	void OnDestroy()
	{
		Game.ChangeSceneEvent -= Init;
	}

	public void Init()
	{
		Game.ChangeSceneEvent -= Init;
		LoadDragonName();
		
		currentCostume = GetCurrentCostume();
		if (currentCostume != null)
		{
			StartCoroutine(Customize(currentCostume, false));
		}
	}
	
	/// <summary>
	/// If several costumes are owned, array order decides which one is returned.
	/// </summary>
	public DragonCostume GetCurrentCostume()
	{
		foreach (DragonCostume costume in costumes)
		{
			PlayerItem item = PlayerItems.GetItem(costume.name);
			if (item.count > 0)
			{
				return costume;
			}
		}
		
		return null;
	}
	
	DragonCostume GetCostumeByName(string costumeName)
	{
		foreach (DragonCostume costume in costumes)
		{
			if (costume.name == costumeName)
			{
				return costume;
			}
		}
		
		return null;
	}
	
	void LateUpdate()
	{
		if (currentCostume != null)
		{
			transform.localScale = currentCostume.rootScale;
			headBone.transform.localScale = currentCostume.headScale;
			elbowLeftBone.transform.localScale = currentCostume.elbowsScale;
			elbowRightBone.transform.localScale = currentCostume.elbowsScale;
		}
		else
		{
			// Default look when no costume is set; the elbows keep whatever scale they last had.
			transform.localScale = new Vector3(0.65f, 0.65f, 0.65f);
			headBone.transform.localScale = new Vector3(1.25f, 1.25f, 1.25f);
		}
	}
	
	public void Customize(string costumeName)
	{
		DragonCostume costume = GetCostumeByName(costumeName);
		if (costume != null)
		{    			
			StartCoroutine(Customize(costume, true));
		}
	}
	
	public IEnumerator Customize(DragonCostume costume, bool fx = true)
	{
		if (fx)
		{
			Effects.Spawn("destroy", transform.position, 2f);
			Effects.Spawn("lightning", transform.position, 5f);	
			Effects.Spawn("lightning", transform.position, 5f);	
			
			yield return new WaitForSeconds(0.5f);
		}
		
		// Slots are assigned by index to the mesh's submeshes: main, back, eyes, horns.
		Material[] materials = new Material[4];
		materials[0] = costume.mainMaterial;
		materials[1] = costume.backMaterial;
		materials[2] = costume.eyesMaterial;
		materials[3] = costume.hornsMaterial;
		mesh.GetComponent<Renderer>().materials = materials;
		
		Player.instance.SetVar("costume", costume.name);
		foreach (DragonCostume costumeType in costumes)
		{
			if (costumeType == costume) continue;
			PlayerItem costumeItem = PlayerItems.GetItem(costumeType.name, false);
			if (costumeItem != null && costumeItem.count > 0)
			{
				PlayerItems.RemoveItem(costumeType.name, 1);
			}
		}
		
		currentCostume = costume;
	}

	public void LoadDragonName()
	{
		string loadedDragonName = Player.instance.GetVar("dragonName");
		// An empty saved value keeps the current name, which starts as DRAGON.
		if (loadedDragonName != string.Empty)
		{
			dragonName = loadedDragonName;
		}
	}
	
	/// <summary>
	/// Updates the static name at once and saves it, so LoadDragonName restores it later.
	/// </summary>
	public static void SetDragonName(string newDragonName)
	{
		dragonName = newDragonName;
		Player.instance.SetVar("dragonName", dragonName);
	}
}
