/*
 * Drives one chapter of the story game. From the static level number it places the player and boy,
 * picks the target group, the work-button sprite and on-foot or car controls, and types the
 * chapter instruction. Holding the work button fills a bar; when it is full, a per-chapter step
 * runs, the task count rises and the next target is shown, until the last task ends the level in
 * slow motion with the completion panel. Entering a trigger tagged Work starts each task, and a
 * 75-second clock in LateUpdate fails the level when it runs out.
 */
using UnityEngine;
using UnityEngine.UI;

public class Player : MonoBehaviour
{
    public GameObject RccButtons;
    public GameObject RCCCam;
    public GameObject PlayerCam;
    public GameObject CarObj;
    public GameObject MiniMap;
    public GameObject Hearts;
    /// <summary>
    /// PlayerAnimBool names the animator bool that plays while the work button is held; each Work
    /// trigger the player enters replaces it with the name that trigger carries.
    /// </summary>
    string PlayerAnimBool = "IsShaking", OtherAnimBool = "temp";
    /// <summary>
    /// Both position arrays are indexed by level number minus one, so each needs an entry for every
    /// level that can be played.
    /// </summary>
    public Vector3[] PlayerPositions;
    public Vector3[] BoyPositions;

    public GameObject JoyStick, FillImage, WorkButton;
    public GameObject LevelCompletePanel, LevelFailPanel, PausePanel, Tutorial, Boy, Arrow;
    /// <summary>
    /// One group per level, indexed by level number minus one; its child count minus one is the
    /// level's task count, and child 0 is the target currently shown.
    /// </summary>
    public GameObject[] Targets;
    public Sprite[] ButtonImages;
    public Material playerMat;
	public Texture[] PlayerTextures;
    public Animator boyAnimator;
	
    Animator anim;
	public TextTyper typer;
    public AudioSource hornSound;
    /// <summary>
    /// isCarrying is a one-shot request consumed by the next Update; isEntered schedules the
    /// completion panel only once; isGameOver lets the fail ad and panel fire only once.
    /// </summary>
    bool isLevelComplete = false, isTaskComplete = false, isCarrying = false, isGameOver = false, isEntered = false, isBoyFollowing = false;
    /// <summary>
    /// Each chapter branch reads levelTasksCompleted before it is incremented, so 0 means the first
    /// task has just been finished.
    /// </summary>
    int levelTotalTasks, levelTasksCompleted = 0, levelNum;
    GameObject ArrowTarget;
	/// <summary>
	/// One instruction per level, indexed by level number minus one and typed out by TextTyper when
	/// the level starts.
	/// </summary>
	string[] chapterInstructions = {"Get ready for college, you need to pick your friend from his home.",
									"Drive the car to friend's home, pick him up and park car in college.",
									"Go and attend class with your friend.",
									"Your friend's birthday is coming, go and buy some gifts for him.",
									"Change dress, you have to go to the party",
									"Today is your friend's birthday, go to his party with the gift.",
									"Go to market and buy a bouquet for your crush",
									"It is the time to win your crush's heart, present him the bouquet",
                                    "Your crush is waiting for you outside, get ready and go to him"};
    
    public Text TimeText;
    public Image ClockFill;
    /// <summary>
    /// Seconds of scaled time left on the clock; 75 is also the divisor that turns it into the
    /// clock fill.
    /// </summary>
    float timeLeft = 75;
    // Use this for initialization
    void Start()
    {
        // LevelNumber is 1-based, while CurrentLevel is stored 0-based so that ShowPanel can
        // compare it with the unlocked level count.
        levelNum = LevelSelection.LevelNumber;
        PlayerPrefs.SetInt("CurrentLevel", levelNum-1);
        // A scale left at zero by an earlier fail, pause or finish would otherwise persist into
        // this load.
        Time.timeScale = 1;
		transform.position = PlayerPositions[levelNum-1];
        Boy.transform.position = BoyPositions[levelNum - 1];

		// Level 1 starts with the first texture; its first task switches to the second, which
		// every later level starts with.
		if(levelNum == 1)
			playerMat.mainTexture = PlayerTextures[0];
		else
			playerMat.mainTexture =PlayerTextures[1];
			
        foreach(GameObject go in Targets)
        {
            go.SetActive(false);
        }

        Targets[levelNum-1].SetActive(true);
        // With three children, children 0 and 1 are hidden, the last child keeps its scene state
        // and child 0 is then shown, giving two tasks.
        for(int i=0; i<Targets[levelNum-1].transform.childCount-1; i++)
        {
            Targets[levelNum-1].transform.GetChild(i).gameObject.SetActive(false);
        }
        Targets[levelNum-1].transform.GetChild(0).gameObject.SetActive(true);
        ArrowTarget = Targets[levelNum-1].transform.GetChild(0).gameObject;
        if (levelNum == 1)
        {
            // The clock reads deltaTime, which is zero at this scale, so the timer also waits
            // until HideTutorial restores time.
            Time.timeScale = 0;
            Tutorial.SetActive(true);
        }
		else if(levelNum == 2 ||levelNum == 4 || levelNum == 6 ||levelNum == 7 ||levelNum == 8)
		{
			// These chapters start in the car: the minimap follows the car, and the car camera and
			// controls replace the joystick and on-foot camera.
			transform.position = new Vector3(0,0);
			MiniMap.GetComponent<MapCanvasController>().playerTransform = CarObj.transform;
		
			JoyStick.SetActive(false);
			RCCCam.SetActive(true);
			RccButtons.SetActive(true);
			PlayerCam.SetActive(false);
			
		}

        // The sprite shown on the work button for each chapter, so ButtonImages needs at least
        // four entries; any other level leaves the sprite unchanged.
        switch (levelNum)
        {
            case 1:
                WorkButton.GetComponent<Image>().sprite = ButtonImages[0];
                break;

            case 2:
                WorkButton.GetComponent<Image>().sprite = ButtonImages[1];
                break;

            case 3:
                WorkButton.GetComponent<Image>().sprite = ButtonImages[0];
                break;

            case 4:
                WorkButton.GetComponent<Image>().sprite = ButtonImages[3];
                break;

            case 5:
                WorkButton.GetComponent<Image>().sprite = ButtonImages[0];
                break;

            case 6:
                WorkButton.GetComponent<Image>().sprite = ButtonImages[3];
                break;

            case 7:
                WorkButton.GetComponent<Image>().sprite = ButtonImages[3];
                break;

            case 8:
                WorkButton.GetComponent<Image>().sprite = ButtonImages[3];
                break;

            case 9:
                WorkButton.GetComponent<Image>().sprite = ButtonImages[0];
                break;


            default:
                break;
        }

        // The coroutine appends one character at a time to the instruction text.
        StartCoroutine(typer.Type(chapterInstructions[levelNum-1]));
        levelTotalTasks = Targets[levelNum-1].transform.childCount-1;
        FillImage.GetComponent<Image>().fillAmount = 0;
        // The button stays hidden until a Work trigger or a car collision shows it.
        WorkButton.SetActive(false);
        anim = GetComponent<Animator>();
        isCarrying = false;
        Debug.Log(levelNum);
    }


    // Update is called once per frame
    void Update()
    {

        

        if (ArrowTarget != null)
        {
            Arrow.transform.LookAt(ArrowTarget.transform);
        }

        // The static flag is cleared once it is read, so each collision shows the button once.
        if (Car.isCarCollided)
        {
            WorkButton.SetActive(true);
            Car.isCarCollided = false;
        }


        if (isBoyFollowing)
        {
            // While forward input exceeds 0.2, the boy moves at 10 units per second towards a
            // point offset by (1, 0, 2) in world axes from the player and copies the player's
            // rotation.
            if (anim.GetFloat("InputVertical") > 0.2f)
            {
                Boy.transform.position = Vector3.MoveTowards(Boy.transform.position, (transform.position - new Vector3(1, 0, 2)), 10 * Time.deltaTime);
                Boy.transform.localRotation = transform.localRotation;
                boyAnimator.SetBool("Walk", true);
            }
            else
            {
                boyAnimator.SetBool("Walk", false);
            }
           
        }


        // The carry pose and the prop child named after the level are turned on once, and the flag
        // is cleared so this runs a single time per request.
        if (isCarrying)
        {
            anim.SetBool("IsCarrying", true);
            transform.Find("level" + levelNum).gameObject.SetActive(true);
            isCarrying = false;
        }

        if(isTaskComplete & !isLevelComplete)
        {
            // Refreshes the shown target after a task; if the reached target was a child of this
            // group and was destroyed on entry, the next one now sits at index 0.
            for (int i = 0; i < Targets[levelNum-1].transform.childCount-1; i++)
            {
                Targets[levelNum-1].transform.GetChild(i).gameObject.SetActive(false);
            }
            Targets[levelNum-1].transform.GetChild(0).gameObject.SetActive(true);
            ArrowTarget = Targets[levelNum-1].transform.GetChild(0).gameObject;
            isTaskComplete = false;
         }

        if (MyButton.buttonPressed)
        {
            anim.SetBool(PlayerAnimBool, true);
            FillImage.SetActive(true);
            // At 0.5 per second, the bar needs about two seconds of held, scaled time to fill.
            FillImage.GetComponent<Image>().fillAmount += 0.5f  * Time.deltaTime;
            // In chapter 2 the horn plays only while the button is held during the first task, and
            // it pauses on release. A paused source reports not playing, so it is unpaused first.
            if(levelNum == 2 && levelTasksCompleted==0)
            {
                hornSound.UnPause();
                if(!hornSound.isPlaying)
                {
                    hornSound.Play();
                }
            }

        }
        else
        {
            anim.SetBool(PlayerAnimBool, false);
            if (levelNum == 2 && levelTasksCompleted == 0)
            {
                if (hornSound.isPlaying)
                {
                    hornSound.Pause();
                }
            }
        }


        // The threshold sits just under 1 so that rounding in the accumulated fill cannot miss
        // completion; the bar is then reset and the joystick returned.
        if (FillImage.GetComponent<Image>().fillAmount >= 0.999f)
        {
            isTaskComplete = true;
            MyButton.buttonPressed = false;
            anim.SetBool(PlayerAnimBool, false);
            WorkButton.SetActive(false);
            JoyStick.SetActive(true);
            FillImage.GetComponent<Image>().fillAmount = 0;
            FillImage.SetActive(false);

            // Each chapter has its own step for a given task, chosen by the count of tasks
            // finished before this one.
            if(levelNum == 1)
            {
                if(levelTasksCompleted == 0)
                {
                    playerMat.mainTexture = PlayerTextures[1];
                }
            }
            else if(levelNum == 2)
            {
                if(levelTasksCompleted == 0)
                {
                    // In chapter 2 the boy walks to the car, and 2.5 seconds later HideBoy removes
                    // him and hands control to the car.
                    boyAnimator.SetBool("Walk",true);
                    Boy.transform.GetChild(0).gameObject.SetActive(true);
                    Boy.GetComponent<UnityEngine.AI.NavMeshAgent>().SetDestination(CarObj.transform.position);
                    WorkButton.GetComponent<Image>().sprite = ButtonImages[2];
                    Invoke("HideBoy", 2.5f);
                }
                else if(levelTasksCompleted == 1)
                {
                    
                }
            }
            else if(levelNum == 3) //Boy follow
            {
                if (levelTasksCompleted == 0)
                {
                    isBoyFollowing = true;
                }
            }
            else if(levelNum == 4)
            {
                if (levelTasksCompleted == 0)
                {
                    // Here the player leaves the car: the minimap follows the player again, who is
                    // placed back at the level's start point with on-foot controls.
                    MiniMap.GetComponent<MapCanvasController>().playerTransform = transform;
                    transform.position = PlayerPositions[levelNum - 1];
                    JoyStick.SetActive(true);
                    RCCCam.SetActive(false);
                    RccButtons.SetActive(false);
                    PlayerCam.SetActive(true);
                    WorkButton.GetComponent<Image>().sprite = ButtonImages[0];
                }
                else if (levelTasksCompleted == 1)
                {

                    // Requests the carry pose for the next Update.
                    isCarrying = true;
                }
                else if (levelTasksCompleted == 2)
                {
                    
                }
            }
            else if(levelNum == 5)
            {
                if (levelTasksCompleted == 0)
                {
                    playerMat.mainTexture = PlayerTextures[2];
                }
            }
            else if(levelNum == 6)
            {
                if (levelTasksCompleted == 0)
                {
                    // Chapter 6 both leaves the car and starts carrying after its first task.
                    isCarrying = true;
                    MiniMap.GetComponent<MapCanvasController>().playerTransform = transform;
                    transform.position = PlayerPositions[levelNum - 1];
                    JoyStick.SetActive(true);
                    RCCCam.SetActive(false);
                    RccButtons.SetActive(false);
                    PlayerCam.SetActive(true);

                }
                else if (levelTasksCompleted == 1)
                {
                    
                }
            }
            else if (levelNum == 7)
            {
                if (levelTasksCompleted == 0)
                {
                    MiniMap.GetComponent<MapCanvasController>().playerTransform = transform;
                    transform.position = PlayerPositions[levelNum - 1];
                    JoyStick.SetActive(true);
                    RCCCam.SetActive(false);
                    RccButtons.SetActive(false);
                    PlayerCam.SetActive(true);
                    WorkButton.GetComponent<Image>().sprite = ButtonImages[0];
                }
                else if (levelTasksCompleted == 1)
                {
                    isCarrying = true;
                }
                else if (levelTasksCompleted == 2)
                {
                    
                }
            }
            else if (levelNum == 8)
            {
                if (levelTasksCompleted == 0)
                {
                    isCarrying = true;
                    MiniMap.GetComponent<MapCanvasController>().playerTransform = transform;
                    transform.position = PlayerPositions[levelNum - 1];
                    JoyStick.SetActive(true);
                    RCCCam.SetActive(false);
                    RccButtons.SetActive(false);
                    PlayerCam.SetActive(true);
                    WorkButton.GetComponent<Image>().sprite = ButtonImages[0];
                }
                else if (levelTasksCompleted == 1)
                {
                    
                }
            }
            else if (levelNum == 9)
            {
                if (levelTasksCompleted == 0)
                {
                    playerMat.mainTexture = PlayerTextures[3];
                }
            }


            // Reaching the task count ends the level; the target refresh above is then skipped.
            levelTasksCompleted++;
            if (levelTasksCompleted == levelTotalTasks)
            {
                isLevelComplete = true;
                
            }

        }
        
        if (isLevelComplete)
        {
            // From a scale of 1, dropping 0.005 per frame reaches 0.11 after 178 frames, which
            // gives the slow-motion finish.
            if (Time.timeScale>0.11f)
            {
                Time.timeScale -= 0.005f;
            }
            else
            {
            }

            if (!isEntered)
            {
                // Invoke runs on scaled time, so while the scale is falling the one-second delay
                // lasts longer in real time.
                Invoke("ShowPanel", 1.0f);
                isEntered = true;
            }

        }


    }

    /// <summary>
    /// Swaps to the car camera and controls and makes the car's rigidbody non-kinematic so that
    /// physics moves it.
    /// </summary>
    void HideBoy()
    {
        Boy.SetActive(false);
        JoyStick.SetActive(false);
        RCCCam.SetActive(true);
        RccButtons.SetActive(true);
        PlayerCam.SetActive(false);
        CarObj.GetComponent<Rigidbody>().isKinematic = false;


    }

    void ShowPanel()
    {
        // The unlocked count rises only when the level just played is the highest unlocked one and
        // fewer than nine are open: with two open and level 3 played, CurrentLevel is 2, so the
        // count becomes 3. A second call no longer matches and leaves it unchanged.
        if(PlayerPrefs.GetInt("OpenLevels") < 9 && PlayerPrefs.GetInt("OpenLevels")==PlayerPrefs.GetInt("CurrentLevel"))
        {
            PlayerPrefs.SetInt("OpenLevels", PlayerPrefs.GetInt("OpenLevels") + 1);
        }
        AdManager.instence.CallAds();
        AdManager.instence.FireBaceEvent("Level-Open", "Level-Number", PlayerPrefs.GetInt("OpenLevels"));
        LevelCompletePanel.SetActive(true);
        // The completion panel then waits with time stopped.
        Time.timeScale = 0;
    }
    private void LateUpdate()
    {
        
        Debug.Log(PlayerPrefs.GetInt("OpenLevels"));
        // With 65.4 seconds left, 65 whole seconds give 1 minute 5 seconds, shown as 01:05, and
        // the clock fill is about 0.87.
        if (timeLeft > 0.2f)
        {
            int wholeSeconds = (int)timeLeft;
            int minutes = wholeSeconds / 60;
            int seconds = wholeSeconds % 60;

            string time;

            if (seconds >= 10)
            {
                time = "0" + minutes + ":" + seconds;
            }
            else
            {
                time = "0" + minutes + ":" + "0" + seconds;
            }
            TimeText.text = time;
            ClockFill.fillAmount = timeLeft / 75.0f;

        }
        else
        {
            // Once the clock runs out, this is called on every frame, and LevelFail's guard keeps
            // the ad and panel from repeating.
            LevelFail();
        }
        // deltaTime scales with the time scale, so the clock stops while paused or during the
        // tutorial.
        timeLeft -= Time.deltaTime;


    }
    public void LevelFail()
    {
        Time.timeScale = 0;
        if (!isGameOver)
        {
            AdManager.instence.CallAds();
            AdManager.instence.FireBaceEvent("Level-Fail", "Level-Number", PlayerPrefs.GetInt("OpenLevels"));
            isGameOver = true;
            LevelFailPanel.SetActive(true);
        }
    }

    void OnTriggerEnter(Collider other)
    {
        Debug.Log(other.gameObject.name);
       
        // Entering a Work trigger starts a task: it takes the trigger's pose name and rotation,
        // removes the trigger and swaps the joystick for the work button.
        if(other.gameObject.tag == "Work")
        {
            // On these chapters, entering the trigger after one finished task shows the completion
            // panel at once.
            if(levelNum == 1 || levelNum == 3 || levelNum == 5 || levelNum == 6 || levelNum == 8)
            {
                if (levelTasksCompleted == 1)
                {
                    ShowPanel();
                }
            }
            if(levelNum == 4 || levelNum == 7)
            {
                if (levelTasksCompleted == 2)
                {
                    ShowPanel();
                }
            }
           
            
            anim.SetBool("IsCarrying", false);
            // The trigger's AnimNames component supplies the animator bool that the hold action
            // will drive.
            PlayerAnimBool = other.GetComponent<AnimNames>().p;
            gameObject.transform.localRotation = other.transform.localRotation;
            // Destroy takes effect at the end of the frame, so the trigger is gone before the next
            // target refresh.
            Destroy(other.gameObject);
            JoyStick.SetActive(false);
            WorkButton.SetActive(true);

            // Chapter 9's final trigger plays the kneel scene and shows the completion panel six
            // seconds later, with no work button.
            if(levelNum == 9 && levelTasksCompleted ==1)
            {
                Hearts.SetActive(true);
                Boy.transform.GetChild(0).gameObject.SetActive(true);
                Boy.transform.LookAt(transform);
                boyAnimator.SetBool("Kneel", true);
                WorkButton.SetActive(false);
                Invoke("ShowPanel", 6.0f);
            }
        }




    }

    void OnTriggerExit(Collider other)
    {
      

    }

    void OnCollisionEnter(Collision other)
    {
        
    }

    public void Home()
    {
        AdManager.instence.CallAds();
        // Scene index 1 in build order is used as the home scene.
        Application.LoadLevel(1);
    }
    public void PlayAgain()
    {
        AdManager.instence.CallAds();
        Application.LoadLevel(Application.loadedLevel);
    }
    public void Next()
    {
        // Advancing raises the static level number and reloads this scene, so Start sets up the
        // next chapter; after the ninth level the store page opens instead.
        if(levelNum<9)
        {
            LevelSelection.LevelNumber++;
            AdManager.instence.CallAds();
            Application.LoadLevel(Application.loadedLevel);
        }
        else
        {
            Application.OpenURL("https://play.google.com/store/apps/developer?id=Example+Games+Studio");
        }
    }
    public void MoreGames()
    {
        Application.OpenURL("https://play.google.com/store/apps/developer?id=Example+Games+Studio");
    }
    public void Pause()
    {
        Time.timeScale = 0;
        AdManager.instence.CallAds();
        PausePanel.SetActive(true);
        AdManager.instence.CallAds();
   }
    public void Resume()
    {
        // Restores normal time, which also restarts the clock.
        Time.timeScale = 1;
        PausePanel.SetActive(false);
    }

    public void HideTutorial()
    {
        Tutorial.SetActive(false);
        // Restoring time lets the clock start once the tutorial closes.
        Time.timeScale = 1;
    }


}
