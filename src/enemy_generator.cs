/*
 * Runs a wave-based spawner. Each frame, unless resting, new_generator looks up the current wave,
 * season and level in a nested table, sets enemy_range, and may spawn soldiers at random
 * "generate"-tagged points, plus at most one helicopter or tank per wave. Soldiers report kills
 * through the static enemy_destroy. Once that count reaches enemy_range, rest_time pauses spawning
 * for six seconds and resets the per-wave counters. It then either starts the next wave or ends
 * the level, saving raised level and season progress to PlayerPrefs. Static fields share state
 * with enemy_soldier: enemy_follow picks the prefab set, and finish_level triggers the one-time
 * experience tally.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class enemy_generator : MonoBehaviour {
	/// <summary>
	/// Prefab spawned while enemy_follow is false.
	/// </summary>
	public GameObject enemy;
	/// <summary>
	/// Prefabs spawned while enemy_follow is true; generate_enemy indexes this with a, which cycles
	/// 1, 0, 1, 0, so it must hold at least two entries.
	/// </summary>
	public GameObject[] enemy2;
	/// <summary>
	/// Spawn points, filled in Start from every object tagged "generate"; generate_enemy picks one
	/// at random and needs at least one to exist.
	/// </summary>
	public GameObject [] g_position;
	/// <summary>
	/// False until start_generate runs, so no soldiers spawn in the first two seconds.
	/// </summary>
	public bool can_generate;
	/// <summary>
	/// Minimum number of seconds between two soldier spawns.
	/// </summary>
	public float g_rate;
	/// <summary>
	/// Time.time before which generate_enemy will not spawn again.
	/// </summary>
	private float next_generate;
	/// <summary>
	/// Soldiers spawned in the current wave; rest_time resets it to 0.
	/// </summary>
	public int g_limit;
	/// <summary>
	/// Size of the current wave: together with current_boss it caps spawns, and it is the kill
	/// count at which Update starts rest_time. new_generator rewrites it every frame.
	/// </summary>
	public static int enemy_range=4;
	/// <summary>
	/// Kills in the current wave, raised by enemy_soldier.take_dammage and reset to 0 by rest_time.
	/// </summary>
	public static int enemy_destroy;
	/// <summary>
	/// Set true by enemy_soldier.Start once every cover point is taken, which makes generate_enemy
	/// spawn from enemy2 instead of enemy; rest_time clears it.
	/// </summary>
	public static bool enemy_follow;
	public int generate_mode;
	/// <summary>
	/// Current wave, starting at 1 in Start; rest_time advances it until it reaches wave_range.
	/// </summary>
	public static int waves;
	public static int current_season;
	public static int wave_range;
	public static int current_level;
	public GameObject enemy_1;
	public GameObject enemy_2;
	/// <summary>
	/// Must be true for generate_tank or generate_heli to spawn anything; new_generator sets it in
	/// the boss rows, and only Start clears it.
	/// </summary>
	public bool can_generate_boss ;
	/// <summary>
	/// Subtracted from enemy_range in generate_enemy to leave room for a boss; rest_time resets it
	/// to 0.
	/// </summary>
	public static int current_boss;
	public GameObject tank;
	public Transform tank_generator;
	/// <summary>
	/// tank_generated and heli_generated allow at most one tank and one helicopter per wave;
	/// rest_time clears both.
	/// </summary>
	public bool tank_generated;
	public GameObject helicoopter;
	public Transform helicoopter_generator;
	public bool heli_generated;
	private UI ui_script;
	/// <summary>
	/// Index into enemy2, toggled between 0 and 1 by generate_enemy.
	/// </summary>
	private int a;
	/// <summary>
	/// Set by rest_time after the last wave; Update then starts the experience tally once.
	/// </summary>
	public static bool finish_level;
	bool xp_counted;
	/// <summary>
	/// True while spawning is paused, because new_generator does nothing while it is set. After the
	/// last wave it stays true.
	/// </summary>
	public static bool rest;
	/// <summary>
	/// The statements before the yield run immediately, inside Update's StartCoroutine call.
	/// enemy_destroy is therefore already 0 on the next frame, so the wave-end check does not start
	/// a second coroutine. After six seconds, either the next wave begins or the level ends.
	/// </summary>
	IEnumerator rest_time()
	{
		UI.timer = 6;
		rest = true;
		g_limit = 0;
		enemy_destroy=0;
		tank_generated = false;
		heli_generated = false;
		current_boss = 0;
		yield return new WaitForSeconds(6f);
		// Example: with wave_range 3, waves 1 and 2 are each followed by another wave, and after
		// wave 3 the level finishes. rest is left true in that branch, so nothing spawns
		// afterwards.
		if (waves < wave_range) 
		{
			waves++;
			// Setting the shared cover and go counters back to -1 makes the next wave's first
			// soldier claim cover point 0 again.
			game_manager.current_cover = -1;
			game_manager.current_go = -1;
			enemy_follow = false;
			rest = false;
		} 
		else 
		{
			finish_level = true;
			game_manager.current_cover = -1;
			game_manager.current_go = -1;
			enemy_follow = false;
			Debug.Log ("finish");
			// Progress is written only when it raises the stored value; a default of 1 applies
			// when nothing has been saved yet. again_level records whether this run unlocked no
			// new level.
			if (menu_ui.unlock_level > PlayerPrefs.GetInt ("level_reached", 1)) 
			{
				PlayerPrefs.SetInt ("level_reached", menu_ui.unlock_level);
				PlayerPrefs.Save ();
				UI.again_level = false;
			}
			else
			{
				UI.again_level = true;
			}
			// Season progress follows the same only-increase rule but leaves again_level
			// untouched.
			if (menu_ui.unlock_sea > PlayerPrefs.GetInt ("season_reached", 1))
			{
				PlayerPrefs.SetInt ("season_reached", menu_ui.unlock_sea);
				PlayerPrefs.Save ();
			}
		}
	}
	/// <summary>
	/// Asks the UI script to save experience, then waits a tenth of a second.
	/// </summary>
	IEnumerator xpsave()
	{
		ui_script.save_xp();
		yield return new WaitForSeconds(0.1f);
		StopCoroutine(xpsave());
	}
	/// <summary>
	/// Called every frame from Update. The nested switch on waves, current_season and current_level
	/// picks one row of the wave table. Each row sets enemy_range and may spawn soldiers, a
	/// helicopter or a tank. Combinations without a case change nothing, so enemy_range keeps its
	/// previous value.
	/// </summary>
	void new_generator()
	{
		if (!rest) 
		{
			switch (waves) 
			{
			case 1:
				switch (current_season) 
				{
				case 1:

					switch (current_level) 
					{
					case 1:
						// generate_enemy reads enemy_range before the row assigns it, so on the
						// first frame after a change it uses the old value; from the next frame
						// on, the new value applies.
						generate_enemy ();
						enemy_range = 2;
						break;
					case 2:
						generate_enemy ();
						enemy_range = 2;
						break;
					// Helicopter-only row: enemy_range is 1 and no soldiers spawn, so the wave
					// ends once enemy_destroy reaches 1.
					case 3: //heli
						enemy_range = 1;
						can_generate_boss = true;
						generate_heli ();
						break;
					case 4:
						generate_enemy ();
						enemy_range = 3;
						break;
					case 5:
						generate_enemy ();
						enemy_range = 3;
						break;
					case 6:// tank
						can_generate_boss = true;
						generate_tank ();
						enemy_range = 1;
						break;
					}
					break;
				case 2:
					switch (current_level)
					{
					case 1:
						generate_enemy ();
						enemy_range = 3;
						break;
					case 2: //tank
						// Mixed row: soldiers are capped at enemy_range minus current_boss. The
						// tank spawns only once, because tank_generated stays true until
						// rest_time.
						generate_enemy ();
						enemy_range = 2;
						can_generate_boss = true;
						generate_tank ();
						break;
					case 3:
						generate_enemy ();
						enemy_range = 2;
						break;
					case 4: 
						generate_enemy ();
						enemy_range = 2;
						break;
					case 5:
						generate_enemy ();
						enemy_range = 3;
						break;
					case 6: //heli
						generate_enemy ();
						enemy_range = 3;
						can_generate_boss = true;
						generate_heli ();
						break;
					case 7:
						generate_enemy ();
						enemy_range = 3;
						break;
					case 8:
						generate_enemy ();
						enemy_range = 3;
						break;
					}
					break;
				case 3:
					switch (current_level)
					{
					case 1: //heli
						generate_enemy ();
						enemy_range = 3;
						can_generate_boss = true;
						generate_heli ();
						break;
					case 2: //tank
						generate_enemy ();
						enemy_range = 3;
						can_generate_boss = true;
						generate_tank ();
						break;
					case 3:
						generate_enemy ();
						enemy_range = 3;
						break;
					case 4: //heli
						generate_enemy ();
						enemy_range = 4;
						can_generate_boss = true;
						generate_heli ();
						break;
					case 5:
						generate_enemy ();
						enemy_range = 4;
						break;
					case 6:
						generate_enemy ();
						enemy_range = 5;
						break;
					case 7:
						generate_enemy ();
						enemy_range = 4;
						break;
					case 8: //tank
						generate_enemy ();
						enemy_range = 4;
						can_generate_boss = true;
						generate_tank ();
						break;
					}
					break;
				case 4:
					switch (current_level)
					{
					case 1: 
						generate_enemy ();
						enemy_range = 3;
						break;
					case 2: //hel
						generate_enemy ();
						enemy_range = 3;
						can_generate_boss = true;
						generate_heli ();
						break;
					case 3: 
						generate_enemy ();
						enemy_range = 4;
						break;
					case 4: //tank
						generate_enemy ();
						enemy_range = 3;
						can_generate_boss = true;
						generate_tank ();
						break;
					case 5:
						generate_enemy ();
						enemy_range = 5;
						break;
					case 6:
						generate_enemy ();
						enemy_range = 6;
						break;
					case 7: //tank
						generate_enemy ();
						enemy_range = 3;
						can_generate_boss = true;
						generate_tank ();
						break;
					case 8:
						generate_enemy ();
						enemy_range = 4;
						break;
					}
					break;
				}
				break;
			case 2:
				switch (current_season) 
				{
				case 1:

					switch (current_level) 
					{
					case 1: // heli
						enemy_range = 1;
						can_generate_boss = true;
						generate_heli ();
						break;
					case 2: 
						generate_enemy ();
						enemy_range = 3;
						break;
					case 3:
						generate_enemy ();
						enemy_range = 2;
						break;
					case 4:
						generate_enemy ();
						enemy_range = 4;
						break;
					case 5:
						generate_enemy ();
						enemy_range = 3;
						can_generate_boss = true;
						generate_heli ();
						break;
					case 6:
						generate_enemy ();
						enemy_range = 4;
						break;
					}
					break;
				case 2:
					switch (current_level)
					{
					case 1:
						generate_enemy ();
						enemy_range = 4;
						break;
					case 2:
						generate_enemy ();
						enemy_range = 4;
						break;
					case 3: //heli
						generate_enemy ();
						enemy_range = 2;
						can_generate_boss = true;
						generate_heli ();
						break;
					case 4: 
						generate_enemy ();
						enemy_range = 3;
						break;
					case 5:
						generate_enemy ();
						enemy_range = 3;
						can_generate_boss = true;
						generate_heli ();
						break;
					case 6:
						generate_enemy ();
						enemy_range = 5;
						break;
					case 7:
						generate_enemy ();
						enemy_range = 4;
						break;
					case 8:
						generate_enemy ();
						enemy_range = 4;
						can_generate_boss = true;
						generate_heli ();
						break;
					}
					break;
				case 3:
					switch (current_level)
					{
					case 1:
						generate_enemy ();
						enemy_range = 4;
						break;
					case 2:
						generate_enemy ();
						enemy_range = 3;
						break;
					case 3: 
						generate_enemy ();
						enemy_range = 4;
						break;
					case 4: 
						generate_enemy ();
						enemy_range = 4;
						break;
					case 5:
						generate_enemy ();
						enemy_range = 4;
						can_generate_boss = true;
						generate_tank ();
						break;
					case 6: 
						generate_enemy ();
						enemy_range = 6;
						break;
					case 7:
						generate_enemy ();
						enemy_range = 5;
						break;
					case 8: 
						generate_enemy ();
						enemy_range = 3;
						break;
					}
					break;
				case 4:
					switch (current_level)
					{
					case 1:
						generate_enemy ();
						enemy_range = 4;
						break;
					case 2: 
						generate_enemy ();
						enemy_range = 3;
						break;
					case 3: 
						generate_enemy ();
						enemy_range = 5;
						break;
					case 4: 
						generate_enemy ();
						enemy_range = 4;
						break;
					case 5:
						generate_enemy ();
						enemy_range = 4;
						can_generate_boss = true;
						generate_heli ();
						break;
					case 6:
						generate_enemy ();
						enemy_range = 7;
						break;
					case 7: 
						generate_enemy ();
						enemy_range = 3;
						break;
					case 8: //tank
						generate_enemy ();
						enemy_range = 3;
						can_generate_boss = true;
						generate_tank ();
						break;
					}
					break;
				}
				break;
			case 3:
				switch (current_season) 
				{
				case 1:

					switch (current_level) 
					{
					case 1:
						// This row spawns nothing itself; the wave ends only when enemy_destroy
						// reaches 12.
						enemy_range = 12;
						break;
					case 2: 
						enemy_range = 3;
						break;
					case 3:
						generate_enemy ();
						enemy_range = 3;
						break;
					case 4:
						enemy_range = 3;
						break;
					case 5:
						generate_enemy ();
						enemy_range = 4;
						break;
					case 6:
						generate_enemy ();
						enemy_range = 5;
						break;
					}
					break;
				case 2:
					switch (current_level)
					{
					case 1:
						enemy_range = 3;
						break;
					case 2:
						enemy_range = 3;
						break;
					case 3: 
						generate_enemy ();
						enemy_range = 4;
						break;
					case 4: 
						generate_enemy ();
						enemy_range = 4;
						break;
					case 5:
						generate_enemy ();
						enemy_range = 5;
						break;
					case 6: 
						generate_enemy ();
						enemy_range = 5;
						break;
					case 7:
						generate_enemy ();
						enemy_range = 5;
						break;
					case 8: //tank
						generate_enemy ();
						enemy_range = 3;
						can_generate_boss = true;
						generate_tank ();
						break;
					}
					break;
				case 3:
					switch (current_level)
					{
					case 1:
						enemy_range = 3;
						break;
					case 2:
						generate_enemy ();
						enemy_range = 4;
						break;
					case 3: 
						generate_enemy ();
						enemy_range = 5;
						break;
					case 4: //heli
						generate_enemy ();
						enemy_range = 3;
						can_generate_boss = true;
						generate_heli ();
						break;
					case 5: 
						generate_enemy ();
						enemy_range = 5;
						break;
					case 6:
						enemy_range = 3;
						break;
					case 7:
						generate_enemy ();
						enemy_range = 6;
						break;
					case 8: //heli
						generate_enemy ();
						enemy_range = 3;
						can_generate_boss = true;
						generate_heli ();
						break;
					}
					break;
				case 4:
					switch (current_level)
					{
					case 1:
						enemy_range = 3;
						break;
					case 2: 
						generate_enemy ();
						enemy_range = 4;
						break;
					case 3:
						generate_enemy ();
						enemy_range = 6;
						break;
					case 4:
						generate_enemy ();
						enemy_range = 5;
						break;
					case 5:
						generate_enemy ();
						enemy_range = 6;
						break;
					case 6:
						enemy_range = 3;
						break;
					case 7: 
						generate_enemy ();
						enemy_range = 4;
						break;
					case 8: 
						generate_enemy ();
						enemy_range = 5;
						break;
					}
					break;
				}
				break;
			// In wave 4 most rows only set enemy_range and spawn nothing.
			case 4:
				switch (current_season) 
				{
				case 1:

					switch (current_level) 
					{
					case 1:
						enemy_range = 4;
						break;
					case 2: 
						enemy_range = 3;
						break;
					case 3:
						enemy_range = 3;
						break;
					case 4:
						enemy_range = 3;
						break;
					case 5:
						enemy_range = 3;
						break;
					case 6:
						enemy_range = 3;
						break;
					}
					break;
				case 2:
					switch (current_level)
					{
					case 1:
						enemy_range = 3;
						break;
					case 2:
						enemy_range = 3;
						break;
					case 3:
						enemy_range = 3;
						break;
					case 4:
						enemy_range = 3;
						break;
					case 5: 
						enemy_range = 3;
						break;
					case 6: 
						enemy_range = 3;
						break;
					case 7:
						enemy_range = 3;
						break;
					case 8:
						enemy_range = 3;
						break;
					}
					break;
				case 3:
					switch (current_level)
					{
					case 1:
						enemy_range = 3;
						break;
					case 2:
						enemy_range = 3;
						break;
					case 3: 
						enemy_range = 3;
						break;
					case 4:
						enemy_range = 3;
						break;
					case 5: 
						enemy_range = 3;
						break;
					case 6:
						enemy_range = 3;
						break;
					case 7:
						enemy_range = 3;
						break;
					case 8:
						generate_enemy ();
						enemy_range = 4;
						break;
					}
					break;
				case 4:
					switch (current_level)
					{
					case 1:
						enemy_range = 3;
						break;
					case 2:
						enemy_range = 3;
						break;
					case 3:
						enemy_range = 3;
						break;
					case 4:
						enemy_range = 3;
						break;
					case 5: 
						enemy_range = 3;
						break;
					case 6:
						enemy_range = 3;
						break;
					case 7:
						generate_enemy ();
						enemy_range = 5;
						break;
					case 8:
						generate_enemy ();
						enemy_range = 4;
						can_generate_boss = true;
						generate_heli ();
						break;
					}
					break;
				}
				break;
			}
		}
	}
	/// <summary>
	/// Static fields keep their values across scene loads, so Start resets the shared wave state
	/// here.
	/// </summary>
	void Start()
	{
		finish_level = false;
		g_position = GameObject.FindGameObjectsWithTag ("generate");
		// start_generate is scheduled two seconds after Start; setting can_generate false below
		// therefore happens before it runs.
		InvokeRepeating("start_generate",2f,0);
		ui_script = GameObject.FindGameObjectWithTag ("ui").GetComponent<UI>();
		can_generate = false;
		rest = false;
		enemy_destroy = 0;
		waves = 1;
		g_limit = 0;
		can_generate_boss=false;
		heli_generated = false;
		tank_generated = false;
		current_boss = 0;
	}
	/// <summary>
	/// The order is: experience tally, then wave-end check, then spawning. Because rest_time sets
	/// rest synchronously, no spawn happens on the frame a wave ends.
	/// </summary>
	void Update()
	{
		// finish_level stays true after the level ends; the experience is counted once.
		if (finish_level && !xp_counted)
		{
			xp_counted = true;
			StartCoroutine(ui_script.xp_system());
		}
		// Example: with enemy_range 3, the third kill raises enemy_destroy to 3, which starts
		// rest_time.
		if (enemy_destroy >= enemy_range) 
		{
			StartCoroutine(rest_time());
		}
		new_generator ();
	}
	/// <summary>
	/// Spawns the tank prefab at tank_generator's position and rotation, but only when
	/// can_generate_boss is set and no tank has spawned this wave.
	/// </summary>
	public void generate_tank()
	{
		if (can_generate_boss) {
			if (!tank_generated) 
			{
				Instantiate (tank, tank_generator.transform.position, tank_generator.transform.rotation);
				tank_generated = true;
			}
		}
	}
	/// <summary>
	/// Spawns the helicopter prefab at helicoopter_generator's position and rotation, under the
	/// same one-per-wave rule as generate_tank.
	/// </summary>
	public void generate_heli()
	{
		if (can_generate_boss) {
			if (!heli_generated) 
			{
				Instantiate (helicoopter, helicoopter_generator.transform.position, helicoopter_generator.transform.rotation);
				heli_generated = true;
			}
		}
	}
	/// <summary>
	/// Spawns at most one soldier per call. The timer restarts whenever it expires, even when the
	/// wave is full, so g_rate is the minimum spacing between spawns. Example: with enemy_range 3
	/// and current_boss 1, spawns happen while g_limit is 0 or 1, giving two soldiers.
	/// </summary>
	public void generate_enemy()
	{
		if (can_generate) {
			if (Time.time > next_generate) {
				next_generate = Time.time + g_rate;
				if (g_limit < enemy_range - current_boss) {
					if (enemy_follow) {
						// a runs 1, 0, 1, 0, so the first follow-mode spawn uses enemy2[1].
						a++;
						if (a > 1) {
							a = 0;
						}
						// The position and rotation come from one random spawn point.
						int g = Random.Range (0, g_position.Length);
						Instantiate (enemy2 [a], g_position [g].transform.position,
							g_position [g].transform.rotation);
						g_limit++;
					} else {
						// The int overload of Random.Range excludes its upper bound, so g is
						// always a valid index into g_position.
						int g = Random.Range (0, g_position.Length);
						Instantiate (enemy, g_position [g].transform.position,
							g_position [g].transform.rotation);
						g_limit++;
					}
				}
			}
		}
	}
	/// <summary>
	/// Runs once, from the delayed call set up in Start, and lets generate_enemy spawn from then
	/// on.
	/// </summary>
	void start_generate()
	{
		can_generate = true;
	}
}
