/*
 * In the REMOVE state, clicked available objects are handled one at a time. DUMMY-type objects are
 * collected into to_remove and taken off the current map after the loop. Other objects get either
 * a refusal window or the delete dialog.
 */
using UnityEngine;
using System.Collections.Generic;

public class R_CORemove : GJGameRule
{
	public R_CORemove( params int[] ge_types )
	{
		GJGameObjectTypeGroup ge_group = new GJGameObjectTypeGroup( ge_types );
		groups.Add( ge_group );
	}
	
	public override void Update()
	{
		if (MainGame.IfGlobalStateIs(MainGame.State.REMOVE))
		{
			
			// to_remove is static and is never emptied after removal, so this clear keeps entries
			// from an earlier pass from being removed again.
			if (to_remove.Count != 0)
			{
				to_remove.Clear();
			}
			
			foreach (GJGameObject go in this.groups[0].objects)
			{
				CityObject cur_co = go as CityObject;
				if ( MainGame.building_object != null)
				{
					cur_co.UnClick();
				}
				
				if (cur_co.IsObjectAvailable())
				{
					if (cur_co.is_clicked)
					{
						TryToRemove(cur_co);
					}
				}
			}
			if (to_remove.Count != 0)
			{
				foreach (CityObject cur_co in to_remove)
				{
					MainGame.player.GetCurrentMap().RemoveObject(cur_co);
				}
			}
		}
	}

	/// <summary>
	/// Static, so every R_CORemove instance shares one list.
	/// </summary>
	private static List <CityObject> to_remove = new List<CityObject>();
	
	public void TryToRemove( CityObject cur_co )
	{
		
		
		Debug.Log("TryToRemove " + cur_co.data.all_id);
		
		
		// This tests data.all_type, which is separate from the co_type DUMMY check below.
		if (cur_co.data.all_type != (int) GameObjectType.DUMMY)
		{
			
			
			// The checks run in order, so a charmed POP_HOUSE gets the charmed message.
			if (cur_co.is_charmed)
			{
				new SimpleWindow(GJL.L("HDR_CANT_REMOVE_CHARMED"),GJL.L("TXT_CANT_REMOVE_CHARMED"),string.Empty,null);
			}
			else if  ( !cur_co.data.all_in_shop
				|| (cur_co.co_type == (int)COType.DUMMY 
				    && !cur_co.data.dummy_can_delete))
			{
				new SimpleWindow(GJL.L("HDR_CANT_REMOVE_THIS"),GJL.L("TXT_CANT_REMOVE_THIS"),string.Empty,null);
			}
			else if ( cur_co.co_type == (int) COType.POP_HOUSE)
			{
				new SimpleWindow(GJL.L("HDR_CANT_REMOVE_THIS"),GJL.L("TXT_CANT_REMOVE_POPHOUSE"),string.Empty,null);
			}
			else
			{				
				MainGame.SetBuildingObject(cur_co);
				GameGUI.ShowDeleteCODialog(cur_co);				
			}
			cur_co.UnClick();
		}
		else
		{
			
			// This branch does not call UnClick.
			to_remove.Add(cur_co);
			
		}

	}	
	
}
