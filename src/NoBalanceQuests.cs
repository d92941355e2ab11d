/*
 * Keeps a serializable list of preset-driven quests, converts it to and from semicolon-separated
 * text, and syncs it with incoming presets. AddFromPresets adds unknown quest ids or re-dates
 * known ones, then passes the entry to OnQuestPresetChange, which restarts the quest for the
 * player or drops the entry.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;
using System.Security.Cryptography;
using System.Linq;

[Serializable]
public class NoBalanceQuests {
    public List<PresetsQuest> quests = new List<PresetsQuest>();
	List<PresetsQuest> quests_to_start = new List<PresetsQuest>();

    public NoBalanceQuests() {
    }

    /// <summary>
    /// Entries keep list order, with a semicolon between them and none after the last.
    /// </summary>
    public void ToGJCode(StringBuilder sb) {
        bool first = true;        
        foreach (PresetsQuest q in quests) {
            if (!first)
                sb.Append(";");
            q.ToGJCode(sb);

            first = false;
        }
    }

    public void FromGJCode(string input) {
        quests.Clear();
        string[] list = input.Split(';');
		for (int i = 0; i < list.Length; i++) {
			// Empty pieces, as from empty input or doubled semicolons, are skipped so they never
			// become blank quests.
			if (list [i].Length == 0)
				continue;
			PresetsQuest q = new PresetsQuest ();
			q.FromGJCode (list [i]);
			quests.Add(q);
		}
    }
    /*
     Qуесты добавляются через Presets. в func AddFromPresets
     */
   
    public PresetsQuest GetNBQuest(int id) {
        foreach(PresetsQuest q in quests) {
            if (q.quest_id == id) {
                return q;
            }                
        }
        return null;        
    }

    /*
    Перезапускает квест
    */
    public void OnQuestPresetChange(PresetsQuest nb_q) {
        QuestDescription qd = MainGame.game_data.GetQuest(nb_q.quest_id);
        // The else binds to the inner if: a missing description changes nothing, while an active
        // or not-ready quest loses its entry.
        if (qd != null)
		if ( !MainGame.player.quests.IsQuestActive(nb_q.quest_id) && qd.is_ready_to_start ) {
            // Clearing the expired and done records lets this quest id be given again.
            MainGame.player.quests.quest_expired.Remove(nb_q.quest_id);
            MainGame.player.quests.quest_done.Remove(nb_q.quest_id);

			if (!MainGame.player.quests.IsQuestActive(nb_q.quest_id)) {
				Debug.LogWarning("Add Preset Quest");
                MainGame.player.quests.AddQuestByID(nb_q.quest_id);
			}

            QuestBar.Redraw();
        } else {
			quests.Remove(nb_q);
		}
    }



    public void AddFromPresets(List<GamePreset> p_list) {
        Debug.Log("AddFromPresets"); 
		quests_to_start.Clear();                
        foreach (GamePreset p in p_list) {
            if (!p.IsTargetLocaleOk())
                continue;

            PresetsQuest q = GetNBQuest(p.quest_id);
            if (q == null) {
                Debug.Log("Preset " + p.quest_id + " is new");
                q = new PresetsQuest(p);
                quests.Add(q);
                OnQuestPresetChange(q);
            }
            else {
                // Dates are compared in tens and both gaps are summed; e.g. stored 1000..2000
                // against preset 1500..2000 gives 50 and is ignored, while a preset start of 2100
                // gives 110 and triggers a restart.
                int summ = (int)(Mathf.Abs(Mathf.Ceil(q.start_date / 10) - Mathf.Ceil(p.StartDate / 10)) +
                    Mathf.Abs(Mathf.Ceil(q.end_date / 10) - Mathf.Ceil(p.EndDate / 10)));
                Debug.Log("Check Summ = " + summ);
                if (summ > 100) {
                    q.start_date = (int)p.StartDate;
                    q.end_date = (int)p.EndDate;
                    OnQuestPresetChange(q);
                }
            }            
        }        
    }

}
