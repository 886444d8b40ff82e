/*
 * Holds one level's goals loaded from JSON and counts them down as the game reports progress.
 * populateTargets must run first: it fills the targets table, and until then achieveTarget ignores
 * every key. The three progress methods each call achieveTarget once their own goal is met. When
 * the last target is removed, GamePlayManager is told the level is complete.
 */
using UnityEngine;
using System.Collections;
using LitJson;

public class LevelData
{
	Hashtable targets = new Hashtable();
	Hashtable boxCounts = new Hashtable();

	public int coins { get; set; }

	public int time { get; set; }

	public int new_box { get; set; }

	public int new_power { get; set; }

	public int unlock_boxes { get; set; }

	public int unlock_powers{ get; set; }

	public JsonData boxes_obj{ get; set; }

	public JsonData power_obj{ get; set; }

	public LevelData()
	{

	}

	/// <summary>
	/// Counts coins down toward zero. Once coins reach 0 or below, later calls do nothing, so
	/// "Coins" is reported only once.
	/// </summary>
	public void coinsCollected(int count)
	{
		if (coins > 0) {
			
			coins = coins - count;

			if (coins <= 0)
				achieveTarget ("Coins");	
		}


	}


	/// <summary>
	/// Adds count to this key's running total and reports "Boxes" only when the total exactly
	/// equals the key's JSON target. With a target of 4, inserts of 2 and 2 report it.
	/// </summary>
	public void boxInsert(string key, int count)
	{
		Debug.Log("key--->" + key);
		IDictionary dictionary = boxes_obj;

		if (dictionary.Contains (key)) {

			if (boxCounts.Contains (key)) {

			
				int boxUsed = (int)boxCounts[key];
				boxUsed = boxUsed + count;
				boxCounts[key] = boxUsed;
		
			
				int boxesTarget = (int)boxes_obj[key];

				if (boxesTarget == boxUsed) {
					achieveTarget ("Boxes");
				

				}

			}
			else {
				boxCounts.Add(key, count);
			
				int boxesTarget = (int)boxes_obj[key];
				
				if (boxesTarget == count) {
					achieveTarget ("Boxes");
				}
			}
		}
	}

	/// <summary>
	/// Stores the remaining count back into power_obj; once it is 0 or below, the key is skipped,
	/// so it reports only once.
	/// </summary>
	public void powerUsed(string key, int count)
	{
		IDictionary dictionary = power_obj;
		
		if (dictionary.Contains (key)) {
			
			int boxesPower = (int)power_obj [key];

			if (boxesPower <= 0)
				return;
			
			boxesPower = boxesPower - count;
			
			power_obj[key] = boxesPower;
			
			if (boxesPower <= 0) {
				achieveTarget ("Powers");
			}
		}
	}

	public void populateTargets()
	{
		if (coins > 0) {
			// Scales the coin goal, so a value of 3 becomes 3000 and coinsCollected counts in
			// those units.
			coins = coins * 1000;
			targets ["Coins"] = 1;
		}



		IDictionary dictionary = boxes_obj;
		// The Boxes target is the number of entries minus one: three entries give 2.
		int boxesCount = dictionary.Count - 1;

		if (boxesCount > 0) {
			targets ["Boxes"] = boxesCount;		
		}
	
		IDictionary powersDictionary = power_obj;
		int powersCount = powersDictionary.Count - 1;
		Debug.Log (">>>>>>>> : " + powersCount);
		
		if (powersCount > 0) {
			targets ["Powers"] = powersCount;
		}
	}

	public int GetBoxCount(string key) {
	
		if (boxCounts.Contains (key)) {

			return (int)boxCounts[key];
				
		}	

		return 0;
	}


	/// <summary>
	/// Lowers the named target by one, for example Boxes 2 to 1, and removes it at zero. Unknown or
	/// already removed keys are ignored.
	/// </summary>
	public void achieveTarget(string key)
	{
		Debug.Log ("Target Achive : " + key + " targets Count : " + targets.Count);
		if (targets.Contains(key)) {
		
			int count = (int)targets[key];
			count--;
			if(count<=0)
			{
				targets.Remove(key);
				if(targets.Count <= 0)
				{
					Debug.Log ("Mission Accomplished");
					GamePlayManager.SharedInstance.levelCompleted();
				}
			}
			else
			{
				targets[key] = count;
			}
		
		}
	}
}
