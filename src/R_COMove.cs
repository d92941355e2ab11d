/*
 * Only in the MOVE state, each available object in the first group turns a click into a move
 * attempt. A charmed object gets a refusal window. A movable one becomes the building object, with
 * its position and rotation stored before StartMoving.
 */
using UnityEngine;

public class R_COMove : GJGameRule
{
	public R_COMove( params int[] ge_types)
	{
		GJGameObjectTypeGroup ge_group = new GJGameObjectTypeGroup( ge_types );
		groups.Add( ge_group );
	}

	public override void Update ()
	{
		if (MainGame.IfGlobalStateIs(MainGame.State.MOVE))
		{
			for (int obj_n = 0; obj_n < groups[0].objects.Count; obj_n++)
			{
				GJGameObject go = groups[0].objects[obj_n];
				
				CityObject cur_co = go as CityObject;
				
				
				// While a building object is set, clicks on the other objects are dropped, so a
				// second move cannot start.
				if (MainGame.building_object != null)
				{
					cur_co.UnClick();
				}
				
				if (cur_co.IsObjectAvailable())
				{
					TryToMove(cur_co);
				}
			}
		}
	}

	public void TryToMove( CityObject cur_co )
	{
		
		if (cur_co.is_clicked)
		{
			if (cur_co.IsObjectAvailable())
			{
				if (cur_co.data.all_movable)
				{
					if (cur_co.is_charmed)
					{
						new SimpleWindow(GJL.L("HDR_CANT_MOVE_CHARMED"),GJL.L("TXT_CANT_MOVE_CHARMED"),string.Empty,null);
					}
					else
					{
						MainGame.SetBuildingObject(cur_co);
						MainGame.old_building_position = new Vector3(cur_co.x, cur_co.y, cur_co.GetZ());
						MainGame.old_building_position_rot = cur_co.rotation;
		                
						MainGame.instance.StartMoving();
					}
					
				}
			}
			// The click is cleared even when the object is not movable.
			cur_co.UnClick();
		}
		
		
		
	}
	
	
	
	
}
