/*
 * Spawns particle effects from prefabs held in static fields that LoadGameParticles fills, so it
 * must run before the effect helpers. Most helpers return quietly when their prefab is still null.
 * Firework instances are kept in a shared list until KillTempParticles destroys them.
 */
using UnityEngine;
using System.Collections.Generic;

public class Particles
{
	public static GameObject star_blast = null;
	private static GameObject build_dust_blast = null;
	private static GameObject fog_of_war = null;
	private static GameObject castle_fx_prefab = null;
	private static GameObject new_quest_puff = null;
	private static GameObject fireworks = null;

	private static List<GameObject> temp_gos = new List<GameObject>();
	
	public Particles(){}
	
	public static GameObject Start(GameObject particle_prefab, float x, float y)
	{
		return Start(particle_prefab, x, y, 2);
	}
	
	/// <summary>
	/// Instances are tilted -90 degrees about X; the three-argument overload uses z = 2.
	/// </summary>
	public static GameObject Start(GameObject particle_prefab, float x, float y, float z)
	{
		GameObject go_particle = (GameObject)GameObject.Instantiate(particle_prefab, new Vector3(x, y, z), Quaternion.Euler(new Vector3(-90, 0, 0)));
		return go_particle;
	}
	
	public static void StartBuildDustBlast(CityObject co)
	{
		// Grid coordinates are negated before the iso conversion. The puff is lowered by the
		// object's height in cells times the cell height, with z 0.001 below the first sprite's z.
		Vector2 loc = GJIsoEngine.GetMe().GetIsoCoords(-co.y, -co.x);
		Start(build_dust_blast, loc.x, loc.y - (co.size_y * GJIsoEngine.GetMe().cell_size.y), co.spr[0].transform.position.z - 0.001f);
	}
	
	public static GameObject StartCastleUpgrade(GameObject castle_sprite)
	{
		if(castle_fx_prefab == null)
			return null;
		// Fixed offsets: 420 units below the castle sprite, at z = -300.
		return (GameObject)GameObject.Instantiate(castle_fx_prefab, new Vector3(castle_sprite.transform.position.x, castle_sprite.transform.position.y - 420, -300), Quaternion.Euler(Vector3.zero));
	}
	
	public static void NewQuestIconPuff(QuestIcon qi)
	{
		if(qi == null || qi.back_spr == null || qi.back_spr.transform == null)
			return;
		// Aims at the sprite's centre, scaled by retina_factor. For example, x 100, width 40 and
		// factor 2 give (100 + 20) / 2 = 60.
		NewQuestIconPuff((qi.back_spr.transform.position.x + qi.back_spr.width/2)/GlobalPrefs.retina_factor,
						(qi.back_spr.transform.position.y - qi.back_spr.height/2)/GlobalPrefs.retina_factor);
	}
	
	public static void NewGuiPuff(GJGUIElement qi)
	{
		if(qi == null || qi.spr == null || qi.spr.transform == null)
			return;
		NewQuestIconPuff((qi.spr.transform.position.x + qi.spr.width/2)/GlobalPrefs.retina_factor,
						(qi.spr.transform.position.y - qi.spr.height/2)/GlobalPrefs.retina_factor);
	}
	
	public static void NewQuestIconPuff(float x, float y)
	{
		if(new_quest_puff == null)
			return;

		GameObject go =  Start(new_quest_puff, x, y);
		
		// Forces z to -50 and resets the rotation, undoing the -90 X tilt from Start.
		Vector3 temp_v3 = go.transform.position;
		temp_v3.z = -50;
		go.transform.position = temp_v3;	
		go.transform.rotation = Quaternion.Euler(0, 0, 0);
	}

	public static void KillTempParticles()
	{
		foreach(GameObject go in temp_gos)
			GameObject.Destroy(go);
		// Clearing after destroying keeps the list from holding destroyed objects.
		temp_gos.Clear();	
	}
	
	public static void LevelUpFireworks()
	{
		if(fireworks == null)
			return;
		
		for(int i = 0; i < 2; i++)
		{
			// Two bursts, with x spread across the screen width and y from the bottom edge up to a
			// fifth of the height above centre. A height of 800 gives y from -400 to 160.
			GameObject go =  (GameObject)GameObject.Instantiate(fireworks, new Vector3(Random.Range(-GlobalPrefs.screen_width/2, GlobalPrefs.screen_width/2),
			Random.Range(-GlobalPrefs.screen_height/2, GlobalPrefs.screen_height/5), -200), Quaternion.Euler(new Vector3(-90, 0, 0)));
			temp_gos.Add(go);
		}
	}
	
	public static void LoadGameParticles()
	{
		star_blast = GJCommons.LoadResource<GameObject>("Particle Star Blast"+MainGame.prefs.star_blast_suffix);
		build_dust_blast = GJCommons.LoadResource<GameObject>("Build Dust Particle Blast");
		castle_fx_prefab = GJCommons.LoadResource<GameObject>("CastleChange");
		new_quest_puff = GJCommons.LoadResource<GameObject>("Quest Icon Particle Puff");
		fireworks = GJCommons.LoadResource<GameObject>("GUI Fireworks");
		// The fog prefab is loaded only when this pref is set and otherwise stays null.
		if(MainGame.prefs.particle_fog_of_war)
			fog_of_war = GJCommons.LoadResource<GameObject>("Fog Of War Particles");
	}
}
