/*
 * Runs one level of the box-sorting game. At start it reads the stage, level and truck level from
 * GameManager, loads background, truck and box sprites from Resources paths, hides locked trucks
 * and power-ups and starts the countdown. During play, other scripts call in through the static
 * SharedInstance to spawn boxes, score deliveries, change lives, buy power-ups and truck upgrades,
 * and swap truck slots. The coin total lives in totalScore_ and is persisted under the PlayerPrefs
 * key "totalScore", which InappManager also writes. Physics.gravity and Time.timeScale are global,
 * and the popups, the robot power-up and the per-box speed-up all change them here.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;

public class GamePlayManager : MonoBehaviour {
	public static GamePlayManager SharedInstance;
	public Animator anim;
	public AudioSource treadMillSound;
	public GameObject floatCoinPreb,damagedSticker,fragileSticker,background,initialBox,levelFailedPopUp,levelCompletePopUp;
	public Sprite[] boxSprites;
	public GameObject[] trucks,stagesObject;
	public GameObject	notEnoughPopUp;
	public Vector3 initialPos,initialPosTemp,initialPosForDistance;
	public GameObject[] boxesPrefabs;
	public tk2dTextMesh scoreLabel_,livesLabel_,totalScoreLabel_;
	/// <summary>
	/// totalScore_ mirrors the persisted coin total; lives_ runs from 0 to 6.
	/// </summary>
	int totalScore_ = 0, lives_;
	public int score_;
	public GameObject child,robotNode;
	public bool isRobotActive = false;
	public GameObject[] powerUps;
	int timedInSeconds;
	public tk2dTextMesh timeCounter;
	public GameObject timerBar;
	int boxScore;
	
	public float smoothing = .2f;
	public int magnetTruckNumber_ = -1;
	public int moneyPlant = 1;
	float treadmillSpeed = 0.75f;
	void Awake() {
		totalScore_ = PlayerPrefs.GetInt("totalScore",0);
		totalScoreLabel_.text = totalScore_.ToString();
		scoreLabel_.text = "0";
		score_ = 0;
		lives_ = 6;
		
		// Only the first instance is kept, so a second GamePlayManager in the scene leaves
		// SharedInstance pointing at the first.
		if(SharedInstance == null)
		{
			SharedInstance = this;
		}
	}
	void Start () {
		SoundManager.SharedInstance.hideLoadingPopup();
		ChartBoostManager.SharedInstance.CacheInterstitial ();
		anim.speed = treadmillSpeed;
		Physics.gravity = Vector3.zero;
		// The truck level is reset to 1 at every level start, so truck upgrades last only for the
		// current level.
		GameManager.SharedInstance.TruckLevel =  1;
		int updateLevel = GameManager.SharedInstance.TruckLevel;
		boxScore = GameManager.SharedInstance.getBoxScore(); 
		int stageNo = GameManager.SharedInstance.CurrentStage;
		int level = GameManager.SharedInstance.CurrentLevel;
		// Stage 4 shows the fragile sticker, and stages 3 and above show the damaged sticker,
		// except stage 3 levels 1 to 5.
		if(stageNo == 4 )
		{
			fragileSticker.SetActive(true);
		}
		if(stageNo>=3){
			damagedSticker.SetActive(true);
			if(stageNo == 3 && level <6)
			{
				damagedSticker.SetActive(false);
			}
		}
		// Stages are 1-based here but the array is 0-based, so stage 2 enables stagesObject[1].
		stagesObject[stageNo-1].SetActive(true);
		
		background.GetComponent<SpriteRenderer>().sprite = Resources.Load ("CargoShalgo/Stages/"+stageNo+"/BG/background", typeof(Sprite)) as Sprite;
		initialBox.GetComponent<SpriteRenderer>().sprite = Resources.Load ("CargoShalgo/Stages/"+stageNo+"/Boxes/Box1", typeof(Sprite)) as Sprite;
		int trucksTobeShown = getUnlockTrucks();
		for(int i=1;i<=trucks.Length;i++)
		{
			GameObject truck = trucks[i-1];
			// Trucks past the unlocked count are deactivated; visible ones get the sprite for
			// stage, truck level and their 1-based index, for example Trucks/1/Truck3 for the
			// third truck.
			if(i>trucksTobeShown)
			{
				truck.SetActive(false);
				truck.GetComponent<Truck>().setVisible(false);
					continue;
			}
			truck.GetComponent<SpriteRenderer>().sprite = Resources.Load ("CargoShalgo/Stages/"+stageNo+"/Trucks/"+updateLevel+"/Truck"+i, typeof(Sprite)) as Sprite;
		}
		
		populatePowerUps();
		StartTimer();
	}
	//MARK: - Update score
	
	public void updateTotalScore()
	{
		totalScore_ = PlayerPrefs.GetInt("totalScore",0);
		totalScoreLabel_.text = totalScore_.ToString();
		
	}
	
	//MARK: - Unity Ads
	
	public void playUnityAds(string rewardKey,string zone)
	{
		UnityAdsManager.SharedInstance.ShowAd(zone, rewardKey, AdCallbackhandler);
	}
	
	/// <summary>
	/// rewardKey is the key passed to playUnityAds; only a finished ad pays out, with 5000 coins
	/// for "earnCoins" or an unlock and next level with a score of 0 for "skipLevel".
	/// </summary>
	void AdCallbackhandler(ShowResult result,string rewardKey)
	{
		Debug.Log("Callback ShowResult result : "+rewardKey);
		switch (result)
		{
		case ShowResult.Finished:
			Debug.Log ("Ad Finished. Rewarding player...");
			if(rewardKey == "earnCoins")
			{
				SharedInstance.addTotalScore(5000);
			}
			else if(rewardKey == "skipLevel"){
				
				GameManager.SharedInstance.UpdateUnlockLevelCount();
				GameManager.SharedInstance.UpdateLevelDetail(0);
				GameManager.SharedInstance.LoadNextLevel ();
			}
			
			break;
		case ShowResult.Skipped:
			Debug.Log ("Ad skipped. Son, I am dissapointed in you");
			break;
		case ShowResult.Failed:
			Debug.Log ("I swear this has never happened to me before");
			break;
		}
	}
	
	IEnumerator ShowAdWhenReady()
	{
		while (!Advertisement.isReady())
			yield return null;
		
		// The 2000 coins are added by the ad's callback once it has finished.
		PlayUnityVideoAd();
		
	}
	
	/// <summary>
	/// Advertisement.Show reports its result through the callback, so resultBool is read when the
	/// method returns and may not yet hold the final result; a finished ad rewards in the callback.
	/// </summary>
	static bool PlayUnityVideoAd()
	{
		if (Advertisement.isReady()) {
			bool resultBool = false;
			ShowOptions options = new ShowOptions {
				pause = true,
				resultCallback = result => {
					switch (result) {
					case ShowResult.Finished:
						resultBool =true;
						SharedInstance.addTotalScore(2000);
						break;
					case ShowResult.Skipped:
						resultBool =false;
						break;
					case ShowResult.Failed:
						resultBool =false;
						break;
					}
				}
			};
			Advertisement.Show(null, options);
			return resultBool;
		}
		return false;
	}
	
	public int getUnlockTrucks()
	{
		// Stage 1 levels 1 to 3 show 2 trucks and level 4 shows 4; every other case shows all 6.
		int noOfStage = GameManager.SharedInstance.CurrentStage;
		int level = GameManager.SharedInstance.CurrentLevel;
		
		if(noOfStage == 1)
		{
			if(level <= 3)
			{
				return 2;
			}
			else if(level <= 4 )
			{
				return 4;
			}
		}
		
		
		return 6;
	}
	
	void subtractTotalScore(int score)
	{
		// Nothing is taken when the total is already 0; otherwise addTotalScore clamps the result
		// at 0.
		if(totalScore_ > 0)
		{
			addTotalScore (-score);
		}
	}
	
	public void addTotalScore(int score)
	{
		// Negative amounts subtract; the clamped value is written to the label and to PlayerPrefs
		// straight away.
		totalScore_ += score;
		if(totalScore_ < 0)
		{
			totalScore_ = 0;
		}
		totalScoreLabel_.text = totalScore_.ToString();
		
		PlayerPrefs.SetInt("totalScore",totalScore_);
	}
	
	//MARK: - timer
	void StartTimer()
	{
		timedInSeconds = 0;
		
		LevelData obj = GameManager.SharedInstance.levelData;
		// A level time of 0 or less means an untimed level: the clock power-up (powerUps[2]) can
		// no longer be tapped and the counter is hidden.
		timedInSeconds  = obj.time;
		if(timedInSeconds > 0)
		{
			timerBar.SetActive(true);
			// TimeLeft runs now and then once per second.
			InvokeRepeating("TimeLeft",0,1);
		} else
		{
			GameObject clock = powerUps[2];
			clock.GetComponent<BoxCollider>().enabled = false;
			timeCounter.gameObject.SetActive(false);
		}
		
	}
	
	
	void TimeLeft()
	{
		timedInSeconds--;
		if(timedInSeconds < 1)
		{
			CancelInvoke("TimeLeft");
			gameOver();
		}
		// For example, 75 seconds is decremented to 74, giving minutes 1 and seconds 14, shown as
		// "01:14".
		int minutes = Mathf.FloorToInt(timedInSeconds / 60F);
		int seconds = Mathf.FloorToInt(timedInSeconds - minutes * 60);
		string niceTime = string.Format("{0:00}:{1:00}", minutes, seconds);
		timeCounter.text  = niceTime;
		
	}
	
	public void gameOver()
	{
		levelFailedPopUp.SetActive(true);
	}
	
	
	public void populatePowerUps()
	{
		int noOfPowerUp = GameManager.SharedInstance.levelData.unlock_powers;
		// Power-ups at index unlock_powers and above are hidden; with 2 unlocked, indices 2 onward
		// are switched off.
		for(int i=noOfPowerUp;i<powerUps.Length;i++)
		{
			GameObject powerObj = powerUps[i];
			powerObj.SetActive(false);
		}
	}
	
	public void addMoneyPlant()
	{
		moneyPlant = moneyPlant + 1;
	}
	
	public void HideNotEnoughPopup()
	{
		notEnoughPopUp.SetActive(false);
		// Restores the gravity and time scale that showNotEnough set to zero and 0.
		Physics.gravity = new Vector3(0,GameConstants.gameGravity,0);
		Time.timeScale = 1;
	}
	
	void ShowStore()
	{
		notEnoughPopUp.SetActive(false);
		Instantiate(Resources.Load("StoreUI"));
	}
	
	public bool subPowerUpCost(int powerUpCost)
	{
		// If the player cannot afford the cost, the pause popup is shown and false is returned so
		// the caller does not apply the power-up.
		if(powerUpCost > totalScore_)
		{
			showNotEnough();
			return false;
		}
		subtractTotalScore(powerUpCost);
		return true;
	}
	
	public void showNotEnough()
	{
		notEnoughPopUp.SetActive(true);
		Physics.gravity = Vector3.zero;
		Time.timeScale = 0;
	}
	
	public bool updateTrucks()
	{
		// Truck level 3 is the cap, so no more upgrades are charged past it.
		if(GameManager.SharedInstance.TruckLevel >= 3)
		{
			return false;
		}
		int upgradeCost = 	GameManager.SharedInstance.getUpgradeCost();
		if(upgradeCost > totalScore_)
		{
			showNotEnough();
			return false;
		}
		else{
			subtractTotalScore(upgradeCost);
		}
		GameManager.SharedInstance.updateTruckLevel();
		boxScore = GameManager.SharedInstance.getBoxScore();
		
		
		int updateLevel = GameManager.SharedInstance.TruckLevel;
		int stageNo = GameManager.SharedInstance.CurrentStage;
		// The progress value grows by 5 per truck level, so level 2 gives 10; every truck,
		// including hidden ones, gets it and its new sprite.
		int upgradeprogress = updateLevel*5; 
		for(int i=1;i<=trucks.Length;i++)
		{
			GameObject truck = trucks[i-1];
			Truck truckScript = truck.GetComponent<Truck>();
			truckScript.updateProgressBar(upgradeprogress);
			truck.GetComponent<SpriteRenderer>().sprite = Resources.Load ("CargoShalgo/Stages/"+stageNo+"/Trucks/"+updateLevel+"/Truck"+i, typeof(Sprite)) as Sprite;
		}
		return true;
	}
	
	public Sprite getBoxSprite(BoxType type)
	{
		int num = (int)type;
		return Resources.Load ("CargoShalgo/ObjBoxes/"+num, typeof(Sprite)) as Sprite;
	}
	
	//MARK: - Box Spawn
	public BoxType addBox()
	{
		int boxTypeCount = GameManager.SharedInstance.levelData.unlock_boxes;
		if(isRobotActive)
		{
			boxTypeCount = 6;
		}
		// Random.Range with ints excludes the upper bound, so the type is drawn from 0 to
		// boxTypeCount-1; while the robot is active only the first six types can come up.
		BoxType type = (BoxType)Random.Range(0,boxTypeCount);
		int stageNo = GameManager.SharedInstance.CurrentStage;
		if(type == BoxType.Fragile)
		{
			// A fragile box outside stage 4 is redrawn from the six plain types.
			if(stageNo!=4)
			{
				type = (BoxType)Random.Range(0,6);
			}
		}
		GameObject go;
		if(type == BoxType.Black)
		{
			go = Instantiate(boxesPrefabs[0]) as GameObject;
			go.GetComponent<SpriteRenderer>().enabled = false;
			Sprite sprite = boxSprites[(int)type];
			go.GetComponent<SpriteRenderer>().sprite = sprite;
		}
		else if((int)type >= 6)
		{
			Debug.Log((int)type - 5);
			go = Instantiate(boxesPrefabs[(int)type - 5]) as GameObject;
			if(type == BoxType.Timer || type == BoxType.Bomb || type == BoxType.Fragile || type ==BoxType.Damaged)
			{
				// Timer, bomb, fragile and damaged boxes also get a random plain colour 0 to 5.
				// That colour becomes spriteNumber and the returned type, and the special kind is
				// kept in subSpriteNumber_.
				int r = Random.Range(0,6);
				go.GetComponent<boxMovement>().spriteNumber = (BoxType)r;
				go.GetComponent<boxMovement>().subSpriteNumber_ = type;
				type = (BoxType)r;
				int boxNum = r+1;
				if(go.GetComponent<boxMovement>().subSpriteNumber_ == BoxType.Fragile)
				{
					go.GetComponent<SpriteRenderer>().sprite = Resources.Load ("CargoShalgo/Stages/"+stageNo+"/Boxes/Box_"+boxNum, typeof(Sprite)) as Sprite;
				}
				else
				{
					go.GetComponent<SpriteRenderer>().sprite = Resources.Load ("CargoShalgo/Stages/"+stageNo+"/Boxes/Box"+boxNum, typeof(Sprite)) as Sprite;
				}
			}
		}
		else{
			go = Instantiate(boxesPrefabs[0]) as GameObject;
			go.GetComponent<SpriteRenderer>().enabled = false;
			// Plain box sprites are 1-based, so type 0 loads Box1.
			int normalBox = (int)type + 1;
			go.GetComponent<SpriteRenderer>().sprite = Resources.Load ("CargoShalgo/Stages/"+stageNo+"/Boxes/Box"+normalBox, typeof(Sprite)) as Sprite;
			
		}
		
		
		
		go.GetComponent<boxMovement>().spriteNumber = type;
		
		go.transform.localPosition = initialPos;
		return type;
	}
	
	//MARK: - Power ups
	
	
	public void applyMagnetOn(int truckNumber)
	{
		GameObject[] boxes = GameObject.FindGameObjectsWithTag("Box");
		foreach(GameObject obj in boxes)
		{
			boxMovement box = obj.GetComponent<boxMovement>();
			// Box colours are 0-based and truck numbers are 1-based, so colour 0 matches truck 1.
			int boxNumber = (int)box.spriteNumber +1;
			if(boxNumber == truckNumber)
			{
				box.applyMagnet();
			}
		}
	}
	
	public void applyRobot()
	{
		isRobotActive = true;
		anim.speed = 1;
		Physics.gravity = new Vector3(0,-10.5f,0);
		
		robotNode.SetActive(true);
		
		applyMagnetOnAllBoxes();
		// The robot lasts 30 seconds before removeRobot restores the treadmill speed and the
		// stored game gravity.
		Invoke("removeRobot",30);
	}
	
	public void removeRobot()
	{
		isRobotActive = false;
		robotNode.SetActive(false);
		anim.speed = treadmillSpeed;
		Physics.gravity = new Vector3(0,GameConstants.gameGravity,0);
	}
	
	public void addMagentOnAllTrucks()
	{
		for(int i=0;i<trucks.Length;i++)
		{
			GameObject truck = trucks[i];
			Truck truckScript = truck.GetComponent<Truck>();
			truckScript.addMagnet(30);
		}
	}
	
	public void applyMagnetOnAllBoxes()
	{
		GameObject[] boxes = GameObject.FindGameObjectsWithTag("Box");
		foreach(GameObject obj in boxes)
		{
			boxMovement box = obj.GetComponent<boxMovement>();
			int boxNumber = (int)box.spriteNumber +1;
			// Plain boxes (numbers 1 to 6) are pulled to their trucks; any other tagged box is
			// destroyed, as is every "Flyable" object that has a boxMovement.
			if(boxNumber <= 6)
			{
				box.applyMagnet();
			}
			else{
				box.destroyObject();
			}
		}
		
		GameObject[] fBoxes = GameObject.FindGameObjectsWithTag("Flyable");
		foreach(GameObject obj in fBoxes)
		{
			Debug.Log("name ... "+obj.name);
			boxMovement box = obj.GetComponent<boxMovement>();
			if(box != null)
				box.destroyObject();
		}
	}
	
	//MARK: - Trucks Movement
	public void reverseTruck(GameObject obj)
	{
		Truck script = obj.GetComponent<Truck>();
		Truck truckScript = null;
		bool leavingTruckFound = false;
		// Looks for another truck that is leaving, meaning one with a different initialX_. If one
		// is found, its leaving flag is cleared and the two trucks swap slots before the tapped
		// truck comes back.
		for(int i=0;i<trucks.Length;i++)
		{
			GameObject truck = trucks[i];
			truckScript = truck.GetComponent<Truck>();
			if(truckScript.isLeaving_ && truckScript.initialX_ != script.initialX_)
			{
				leavingTruckFound = true;
				truckScript.isLeaving_ = false;
				break;
			}
		}
		
		if(leavingTruckFound)
		{
			shuffleTrucks(script,truckScript);
		}
		script.comingFunc();
	}
	
	void shuffleTrucks(Truck truck1,Truck truck2)
	{
		// Swaps everything that defines a truck's slot: draw order, home x, home position, scale
		// and progress bar.
		float initialX = truck1.initialX_;
		int truck1SortingOrder = truck1.GetComponent<SpriteRenderer>().sortingOrder;
		int truck2SortingOrder = truck2.GetComponent<SpriteRenderer>().sortingOrder;
		truck1.GetComponent<SpriteRenderer>().sortingOrder = truck2SortingOrder;
		truck2.GetComponent<SpriteRenderer>().sortingOrder = truck1SortingOrder;
		Vector3 iScale = new Vector3(truck1.transform.localScale.x,truck1.transform.localScale.y,truck1.transform.localScale.z);
		Vector2 iPos = new Vector3(truck1.transform.position.x,truck1.transform.position.y,truck1.transform.position.z);
		truck1.initialX_  = truck2.initialX_;
		truck2.initialX_ = initialX;
		truck1.initialPos_ = truck2.initialPos_;
		truck2.initialPos_ = iPos;
		truck1.initialScale_ = truck2.initialScale_;
		truck2.initialScale_ = iScale;
		GameObject bar1 = truck1.progressbarObj;
		truck1.progressbarObj = truck2.progressbarObj;
		truck2.progressbarObj = bar1;
	}
	
	
	//MARK: - Score Management
	public void addScore(int score, GameObject truck = null)
	{
		// moneyPlant multiplies each score, so 10 points with moneyPlant 2 add 20; the same amount
		// goes to the level data's coin count.
		int finalScore = score * moneyPlant;
		score_ += finalScore;
		scoreLabel_.text = "" + score_;
		GameManager.SharedInstance.levelData.coinsCollected(finalScore);
		if(truck)
		{
			GameObject coins = Instantiate(floatCoinPreb) as GameObject;
			FloatingCoinScripts coinScript = coins.GetComponent<FloatingCoinScripts>();
			Vector3 pos = truck.transform.position;
			// The floating coin text appears at x = 2 for trucks on the right and x = -3 for
			// trucks on the left, at the truck's height.
			int x = 2;
			if(pos.x < 0)
			{
				x = -3;
			}
			Vector3 coinPos = new Vector3(x,pos.y,pos.z);
			coinScript.UpdateTextAndPos(finalScore.ToString(),coinPos);
		}
	}
	
	public void addBoxScore(GameObject truck = null)
	{
		updateSpeed();
		addScore(boxScore,truck);
	}
	
	void updateSpeed()
	{
		if (!isRobotActive) {
			// Each delivered box makes gravity stronger by 0.03 until it passes -10.5 and speeds
			// the treadmill by 0.02 from 0.75 until it passes 1 (about 13 boxes). None of this
			// happens while the robot is active.
			if (GameConstants.gameGravity >= -10.5f) {
				GameConstants.gameGravity -= 0.03f;
				Physics.gravity = new Vector3 (0, GameConstants.gameGravity, 0);
			}
			if (treadmillSpeed <= 1f) {
				treadmillSpeed += 0.02f;
				anim.speed = treadmillSpeed;
			}
		}
	}
	
	public void levelCompleted()
	{
		CancelInvoke("TimeLeft");
		// Stops the countdown, shows an interstitial after 2 seconds, banks the level score into
		// the persisted total and records lives_/2 as the result, so 6 lives gives 3 and 3 lives
		// gives 1.
		Invoke ("showChartboostAds", 2f);
		addTotalScore (score_);
		levelCompletePopUp.SetActive (true);
		GameManager.SharedInstance.UpdateUnlockLevelCount();
		GameManager.SharedInstance.UpdateLevelDetail(lives_ / 2);
	}
	
	void showChartboostAds(){
		ChartBoostManager.SharedInstance.ShowInterstitial ();
	}
	
	public void deductLive(int live)
	{
		lives_ -= live;
		// Lives are clamped at 0, and dropping below 1 opens the failure popup.
		if(lives_ < 1)
		{
			lives_ = 0;
			gameOver();
		}
		livesLabel_.text = ""+lives_+"/6";
		
		SoundManager.SharedInstance.playEffect("lifeGone");
	}
	
	public void AddLive()
	{
		lives_++;
		if(lives_>6)
		{
			lives_ = 6;
		}
		livesLabel_.text = ""+lives_+"/6";
	}

	public int Lives{ get{return lives_;}}

	public BoxType addBoxForObj(GameObject obj)
	{
		// Gives the object's child box a random plain sprite, Box1 to Box6, and returns its
		// 0-based type.
		int r = Random.Range(0,6);
		int boxNum = r+1;
		int stageNo = GameManager.SharedInstance.CurrentStage;
		
		obj.GetComponent<boxMovement>().childBox_.GetComponent<SpriteRenderer>().sprite = Resources.Load ("CargoShalgo/Stages/"+stageNo+"/Boxes/Box"+boxNum, typeof(Sprite)) as Sprite;

		return (BoxType)r;
	}
}
