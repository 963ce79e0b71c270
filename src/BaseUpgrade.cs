/*
 * Upgrade data record in which each list holds one value per upgrade level, indexed by the saved
 * level.
 */
using UnityEngine;
using System.Collections.Generic;

public class BaseUpgrade 
{
	public string				nameUp;
	public string				nameLabel;
	public List<int>			price;
	public int					buyPrice;
	
	public List<float>	damage;
	public List<float>	duration;
	public List<float>	reloadTime;
	
	public List<string>	description;
	
	public string spriteName;
	public int availableLevel = 0;
}
