/*
 * Places the level's pet at scene start: it reuses BasePet.runtime, or instantiates the prefab
 * named by GlobalDataKeeper.levelPet, or stops when that name is "None". The camera direction then
 * picks the pet's path points from PetPointStorage and a side index into the spawn arrays.
 */
using UnityEngine;

public class PetController : BaseObject 
{
	[HideInInspector]
	public Transform curPet;
	public Transform aim_prefab;
	/// <summary>
	/// Indexed by side: 0 for Left, 1 for Right, 2 for Center. petSpawnRotations uses the same
	/// order, so both arrays need at least three entries.
	/// </summary>
	public Vector3[] petSpawnPoints = 
	{
		new Vector3(-20f, 9f, -18f),
		new Vector3(20f, 9f, -18f),
		new Vector3(-20f, 9f, -18f)
	};
	
	public Vector3[] petSpawnRotations = 
	{
		new Vector3(0f, -90f, 0f),
		new Vector3(0f, 90f, 0f),
		new Vector3(0f, -90f, 0f)
	};
	
	private void Start()
	{
		BasePet petObj = null;
		if(BasePet.runtime!=null)
		{
			curPet = BasePet.runtime.transform;
			petObj = BasePet.runtime;
		}
		else
		{
			if(GlobalDataKeeper.levelPet != "None")
			{
				GameObject pet = Instantiate(Resources.Load("Prefabs/Pets/"+GlobalDataKeeper.levelPet)) as GameObject;
				curPet = pet.transform;
				petObj = curPet.GetComponent<BasePet>();
			}
			else
			{
				return;
			}
		}
		
		int sideSpawn=0;
		
		if(CameraController.runtime.Direction==CameraDirection.Left)
		{
			petObj.curentPositionPoints = PetPointStorage.runtime.leftPositionPoints;
			petObj.dir = CameraDirection.Left;
			sideSpawn = 0;
		}
		else if(CameraController.runtime.Direction==CameraDirection.Right)
		{
			petObj.curentPositionPoints = PetPointStorage.runtime.rightPositionPoints;
			petObj.dir = CameraDirection.Right;
			sideSpawn = 1;
		}
		else
		{
			petObj.curentPositionPoints = PetPointStorage.runtime.centerPositionPoints;
			petObj.dir = CameraDirection.Center;
			sideSpawn = 2;
		}

		curPet.position = petSpawnPoints[sideSpawn];
		curPet.rotation = Quaternion.Euler(petSpawnRotations[sideSpawn]);
		curPet.name = "PET";
	}

}
