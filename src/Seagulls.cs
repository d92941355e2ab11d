/*
 * This class sets up the Birds base for seagulls. OnInit fills in the direction count, frame
 * count, speeds and frame length. Sprite names combine a direction prefix with a five-digit frame
 * number. RandomDirection sets a particle's velocity and horizontal flip and stores the direction
 * in param2.
 */
using UnityEngine;
using System;

[System.Serializable]
public class Seagulls : Birds
{
	public static void Create()
	{
	}
	
	
	
	protected override void OnInit()
	{
		MAX_DIRECTION	= 3;	
		FRAME_MAX		= 16; 
		SPEED_X			= 0.6f;
		
		SPEED_Y			= 0.4f;
		FRAME_LEN		= 0.033333335f;
	}

	protected override string GetSpriteName(int dir,int nn)
	{
//		seagull_1_00001
		string s = string.Format("seagull_{0}_{1:D5}",GetSpriteNameByDirection(dir),nn);
		return s;
	}
		
	protected override string GetSpriteNameByDirection(int d)
	{
		// Directions 0 and 1 share sprite set "1", and 2 and 3 share "2"; the left-facing variants
		// come from HFlip instead.
		switch(d)
		{
		case 0:		return "1";
		case 1:		return "1";
		case 2:		return "2";
		case 3:		return "2";
		default:
			Debug.LogError("no dir for d=" + d + "");
			return string.Empty;
		}
	}

	protected override void RandomDirection(GJParticle p)
	{
		int ass_dir = GenerateRandomDirN();
		// HFlip runs only when the current flip state is wrong, so cases 0 and 2 face right and
		// cases 1 and 3 face left. Cases 0 and 1 move with negative vy. Any other value leaves the
		// velocity unchanged but is still stored in param2.
		switch (ass_dir)
		{
		case 0:					// RIGHT 
			if (p.spr.isHFlipped) 	p.spr.HFlip();
			p.vx =  SPEED_X;
			p.vy = -SPEED_Y;
			break;
		case 1:					// LEFT
			if (!p.spr.isHFlipped)p.spr.HFlip();
			p.vx = -SPEED_X;
			p.vy = -SPEED_Y;
			break;

		case 2:					// UP-RIGHT
			if (p.spr.isHFlipped) 	p.spr.HFlip();
			p.vx =  SPEED_X;
			p.vy =  SPEED_Y;
			break;
		case 3:		//LEFT-UP
			if (!p.spr.isHFlipped) p.spr.HFlip();
			p.vx = -SPEED_X;
			p.vy =  SPEED_Y;
			break;

		}
	
		p.param2 = ass_dir;
	}

}
