/*
 * Serializes window openings: OpenWindow runs an action at once when nothing is open, else pushes
 * it; each OnClosed pops the newest pushed action and runs it after a brief timer, or marks
 * nothing open when the stack is empty.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class WindowStacker {
	public static bool opened = false;

	public static bool paused = false;
	public static System.Action modal_on_close = null;

	static Stack<Action> stack = new Stack<Action>();

	public static void OpenWindow(System.Action open_) {
		Debug.Log("<color=\"#88ff88\">WindowStacker.OpenWindow</color>, stack.Count = " + stack.Count + ", opened = " + opened + ", f = " + GJCommons.GetFunctionName(open_));

		if (MainGame.player.GetCurrentMap() != null && MainGame.player.GetCurrentMap().road_builder != null) {
			GameGUI.OnCancelRoad();
		}
		
		Debug.Log("GameGUI.cinematic_view_value = " + GameGUI.cinematic_view_value + ", BackgroundPictureCS.visible = " + BackgroundPictureCS.visible + ", CloudStorageDialog.visible = " + CloudStorageDialog.visible);
		// An active cinematic view counts as an open window; the flag asks GameGUI to call the
		// stacker's close when the fade ends.
		if(!opened && GameGUI.cinematic_view_value != 0) {
			opened = true;
			GameGUI.need_call_windowstacker_close_on_cinematic_fade_off = true;
		}

		if(BackgroundPictureCS.visible || CloudStorageDialog.visible) {
			opened = true;
		}

		if (opened == false) {
			Debug.Log("modal_on_close = " + modal_on_close);
			if(modal_on_close != null) {
				// A pending modal close callback runs once, before the new window opens, and is
				// then cleared.
				modal_on_close();
				modal_on_close = null;
			}

			opened = true;
			Debug.Log("Open Window");
			open_();
		} else {
			stack.Push(open_);
		}
	}

	public static void OnClosedBackground() {
		if (opened == false) {
			OnClosed();
		}
	}

	public static void OnClosed() {
		// While paused, closes are ignored, so the stack does not advance.
		if(paused) return;

		Debug.Log("<color=\"#88ff88\">WindowStacker.OnClosed</color>, stack.Count = " + stack.Count);

		if (stack.Count == 0) {
			opened = false;
		} else {
			Action open_ = stack.Pop();

			Debug.Log("Processing windows stacker : " + open_);
			GJTimer.AddTimer (0.01f, open_);
		}
	}
}
