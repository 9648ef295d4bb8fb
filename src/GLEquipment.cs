/*
 * Holds the catalog data for one equipment item: its category, cost, minimum level, and which
 * skill it improves and by how much. The image name comes from the id, and gloves get an "_r"
 * suffix, so id 12 gives "12_r". The constructors never fill partsCovered, images or
 * partsCoveredCount.
 */
using System;
using UnityEngine;

public class GLEquipment
{
    public int id;
    public string category;
    public float cost;
	public int partsCoveredCount;
	public int[] partsCovered;
	public string[] images;
	public string image;
	public float minimumLevel;
	public int skillImproved;
	public float skillImprovedAmount;

	public GLEquipment (int id,string category,float cost,float minimumLevel, int skillImproved, float skillImprovedAmount)
	{
        this.id = id;
        this.category = category;
        this.cost = cost;
		this.image=id +string.Empty;

		if(category.Equals("Gloves"))
		{
			image=id+"_r";
		}

		this.minimumLevel = minimumLevel;
        this.skillImproved = skillImproved;
        this.skillImprovedAmount = skillImprovedAmount;
	}
	public GLEquipment(){}


}
