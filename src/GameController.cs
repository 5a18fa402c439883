/*
 * Runs a tap-driven escape puzzle on one Unity component. Update hands each released tap to
 * CheckAction, which scales it into a 600 by 1024 reference space and matches it against fixed
 * boxes; the match can change puzzle flags, item statuses or the view being shown. SetScene then
 * rebuilds up to ten stacked sprite layers from that state and refreshes the arrow buttons and the
 * seven item boxes, so nearly every change ends with a SetScene call. Coroutines hold disabledUI
 * while they animate and only commit their results at the end, and SaveData writes items and flags
 * to PlayerPrefs so LoadData can restore them at Start. While informationMode is set, taps go to
 * the information window instead; the hint alert and the ad calls sit beside that path.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using GoogleMobileAds.Api;

public class GameController : MonoBehaviour {

	/// <summary>
	/// Values for informationStatus, the page shown in the information window; CheckInformation and
	/// DisplayInformation switch on them.
	/// </summary>
	private const int COVER = 0;
	private const int HOWTO = 1;
	private const int LANGUAGE = 2;
	private const int TIPS = 3;
	/// <summary>
	/// Values for alertNum, set by ShowAlert and read by the two alert buttons. They reuse the
	/// numbers of the window pages, but the two sets are only ever compared against their own
	/// field.
	/// </summary>
	private const int TIPS_SELECT = 1;
	private const int TIPS_ERROR = 2;
	/// <summary>
	/// Status codes held in each Item.itemStatus and stored under the item's name. ORIGIN means the
	/// item is still in the scene, and it is also what GetItemStatus returns for an unknown name.
	/// OWNED puts the item in the bar. PLACED1 and PLACED2 mark a bird set on the door and then
	/// tapped a second time. DISPOSED takes the item out of both the bar and the scene.
	/// </summary>
	private const int ORIGIN = 0;
	private const int OWNED = 1;
	private const int PLACED1 = 2;
	private const int PLACED2 = 3;
	private const int PLACED3 = 4;
	private const int PLACED4 = 5;
	private const int PLACED5 = 6;
	private const int DISPOSED = 9;
	public const string MEDIA_ID = "YOUR_MAIO_MEDIA_ID";

	/// <summary>
	/// Replaced on every RequestInterstitial call, which destroys the previous instance first.
	/// </summary>
	private InterstitialAd interstitial;
	/// <summary>
	/// Built anew for each interstitial and used only for that ad's LoadAd call.
	/// </summary>
	private AdRequest request;
	/// <summary>
	/// Set true by HandleAdClosed and reset to false by each new request.
	/// </summary>
	private bool is_close_interstitial = false;

	/// <summary>
	/// Two characters: a room digit and a facing letter N, E, S or W, e.g. "2W". The turn buttons
	/// rewrite only the letter, and SetScene uses the pair as the room image name, e.g. "Room/2W".
	/// </summary>
	public string directionName;
	/// <summary>
	/// Name of the close-up being viewed, or "BLANK" for the room view. SetScene and CheckAction
	/// branch on it right after the item-mode test.
	/// </summary>
	public string sceneName;
	/// <summary>
	/// hotItemName is the item selected in the bar, ready to be used on the next tap.
	/// currentItemName is the item whose close-up is open while itemMode is true. "BLANK" means
	/// none.
	/// </summary>
	public string hotItemName;
	public string currentItemName;
	/// <summary>
	/// While true, scene taps, turning and item boxes do nothing. Coroutines raise it for the
	/// length of their animation, and the alert and the information window hold it while they are
	/// open.
	/// </summary>
	public bool disabledUI;
	public bool itemMode;
	public bool gotItem;
	public bool japanMode;
	public bool endFlag;
	/// <summary>
	/// Mirrors the last SwitchButtons call; SaveData and LoadData carry it, but the buttons are set
	/// by Start, not from this value.
	/// </summary>
	public bool buttonStat;
	public int chapterNum;
	public int alertNum;

	public Button goRightButton;
	public Button goLeftButton;
	public Button returnButton;
	public Button informationButton;


	public SceneLayers currentScene;

	private Vector3 touchPos;

	/// <summary>
	/// Factors that turn screen pixels into reference units. CheckTouchPos recomputes them on every
	/// test, so a change of screen size takes effect on the next tap.
	/// </summary>
	private float adjustWidth;
	private float adjustHeight;
	private const float refWidth = 600f;
	private const float refHeight = 1024f;

	/// <summary>
	/// fadingMask is a full-screen sprite drawn over the scene. Fades swap its sprite and drive its
	/// tint alpha between 0 and 1.
	/// </summary>
	public Scene fadingMask;
	public Scene thankYou;
	public Scene informationWindow;

	public float fadingAlpha;
	public float overWrapAlpha;
	public float fadeTime;
	public float counter;

	private SpriteRenderer baseSprite;
	private SpriteRenderer ol1Sprite;
	private SpriteRenderer ol2Sprite;
	private SpriteRenderer ol3Sprite;
	private SpriteRenderer ol4Sprite;
	private SpriteRenderer ol5Sprite;
	private SpriteRenderer ol6Sprite;
	private SpriteRenderer ol7Sprite;
	private SpriteRenderer ol8Sprite;
	private SpriteRenderer ol9Sprite;
	private SpriteRenderer fadingSprite;
	private SpriteRenderer thankYouSprite;
	private SpriteRenderer informationSprite;
	private SpriteRenderer endSceneSprite;

	private GameObject endScene;
	private GameObject infoBase;

	public Button leftButton;
	public Button rightButton;
	public Scene alert;

	private Image leftButtonImage;
	private Image rightButtonImage;
	private Image alertImage;

	/// <summary>
	/// Countdown state shared by every fade coroutine. Each fade sets time and fadetime before its
	/// loop and derives alpha as time / fadetime.
	/// </summary>
	private float time;
	public float fadetime;

	/// <summary>
	/// Every tracked item. GetItemStatus, SetItemStatus and the save helpers find entries by
	/// itemName with a linear scan.
	/// </summary>
	public Item[] item;
	public ItemBox itemBox1;
	public ItemBox itemBox2;
	public ItemBox itemBox3;
	public ItemBox itemBox4;
	public ItemBox itemBox5;
	public ItemBox itemBox6;
	public ItemBox itemBox7;
	public Image itemBoxImage1;
	public Image itemBoxImage2;
	public Image itemBoxImage3;
	public Image itemBoxImage4;
	public Image itemBoxImage5;
	public Image itemBoxImage6;
	public Image itemBoxImage7;
	private Image itemImage1;
	private Image itemImage2;
	private Image itemImage3;
	private Image itemImage4;
	private Image itemImage5;
	private Image itemImage6;
	private Image itemImage7;

	public Item blankItem;
	public Item leftArrow;
	public Item rightArrow;
	/// <summary>
	/// Owned items in item order, padded with blankItem. DisplayItems reads indices 0 to 11, so the
	/// array needs at least twelve slots.
	/// </summary>
	public Item[] ownItem;
	/// <summary>
	/// true shows the first page of the bar and false the second; the page only matters once eight
	/// or more items are owned.
	/// </summary>
	private bool itemBoxPage;

	/// <summary>
	/// While true, Update sends taps to CheckInformation instead of CheckAction.
	/// </summary>
	private bool informationMode;
	public int informationStatus;
	public int howtoPage;

	/// <summary>
	/// Resource paths the last SetScene chose for the base layer and overlays 1 to 9, or "BLANK".
	/// CameraFlashAnime copies them as the new photo, so they must still hold the view being
	/// photographed.
	/// </summary>
	private string baseStr;
	private string ol1Str;
	private string ol2Str;
	private string ol3Str;
	private string ol4Str;
	private string ol5Str;
	private string ol6Str;
	private string ol7Str;
	private string ol8Str;
	private string ol9Str;

	/// <summary>
	/// The newest photo sits in slots 0 to 8 and the one before it in slots 10 to 18, each a full
	/// layer path. Neither set has a ninth slot, because item view draws the photo frame on overlay
	/// 9.
	/// </summary>
	private string photoImg0;
	private string photoImg1;
	private string photoImg2;
	private string photoImg3;
	private string photoImg4;
	private string photoImg5;
	private string photoImg6;
	private string photoImg7;
	private string photoImg8;
	private string photoImg10;
	private string photoImg11;
	private string photoImg12;
	private string photoImg13;
	private string photoImg14;
	private string photoImg15;
	private string photoImg16;
	private string photoImg17;
	private string photoImg18;

	/// <summary>
	/// Per-view open or moved states read by SetScene and CheckAction for the current wall or
	/// close-up. Turning and room changes clear them, and they are not saved.
	/// </summary>
	public bool sceneLook;
	public bool sceneLook2;
	public bool itemLook;
	public bool itemLook2;
	/// <summary>
	/// Back stack of close-up names, with the newest in sceneStock1. StockScene pushes and the
	/// return button pops; "BLANK" marks an empty slot and means the room view.
	/// </summary>
	public string sceneStock1;
	public string sceneStock2;
	public string sceneStock3;
	public string sceneStock4;
	public bool dragonDoorOpen;
	public bool correctDoor;
	/// <summary>
	/// Step counter for two tap-order puzzles: the jail plates and the eyes in room 4. A wrong tap
	/// sends it back, and Start resets it to 0, so a half-entered sequence is lost on relaunch.
	/// </summary>
	public int gimmickTrigger;
	public int gimmickTrigger2;
	public int nowPhoto;
	/// <summary>
	/// Dials shared by the cage lock, which cycles 0 to 9, and the room-4 tombs, which cycle 0 to
	/// 2. Turning, returning and room changes reset all four to 0.
	/// </summary>
	public int num1;
	public int num2;
	public int num3;
	public int num4;
	/// <summary>
	/// Which of the six table puddings have been eaten. TrapAnime clears them all after a wrong
	/// pick.
	/// </summary>
	public bool pud1;
	public bool pud2;
	public bool pud3;
	public bool pud4;
	public bool pud5;
	public bool pud6;
	/// <summary>
	/// Tips page selector. 0 shows the intro page, nowTips the chosen hint, and nowTips plus 100
	/// the answer page. It is -1 after the window was closed through the shared close area.
	/// </summary>
	public int tipsNum;
	public int nowTips;

	/// <summary>
	/// Puzzle progress flags, each saved under its own key. A true lock flag means that obstacle is
	/// still closed.
	/// </summary>
	public bool circleDoorLock;
	public bool threeKeyDoorLock;
	public bool lastDoorLock;
	public bool cageLock;
	public bool digSoil;
	public bool barriLock;
	public bool jailLock;
	public bool swordLock;
	public bool nekoGimmick;
	public bool lookHint;
	public bool clearedFlag;
	public bool screwL;
	public bool screwR;

	/// <summary>
	/// Stage of the final sequence: 0 before the pudding, 1 after it, 2 after the eyes, 3 after the
	/// wing rises, and 4 once the key's close-up has been closed. EndLoop puts it back to 1 for a
	/// replay.
	/// </summary>
	public int lastGimmick;

	/// <summary>
	/// Filled by SetSound from this object's AudioSource components, in component order.
	/// </summary>
	private AudioSource airlockSound;
	private AudioSource bossSound;
	private AudioSource breakSound;
	private AudioSource cameraSound;
	private AudioSource clickSound;
	private AudioSource doorCloseSound;
	private AudioSource lockedSound;
	private AudioSource fallSound;
	private AudioSource gameOverSound;
	private AudioSource getSound;
	private AudioSource hiphopSound;
	private AudioSource howlSound;
	private AudioSource howl2Sound;
	private AudioSource keyChainSound;
	private AudioSource metallicSound;
	private AudioSource moveSound;
	private AudioSource popBGMSound;
	private AudioSource rockWallSound;
	private AudioSource sceneChangeSound;
	private AudioSource screwSound;
	private AudioSource searchSound;
	private AudioSource shelfOpenSound;
	private AudioSource throwSound;
	private AudioSource unlockSound;
	private AudioSource unlock2Sound;
	private AudioSource walkSound;
	private AudioSource yummySound;
	private AudioSource sandSound;



	/// <summary>
	/// Tap boxes in reference units, built by SetPos. The first group serves the information window
	/// and the second the scene.
	/// </summary>
	private TouchPoint allPos;
	private TouchPoint windowClosePos;
	private TouchPoint titlePos;
	private TouchPoint howtoPos;
	private TouchPoint languagePos;
	private TouchPoint windowAllPos;
	private TouchPoint japanesePos;
	private TouchPoint englishPos;
	private TouchPoint morePos;
	private TouchPoint resultPos;


	private TouchPoint circleDoorPos;
	private TouchPoint birdPos;
	private TouchPoint doorPos;
	private TouchPoint leftFloorPos;
	private TouchPoint rightFloorPos;
	private TouchPoint footPos;
	private TouchPoint cameraPos;
	private TouchPoint lockPos;
	private TouchPoint buttonPos;
	private TouchPoint num1Pos;
	private TouchPoint num2Pos;
	private TouchPoint num3Pos;
	private TouchPoint num4Pos;
	private TouchPoint scoopPos;
	private TouchPoint deskPos;
	private TouchPoint wingButtonPos;
	private TouchPoint circleDoor2Pos;
	private TouchPoint cabinetLPos;
	private TouchPoint cabinetRPos;
	private TouchPoint soilPos;
	private TouchPoint displayPos;
	private TouchPoint screwLPos;
	private TouchPoint screwRPos;
	private TouchPoint ladderPos;
	private TouchPoint birdMPos;
	private TouchPoint jailLockPos;
	private TouchPoint plate1Pos;
	private TouchPoint plate2Pos;
	private TouchPoint plate3Pos;
	private TouchPoint plate4Pos;
	private TouchPoint putPlatePos;
	private TouchPoint doorGPos;
	private TouchPoint doorMPos;
	private TouchPoint doorOPos;
	private TouchPoint bedPos;
	private TouchPoint spoonPos;
	private TouchPoint dragonDoorPos;
	private TouchPoint tomb1Pos;
	private TouchPoint tomb2Pos;
	private TouchPoint tomb3Pos;
	private TouchPoint tomb4Pos;
	private TouchPoint swordPos;
	private TouchPoint tablePos;
	private TouchPoint pud1Pos;
	private TouchPoint pud2Pos;
	private TouchPoint pud3Pos;
	private TouchPoint pud4Pos;
	private TouchPoint pud5Pos;
	private TouchPoint pud6Pos;
	private TouchPoint okeUpPos;
	private TouchPoint doorMovePos;
	private TouchPoint leftEyePos;
	private TouchPoint rightEyePos;
	private TouchPoint holePos;
	private TouchPoint bookPos;

	void Start () {
		// These Maio handlers only log events. The hint flow polls Maio.CanShow rather than
		// reacting to them.
		Maio.OnInitialized += () =>
		{
			Debug.Log("Maio.OnInitialized");
		};

		Maio.OnChangedCanShow += (zoneId, newValue) =>
		{
			Debug.Log(string.Format("Maio.OnChangedCanShow('{0}', {1})", zoneId, newValue));
		};

		Maio.OnStartAd += (zoneId) =>
		{
			Debug.Log(string.Format("Maio.OnStartAd('{0}')", zoneId));
		};

		Maio.OnFinishedAd += (zoneId, playtime, skipped, rewardParam) =>
		{
			Debug.Log(string.Format("Maio.OnFinishedAd('{0}', {1}, {2}, '{3}')", zoneId, playtime, skipped, rewardParam));
		};

		Maio.OnClickedAd += (zoneId) =>
		{
			Debug.Log(string.Format("Maio.OnClickedAd('{0}')", zoneId));
		};

		Maio.OnClosedAd += (zoneId) =>
		{
			Debug.Log(string.Format("Maio.OnClosedAd('{0}')", zoneId));
		};

		Maio.OnFailed += (zoneId, reason) =>
		{
			Debug.Log(string.Format("Maio.OnFailed('{0}', {1}", zoneId, reason));
		};
		Maio.Start(MEDIA_ID);

		// Caches the renderers that SetSceneImage and ClearSceneImage write to: the base layer and
		// nine overlays of currentScene, plus the mask, end and window sprites.
		baseSprite = currentScene.baseLayer.GetComponent<SpriteRenderer>();
		ol1Sprite = currentScene.overLay1.GetComponent<SpriteRenderer>();
		ol2Sprite = currentScene.overLay2.GetComponent<SpriteRenderer>();
		ol3Sprite = currentScene.overLay3.GetComponent<SpriteRenderer>();
		ol4Sprite = currentScene.overLay4.GetComponent<SpriteRenderer>();
		ol5Sprite = currentScene.overLay5.GetComponent<SpriteRenderer>();
		ol6Sprite = currentScene.overLay6.GetComponent<SpriteRenderer>();
		ol7Sprite = currentScene.overLay7.GetComponent<SpriteRenderer>();
		ol8Sprite = currentScene.overLay8.GetComponent<SpriteRenderer>();
		ol9Sprite = currentScene.overLay9.GetComponent<SpriteRenderer>();
		fadingSprite = fadingMask.GetComponent<SpriteRenderer>();
		thankYouSprite = thankYou.GetComponent<SpriteRenderer>();
		informationSprite = informationWindow.GetComponent<SpriteRenderer>();
		// GameObject.Find looks these objects up by name, so they must exist and be active under
		// exactly these names when Start runs.
		endScene = GameObject.Find("EndScene");
		endSceneSprite = endScene.GetComponent<SpriteRenderer>();
		infoBase = GameObject.Find("INFOBASE");

		leftButtonImage = leftButton.GetComponent<Image>();
		rightButtonImage = rightButton.GetComponent<Image>();
		alertImage = alert.GetComponent<Image>();
		fadingAlpha = 0f;
		// The thank-you card starts fully transparent; only EndAnimeNext fades it in.
		thankYouSprite.material.color = new Color(1, 1, 1, 0);
		informationWindow.gameObject.SetActive(false);
		infoBase.SetActive(false);
		disabledUI = informationMode = false;
		itemImage1 = itemBoxImage1.GetComponent<Image>();
		itemImage2 = itemBoxImage2.GetComponent<Image>();
		itemImage3 = itemBoxImage3.GetComponent<Image>();
		itemImage4 = itemBoxImage4.GetComponent<Image>();
		itemImage5 = itemBoxImage5.GetComponent<Image>();
		itemImage6 = itemBoxImage6.GetComponent<Image>();
		itemImage7 = itemBoxImage7.GetComponent<Image>();
		// Order matters. Sounds must be bound before anything plays, the scale factors and boxes
		// must exist before taps, and LoadData must restore directionName before
		// SwitchButtons(true) calls SetScene, which reads it.
		SetSound();
		AdjustTouchPoint();
		SetPos();
		LoadData();
		SwitchButtons(true);

		ClearSelectedItemBox();
		ClearAlert();

		// None of these runtime fields is saved, so a relaunch starts outside item mode, with
		// nothing selected, no photos and an empty back stack. A restored close-up therefore
		// returns straight to the room view.
		itemBoxPage = true;
		informationMode = false;
		howtoPage = 0;
		gotItem = false;
		endFlag = false;
		currentItemName = hotItemName = "BLANK";
		sceneStock1 = sceneStock2 = sceneStock3 = sceneStock4 = "BLANK";
		itemMode = false;
		sceneLook = sceneLook2 = itemLook = itemLook2 = false;
		gimmickTrigger = gimmickTrigger2 = nowPhoto = 0;
		num1 = num2 = num3 = num4 = 0;
		pud1 = pud2 = pud3 = pud4 = pud5 = pud6 = false;
		photoImg0 = photoImg1 = photoImg2 = photoImg3 = photoImg4 = photoImg5 = photoImg6 = photoImg7 = photoImg8 = "BLANK";
		photoImg10 = photoImg11 = photoImg12 = photoImg13 = photoImg14 = photoImg15 = photoImg16 = photoImg17 = photoImg18 = "BLANK";

		StartCoroutine(EntryProcedure());
	}

	/// <summary>
	/// Draws the restored scene under a white mask, waits 0.3 s, then fades the mask out over 0.2
	/// s. FadeIn locks input only once the fade starts, so taps during the 0.3 s wait still count.
	/// </summary>
	IEnumerator EntryProcedure()
	{
		fadingSprite.sprite = Resources.Load<Sprite>("ETC/WHITE");
		SetScene();
		yield return new WaitForSeconds(0.3f);
		sceneChangeSound.Play();
		StartCoroutine(FadeIn(0.2f));
	}

	void Update ()
	{
		// Acts on the release of the primary button. With Unity's touch-to-mouse mapping this is a
		// finger lift, so the tap counts where it ends.
		if(Input.GetMouseButtonUp(0))
		{
			touchPos = Input.mousePosition;
			Debug.Log("X= " + touchPos.x + " Y= " + touchPos.y);
			if(informationMode)
			{
				// A tipsNum of -1 is left by the shared close path. The first tap after the window
				// reopens only resets tipsNum to 0 and redraws the page; it is not passed to
				// CheckInformation.
				if(tipsNum < 0)
				{
					tipsNum = 0;
					DisplayInformation();
				}
				else
				{
					CheckInformation();
				}
			}
			else if(!disabledUI)
			{
				CheckAction();
			}

		}
	}

	/// <summary>
	/// Unity calls Awake before Start, so the first interstitial starts loading before the scene is
	/// set up.
	/// </summary>
	void Awake() {
		RequestInterstitial();
	}

	/// <summary>
	/// Stops the three music tracks and saves, so quitting keeps the latest progress even where no
	/// save followed the last change.
	/// </summary>
	void OnApplicationQuit()
	{
		popBGMSound.Stop();
		bossSound.Stop();
		hiphopSound.Stop();
		SaveData();
	}

	/// <summary>
	/// Loads a fresh interstitial. It runs at wake and on every opening of the information window,
	/// and CheckInformation shows the ad when that window closes, if the ad has loaded.
	/// </summary>
	public void RequestInterstitial(){
		string adUnitId = "YOUR_ADMOB_INTERSTITIAL_AD_UNIT_ID";
		// Destroys the old ad, shown or not, before it is replaced. Awake's first request has none
		// yet.
		if(interstitial != null){
			interstitial.Destroy();
		}
		interstitial = new InterstitialAd(adUnitId);
		request = new AdRequest.Builder().Build();
		interstitial.LoadAd(request);
		// The close handler is attached to each new ad, so HandleAdClosed reports on whichever ad
		// was created last.
		interstitial.OnAdClosed += HandleAdClosed;
		is_close_interstitial = false;
	}

	void HandleAdClosed(object sender, System.EventArgs e) {
		is_close_interstitial = true;
	}

	/// <summary>
	/// Holds the input lock for 0.3 s and then releases it.
	/// </summary>
	IEnumerator MomentStop()
	{
		disabledUI = true;
		yield return new WaitForSeconds(0.3f);
		disabledUI = false;
	}
	// ==============================================================
	public void OnGoRightButtonClicked()
	{
		// Turns clockwise N to E to S to W to N and keeps the room digit, e.g. "2W" becomes "2N".
		// View toggles and dials are cleared because they belong to the wall being left.
		if(disabledUI) return;
		searchSound.Play();
		string dir = directionName.Substring(1,1);
		if(dir == "N")
		{
			dir = "E";
		}
		else if(dir == "E")
		{
			dir = "S";
		}
		else if(dir == "S")
		{
			dir = "W";
		}
		else if(dir == "W")
		{
			dir = "N";
		}
		sceneLook = sceneLook2 = false;
		num1 = num2 = num3 = num4 = 0;
		directionName = directionName.Substring(0,1) + dir;
		SetScene();
	}

	// ==============================================================
	public void OnGoLeftButtonClicked()
	{
		if(disabledUI) return;
		searchSound.Play();
		// Turns the other way, N to W to S to E to N, e.g. "3N" becomes "3W", with the same
		// clearing as a right turn.
		string dir = directionName.Substring(1,1);
		if(dir == "N")
		{
			dir = "W";
		}
		else if(dir == "W")
		{
			dir = "S";
		}
		else if(dir == "S")
		{
			dir = "E";
		}
		else if(dir == "E")
		{
			dir = "N";
		}
		sceneLook = sceneLook2 = false;
		num1 = num2 = num3 = num4 = 0;
		directionName = directionName.Substring(0,1) + dir;
		SetScene();
	}

	// ==============================================================
	public void OnReturnButtonClicked()
	{
		if(disabledUI) return;
		// In item view this closes the item close-up and runs the follow-ups tied to leaving it.
		// Otherwise it pops one close-up off the back stack.
		if(itemMode)
		{

		itemMode = false;
		hotItemName = currentItemName = "BLANK";
		nowPhoto = 0;
		itemLook = itemLook2 = false;
		// Once the plate has left the display and the soil is dug, the handle, both heads and both
		// tools are disposed together, which also drops them from the bar.
		if(GetItemStatus("PLATE") != ORIGIN && digSoil)
		{
			SetItemStatus("HANDLE", DISPOSED, true);
			SetItemStatus("DRIVER_HEAD", DISPOSED, true);
			SetItemStatus("SCOOP_HEAD", DISPOSED, true);
			SetItemStatus("DRIVER", DISPOSED, true);
			SetItemStatus("SCOOP", DISPOSED, true);
			SaveData();
		}

		// Closing the key's close-up while at stage 3 starts the wing animation, which advances
		// the sequence to stage 4.
		if(GetItemStatus("THEKEY") != ORIGIN && lastGimmick == 3)
		{
			StartCoroutine(LastWing2Anime());		
		}

		ClearSelectedItemBox();
		
		}
		else
		{
			// Pops the back stack. Say OKE was opened from SPRING, which pushed SPRING over
			// "BLANK": the first return shows SPRING, and the second pops "BLANK" and shows the
			// room view.
			sceneName = sceneStock1;
			sceneStock1 = sceneStock2;
			sceneStock2 = sceneStock3;
			sceneStock3 = sceneStock4;
			sceneStock4 = "BLANK";
			num1 = num2 = num3 = num4 = 0;
			pud1 = pud2 = pud3 = pud4 = pud5 = pud6 = false;

			// A bird set on the door but not yet on PLACED2 goes back to the bar on any return.
			// All three birds must therefore reach PLACED2 within one visit to the door.
			if(GetItemStatus("BIRD_G") == PLACED1 || GetItemStatus("BIRD_G") == PLACED2)
			{
				SetItemStatus("BIRD_G", OWNED, true);
				SaveData();
			}
			if(GetItemStatus("BIRD_M") == PLACED1 || GetItemStatus("BIRD_M") == PLACED2)
			{
				SetItemStatus("BIRD_M", OWNED, true);
				SaveData();
			}
			if(GetItemStatus("BIRD_O") == PLACED1 || GetItemStatus("BIRD_O") == PLACED2)
			{
				SetItemStatus("BIRD_O", OWNED, true);
				SaveData();
			}
		}

		
		searchSound.Play();
		SetScene();
	}
	// ==============================================================

	public void SetScene()
	{
		// Rebuilds the picture from state alone. It clears all ten layers, picks a path for each
		// from the current mode and flags, adds the folder prefix, loads the sprites, then updates
		// the boss music, the arrows and the item boxes. Calling it again with unchanged state
		// redraws the same picture.
		for(int i=0; i <= 9;i++)
		{
			ClearSceneImage(i);
		}
		baseStr = ol1Str = ol2Str = ol3Str = ol4Str = ol5Str = ol6Str = ol7Str = ol8Str = ol9Str = "BLANK";

		// Item view: the base shows the item's art from "Item/". A camera viewed with nowPhoto
		// above 0 instead shows a stored photo, whose paths already carry their folder, and draws
		// the frame on overlay 9.
		if(itemMode)
		{
			baseStr = "Item/" + currentItemName;

			if(currentItemName == "CAMERA")
			{
				// nowPhoto 1 shows the newest photo, on a dark base if none has been taken yet.
				// nowPhoto 2 shows the older one; CheckAction only lets nowPhoto reach 2 once that
				// photo exists.
				if(nowPhoto == 1)
				{
					if(photoImg0 == "BLANK")
					{
						baseStr = "ETC/DARK";
					}
					else
					{
						baseStr = photoImg0;
					}
					ol1Str = photoImg1;
					ol2Str = photoImg2;
					ol3Str = photoImg3;
					ol4Str = photoImg4;
					ol5Str = photoImg5;
					ol6Str = photoImg6;
					ol7Str = photoImg7;
					ol8Str = photoImg8;
					ol9Str = "Item/PHOTOFRAME";
				}
				else if(nowPhoto == 2)
				{
					baseStr = photoImg10;
					ol1Str = photoImg11;
					ol2Str = photoImg12;
					ol3Str = photoImg13;
					ol4Str = photoImg14;
					ol5Str = photoImg15;
					ol6Str = photoImg16;
					ol7Str = photoImg17;
					ol8Str = photoImg18;
					ol9Str = "Item/PHOTOFRAME";
				}

			}


		}
		else if(sceneName == "BLANK")
		{
			// Room view: the base starts as the direction name, e.g. "1E". The branches below swap
			// in variant bases or add overlays from flags and item statuses, and the "Room/"
			// prefix is added afterwards.
			baseStr = directionName;

			if(directionName =="1N")
			{
				if(japanMode)
				{
					if(clearedFlag || lastGimmick >= 2 )
					{
						baseStr = "1N_CLOSED";
					}
				}

				ol5Str = "NUM68";
			}
			else if(directionName =="1E")
			{
				ol5Str = "NUM23";
				if(cageLock)
				{
					ol1Str = "1E_CAGELOCK";
				}
				else if(GetItemStatus("BIRD_O") == ORIGIN)
				{
					ol1Str = "1E_CAGEOPEN_BIRD";
				}
			}
			else if(directionName =="1W")
			{
				ol5Str = "NUM14";
				if(!circleDoorLock)
				{
					baseStr = "1W_OPEN";
				}
				if(GetItemStatus("FOOT") == ORIGIN)
				{
					ol2Str = "1W_FOOT";
				}
			}
			else if(directionName =="1S")
			{
				ol5Str = "NUM57";
				if(barriLock){
					if(sceneLook)
					{
						if(japanMode)
						{
							baseStr = "1S_DOORMOVE_J";
						}
						else
						{
							baseStr = "1S_DOORMOVE";
						}
					}
				}
				else
				{
					if(sceneLook)
					{
						if(japanMode)
						{
							baseStr = "1S_OPEN_DOORMOVE_J";
						}
						else
						{
							baseStr = "1S_OPEN_DOORMOVE";
						}
					}
					else
					{
						baseStr = "1S_OPEN";
					}
				}
				
				if(GetItemStatus("FOOT") == ORIGIN)
				{
					ol1Str = "1S_FOOT";
				}
			}
			// A new if chain starts for each room digit. Each chain matches at most one direction,
			// so only one room's rules apply to a given view.
			if(directionName =="2N")
			{
				// Room 2 north follows the final sequence: from stage 1 on, the base is fixed, and
				// the book is drawn only while NEKOBOOK is still in the scene.
				if(lastGimmick == 1)
				{
					if(GetItemStatus("NEKOBOOK") == ORIGIN){
						baseStr = "2N_LAST_BOOK";
					}
					else
					{
						baseStr = "2N_LAST";
					}
				}
				else if(lastGimmick >= 2)
				{
					baseStr = "2N_LAST";
				}
				else
				{
					if(!threeKeyDoorLock)
					{
						baseStr = "2N_OPEN";
					}
					if(digSoil)
					{
						if(GetItemStatus("BIRD_G") == ORIGIN)
						{
							ol1Str = "2N_DIG_BIRD";
						}
						else
						{
							ol1Str = "2N_DIG";
						}
					}
				}
			}
			else if(directionName =="2E")
			{
				if(GetItemStatus("BROKENHAMMER") == ORIGIN)
				{
					ol1Str = "2E_HAMMER";
				}
			}
			else if(directionName =="2W")
			{
				if(digSoil)
				{
					if(GetItemStatus("BIRD_G") == ORIGIN)
					{
						ol1Str = "2W_DIG_BIRD";
					}
					else
					{
						ol1Str = "2W_DIG";
					}
				}
			}
			else if(directionName =="2S")
			{
			}
		
			if(directionName =="3N")
			{
				if(GetItemStatus("PLATE") == ORIGIN)
				{
					baseStr = "3N_PLATE";
				}
			}
			else if(directionName =="3E"){}
			else if(directionName =="3W")
			{
				if(sceneLook)
				{
					if(GetItemStatus("DRIVER_HEAD") == ORIGIN)
					{
						baseStr = "3W_RCLOSE_DRIVER";
					}
					else{
						baseStr = "3W_RCLOSE";
					}

				}
				if(sceneLook2)
				{
					if(japanMode)
					{
						ol2Str = "3W_LOPEN_J";
					}
					else
					{
						ol2Str = "3W_LOPEN";
					}
				}
			}
			else if(directionName =="3S"){}
		
			// Room 4 north shows one base per stage. At stage 3 the base changes once the key has
			// left the scene.
			if(directionName =="4N")
			{
				if(lastGimmick == 1)
				{
					if(nekoGimmick)
					{
						baseStr = "4N_NEKO";
					}
					else
					{
						baseStr = "PUD29";
					}
				}
				else if(lastGimmick == 2)
				{
					baseStr = "4N_HOLE";
				}
				else if(lastGimmick == 3)
				{
					if(GetItemStatus("THEKEY") == ORIGIN)
					{
						baseStr = "WINGLAST29";
					}
					else
					{
						baseStr = "4N_WING";
					}
				}
				else if(lastGimmick == 4)
				{
					if(lastDoorLock)
					{
						baseStr = "4N_LAST";
					}
					else
					{
						baseStr = "4N_OPEN";
					}
				}
			}
			else if(directionName =="4E")
			{
				// While the sword is locked, each tomb overlay shows its dial, e.g. num2 = 1 loads
				// "Room/4E_EVILS2_1".
				if(swordLock)
				{
					ol2Str = "4E_EVILS1_" + num1;
					ol3Str = "4E_EVILS2_" + num2;
					ol4Str = "4E_EVILS3_" + num3;
					ol5Str = "4E_EVILS4_" + num4;
				}
				else
				{
					if(GetItemStatus("SWORD") == ORIGIN)
					{
						baseStr = "4E_OPEN_SWORD";
					}
					else
					{
						baseStr = "4E_OPEN";
					}
				}

				if(lastGimmick == 1)
				{
					ol6Str = "4E_PUDDING";
				}

			}
			else if(directionName =="4W")
			{
				if(!swordLock)
				{
					baseStr = "4W_BLINK";
				}
				if(lastGimmick == 1)
				{
					ol2Str = "4W_PUDDING";
				}
			}
			else if(directionName =="4S")
			{
				if(lastGimmick == 1)
				{
					baseStr = "4S_PUDDING";
				}
			}

			// Only chosen layers get the folder prefix, so "BLANK" stays a marker and is never
			// passed to Resources.Load.
			if(baseStr != "BLANK")
			{
				baseStr = "Room/" + baseStr;	
			}
			if(ol1Str != "BLANK")
			{
				ol1Str = "Room/" + ol1Str;
			}
			if(ol2Str != "BLANK")
			{
				ol2Str = "Room/" + ol2Str;
			}
			if(ol3Str != "BLANK")
			{
				ol3Str = "Room/" + ol3Str;
			}
			if(ol4Str != "BLANK")
			{
				ol4Str = "Room/" + ol4Str;
			}
			if(ol5Str != "BLANK")
			{
				ol5Str = "Room/" + ol5Str;
			}
			if(ol6Str != "BLANK")
			{
				ol6Str = "Room/" + ol6Str;
			}
			if(ol7Str != "BLANK")
			{
				ol7Str = "Room/" + ol7Str;
			}
			if(ol8Str != "BLANK")
			{
				ol8Str = "Room/" + ol8Str;
			}
			if(ol9Str != "BLANK")
			{
				ol9Str = "Room/" + ol9Str;
			}

		}
		else
		{
			// Close-up view: the base starts as sceneName, and the rules below swap variants or
			// add overlays before the "CloseUp/" prefix is added.
			baseStr = sceneName;

			// Each cage-lock dial picks one digit image, e.g. num3 = 4 loads "CloseUp/NUM3_4".
			if(sceneName == "CAGELOCK")
			{
				ol2Str = "NUM1_" + num1;
				ol3Str = "NUM2_" + num2;
				ol4Str = "NUM3_" + num3;
				ol5Str = "NUM4_" + num4;
			}
			if(sceneName == "SOIL" && digSoil)
			{
				if(GetItemStatus("BIRD_G") == ORIGIN)
				{
					baseStr = "SOIL_DIG_BIRD";
				}
				else
				{
					baseStr = "SOIL_DIG";
				}
			}
			if(sceneName == "CHAIR")
			{
				if(GetItemStatus("FOOT") == ORIGIN)
				{
					baseStr = "CHAIR_FOOT";
				}
				if(GetItemStatus("CAMERA") == ORIGIN)
				{
					ol1Str = "CHAIR_CAMERA";
				}
			}
			if(sceneName == "CABINET" && GetItemStatus("DRIVER_HEAD") == ORIGIN)
			{
				baseStr = "CABINET_DRIVER";
			}
			if(sceneName == "DESK" && sceneLook)
			{
				baseStr = "WING29";
			}
			if(sceneName == "DISPLAY" && GetItemStatus("PLATE") == ORIGIN)
			{
				baseStr = "DISPLAY_PLATE";
				if(screwL)
				{
					ol2Str = "DISPLAY_SCREWL";
				}
				if(screwR)
				{
					ol3Str = "DISPLAY_SCREWR";
				}
			}

			if(sceneName == "SPRING")
			{
				if(lastGimmick ==1)
				{
					if(GetItemStatus("NEKOBOOK") == ORIGIN)
					{
						baseStr = "SPRING_LAST_BOOK";
					}
					else
					{
						baseStr = "SPRING_LAST";
					}
				}
				else if(lastGimmick >=2)
				{
					baseStr = "SPRING_LAST";
				}
				else
				{
					if(GetItemStatus("SCOOP") == ORIGIN)
					{
						ol2Str = "SPRING_SCOOP";
					}
					if(sceneLook)
					{
						if(japanMode)
						{
							baseStr = "SPRING_OKEUP_J";
						}
						else
						{
							baseStr = "SPRING_OKEUP";
						}
					}
				}
			}
			if(sceneName == "OKE" && japanMode)
			{
				baseStr = "OKE_J";
			}
			if(sceneName == "CABINETHINT" && japanMode)
			{
				baseStr = "CABINETHINT_J";
			}
			if(sceneName == "DOORHINT" && japanMode)
			{
				baseStr = "DOORHINT_J";
			}
			if(sceneName == "SPRINGBACK" && GetItemStatus("SCOOP") == ORIGIN)
			{
				baseStr = "SPRINGBACK_SCOOP";
			}
			if(sceneName == "CAGE" && !cageLock)
			{
				if(GetItemStatus("BIRD_O") == ORIGIN)
				{
					baseStr = "CAGE_OPEN_BIRD";
				}
				else
				{
					baseStr = "CAGE_OPEN";
				}
			}
			if(sceneName == "BIRD_HINT" && japanMode)
			{
				if(clearedFlag || lastGimmick >= 2)
				{
					baseStr = "BIRD_HINT_CLOSED";
				}
				else
				{
					baseStr = "BIRD_HINT_PANEL";
				}
			}
			// Each door socket shows one of two overlays for its bird: one for PLACED1 and another
			// for PLACED2. A bird in any other status leaves its socket empty.
			if(sceneName == "DOOR")
			{
				if(GetItemStatus("BIRD_G") == PLACED1)
				{
					ol2Str = "DOOR_BIRD_G";
				}
				else if(GetItemStatus("BIRD_G") == PLACED2)
				{
					ol2Str = "DOOR_BIRD_ON_G";
				}
				if(GetItemStatus("BIRD_M") == PLACED1)
				{
					ol3Str = "DOOR_BIRD_M";
				}
				else if(GetItemStatus("BIRD_M") == PLACED2)
				{
					ol3Str = "DOOR_BIRD_ON_M";
				}
				if(GetItemStatus("BIRD_O") == PLACED1)
				{
					ol4Str = "DOOR_BIRD_O";
				}
				else if(GetItemStatus("BIRD_O") == PLACED2)
				{
					ol4Str = "DOOR_BIRD_ON_O";
				}
			}
			if(sceneName == "HAMMERFLOOR" && GetItemStatus("BROKENHAMMER") == ORIGIN)
			{
				baseStr = "HAMMERFLOOR_HAMMER";
			}
			if(sceneName == "BED" && GetItemStatus("SPOON") == ORIGIN)
			{
				baseStr = "BED_SPOON";
			}
			// An overlay stays for each uneaten pudding, so after eating pudding 3 (pud3 true)
			// overlay 4 is left empty.
			if(sceneName == "TABLE")
			{
				if(!pud1)
				{
					ol2Str = "TABLE_PUDDING1";
				}
				if(!pud2)
				{
					ol3Str = "TABLE_PUDDING2";
				}
				if(!pud3)
				{
					ol4Str = "TABLE_PUDDING3";
				}
				if(!pud4)
				{
					ol5Str = "TABLE_PUDDING4";
				}
				if(!pud5)
				{
					ol6Str = "TABLE_PUDDING5";
				}
				if(!pud6)
				{
					ol7Str = "TABLE_PUDDING6";
				}
			}
			if(sceneName == "JAIL")
			{
				if(jailLock)
				{
					if(GetItemStatus("PLATE") == DISPOSED)
					{
						baseStr = "JAIL_PLATE";
					}
				}
				else
				{
					if(GetItemStatus("BIRD_M") == ORIGIN)
					{
						baseStr = "JAIL_OPEN_BIRD";
					}
					else
					{
						baseStr = "JAIL_OPEN";
					}
				}
			}
			if(sceneName == "JAILLOCK" && GetItemStatus("PLATE") == DISPOSED)
			{
				baseStr = "JAILLOCK_PLATE";
			}

			if(baseStr != "BLANK")
			{
				baseStr = "CloseUp/" + baseStr;	
			}
			if(ol1Str != "BLANK")
			{
				ol1Str = "CloseUp/" + ol1Str;
			}
			if(ol2Str != "BLANK")
			{
				ol2Str = "CloseUp/" + ol2Str;
			}
			if(ol3Str != "BLANK")
			{
				ol3Str = "CloseUp/" + ol3Str;
			}
			if(ol4Str != "BLANK")
			{
				ol4Str = "CloseUp/" + ol4Str;
			}
			if(ol5Str != "BLANK")
			{
				ol5Str = "CloseUp/" + ol5Str;
			}
			if(ol6Str != "BLANK")
			{
				ol6Str = "CloseUp/" + ol6Str;
			}
			if(ol7Str != "BLANK")
			{
				ol7Str = "CloseUp/" + ol7Str;
			}
			if(ol8Str != "BLANK")
			{
				ol8Str = "CloseUp/" + ol8Str;
			}
			if(ol9Str != "BLANK")
			{
				ol9Str = "CloseUp/" + ol9Str;
			}

		}
		// Every layer that is not "BLANK" is loaded into its slot: the base into 0 and overlay n
		// into slot n.
		if(baseStr != "BLANK")
		{
			SetSceneImage(baseStr, 0);
		}
		if(ol1Str != "BLANK")
		{
			SetSceneImage(ol1Str, 1);
		}
		if(ol2Str != "BLANK")
		{
			SetSceneImage(ol2Str, 2);
		}
		if(ol3Str != "BLANK")
		{
			SetSceneImage(ol3Str, 3);
		}
		if(ol4Str != "BLANK")
		{
			SetSceneImage(ol4Str, 4);
		}
		if(ol5Str != "BLANK")
		{
			SetSceneImage(ol5Str, 5);
		}
		if(ol6Str != "BLANK")
		{
			SetSceneImage(ol6Str, 6);
		}
		if(ol7Str != "BLANK")
		{
			SetSceneImage(ol7Str, 7);
		}
		if(ol8Str != "BLANK")
		{
			SetSceneImage(ol8Str, 8);
		}
		if(ol9Str != "BLANK")
		{
			SetSceneImage(ol9Str, 9);
		}		
		// gotItem is set by GotItemProcedure just before its status change, so the pickup sound
		// plays once, on the redraw that change triggers.
		if(gotItem)
		{
			getSound.Play();
			gotItem = false;
		}

		// The boss track plays in any view while the facing is in room 4 and the stage is 1.
		// Anywhere else it stops, and the isPlaying test keeps it from restarting on every redraw.
		if(directionName.Substring(0,1) == "4" && lastGimmick == 1)
		{
			if(!bossSound.isPlaying)
			{
				bossSound.Play();
			}
		}
		else
		{
			bossSound.Stop();
		}
		Debug.Log("BASE=" + baseStr);
		ChangeDirectionButton();
		DisplayItems();
		// Frees sprites that the layer swap left unreferenced.
		Resources.UnloadUnusedAssets();
	}

	// ==============================================================
	public void CheckAction()
	{

		//************
		// ITEM MODE
		//************
		if(itemMode)
		{
			// Taps are handled by mode: item view, then room view, then close-up view. In each,
			// the first matching box wins. Handlers that redraw or start a coroutine return early;
			// the rest fall through to the shared sound and SetScene at the end, which is what
			// shows a new sceneName. In item view the camera steps 0, 1, 2, 0, skipping 2
			// (straight back to 0) while no older photo exists.
			if(currentItemName == "CAMERA" && CheckTouchPos(allPos))
			{
				nowPhoto++;
				if(nowPhoto == 2 && photoImg10 == "BLANK")
				{
					nowPhoto = 0;
				}
				else if(nowPhoto >= 3)
				{
					nowPhoto = 0;
				}
			}
			else if(currentItemName == "BROKENHAMMER" && CheckTouchPos(allPos))
			{
				// Tapping the broken hammer swaps it for its head. With no return here, the final
				// SetScene keeps showing a close-up, now of HEAD.
				SetItemStatus("BROKENHAMMER", DISPOSED, true);
				GotItemProcedure("HEAD", false);
			}
			else if(currentItemName == "HEAD" && CheckTouchPos(allPos) && hotItemName == "FOOT")
			{
				SetItemStatus("HEAD", DISPOSED, true);
				SetItemStatus("FOOT", DISPOSED, true);
				GotItemProcedure("HAMMER", true);
				return;
			}			
			else if(currentItemName == "FOOT" && CheckTouchPos(allPos) && hotItemName == "HEAD")
			{
				SetItemStatus("HEAD", DISPOSED, true);
				SetItemStatus("FOOT", DISPOSED, true);
				GotItemProcedure("HAMMER", true);
				return;
			}	
			else if(currentItemName == "SCOOP_HEAD" && CheckTouchPos(allPos) && hotItemName == "HANDLE")
			{
				SetItemStatus("HANDLE", DISPOSED, true);
				SetItemStatus("SCOOP_HEAD", DISPOSED, true);
				GotItemProcedure("SCOOP", true);
				return;
			}			
			else if(currentItemName == "DRIVER_HEAD" && CheckTouchPos(allPos) && hotItemName == "HANDLE")
			{
				SetItemStatus("HANDLE", DISPOSED, true);
				SetItemStatus("DRIVER_HEAD", DISPOSED, true);
				GotItemProcedure("DRIVER", true);
				return;
			}
			else if(currentItemName == "HANDLE" && CheckTouchPos(allPos))
			{
				// The handle combines with whichever head is selected; with any other selection
				// the tap does nothing special.
				if(hotItemName == "SCOOP_HEAD")
				{
					SetItemStatus("HANDLE", DISPOSED, true);
					SetItemStatus("SCOOP_HEAD", DISPOSED, true);
					GotItemProcedure("SCOOP", true);
					return;
				}
				else if(hotItemName == "DRIVER_HEAD")
				{
					SetItemStatus("HANDLE", DISPOSED, true);
					SetItemStatus("DRIVER_HEAD", DISPOSED, true);
					GotItemProcedure("DRIVER", true);
					return;
				}
			}
			else if(currentItemName == "SCOOP" && CheckTouchPos(allPos))
			{
				// Splitting a tool returns the handle and its head to the bar and shows the
				// handle, so the one handle can build the other tool.
				SetItemStatus("SCOOP", DISPOSED, true);
				SetItemStatus("HANDLE", OWNED, true);
				SetItemStatus("SCOOP_HEAD", OWNED, true);
				GotItemProcedure("HANDLE", false);
			}
			else if(currentItemName == "DRIVER" && CheckTouchPos(allPos))
			{
				SetItemStatus("DRIVER", DISPOSED, true);
				SetItemStatus("HANDLE", OWNED, true);
				SetItemStatus("DRIVER_HEAD", OWNED, true);
				GotItemProcedure("HANDLE", false);
			}

		}
		else
		{
			// With the camera selected, any tap in the picture area takes a photo, in a room or a
			// close-up, before any other box is tested.
			if(hotItemName == "CAMERA" && CheckTouchPos(allPos))
			{
				StartCoroutine(CameraFlashAnime());
				return;
			}
			//************
			// SCENE MODE
			//************
			else if(sceneName == "BLANK")
			{
				// Room view: boxes depend on the facing. Most just set sceneName, and the final
				// SetScene opens that close-up with nothing pushed on the back stack.
				if(directionName == "1N")
				{
					if(CheckTouchPos(birdPos))
					{
						sceneName = "BIRD_HINT";
					}
				}
				else if(directionName == "1E")
				{
				// ===== 1 E ==== //
					if(CheckTouchPos(leftFloorPos))
					{
						if(GetItemStatus("BIRD_O") == ORIGIN)
						{
							sceneName = "CAGE";
						}
					}
				}
				else if(directionName == "1W")
				{
				// ===== 1 W ==== //
					if(CheckTouchPos(circleDoorPos))
					{
						if(circleDoorLock)
						{
							if(hotItemName == "BIRD_O")
							{
								StartCoroutine(CircleDoorAnime());
								return;
							}
							else
							{
								lockedSound.Play();
								StartCoroutine(MomentAnime("Room/1W_LOCKED", 0.3f));
								return;
							}
						}
						else
						{
							StartCoroutine(RoomChangeAnime("1W"));
							return;
						}
					}
					else if(CheckTouchPos(leftFloorPos))
					{
						// The chair close-up can be opened while the cage is still locked or while
						// the camera or the foot is still on it.
						if(cageLock || GetItemStatus("CAMERA") == ORIGIN || GetItemStatus("FOOT") == ORIGIN)
						{
							sceneName = "CHAIR";
						}
					}
				}
				else if(directionName == "1S")
				{
				// ===== 1 S ==== //
					if(CheckTouchPos(circleDoorPos))
					{
						// Only the hammer breaks the barricade. The change is saved at once; any
						// other item makes the tap fall through to the default redraw.
						if(barriLock)
						{
							if(hotItemName == "HAMMER"){
								breakSound.Play();
								Handheld.Vibrate();
								barriLock = false;
								ClearSelectedItemBox();
								SaveData();
								SetScene();
								return;
							}
						}
						else
						{
							StartCoroutine(RoomChangeAnime("1S"));
							return;
						}

					}
					else if(CheckTouchPos(doorMovePos))
					{
						if(sceneLook)
						{
							sceneName = "DOORHINT";
						}
						else
						{
							sceneLook = true;
							moveSound.Play();
							SetScene();
							return;
						}
					}
					else if(CheckTouchPos(rightFloorPos))
					{
						if(cageLock || GetItemStatus("CAMERA") == ORIGIN || GetItemStatus("FOOT") == ORIGIN)
						{
							sceneName = "CHAIR";
						}
					}
				}
				if(directionName == "2N")
				{
				// ===== 2 N ==== //
					if(CheckTouchPos(doorPos))
					{
						// A locked three-key door flashes and then opens the door close-up through
						// GoDoorAnime; once it is open, the door leads to room 4.
						if(threeKeyDoorLock)
						{
							StartCoroutine(GoDoorAnime());

						}
						else
						{
							StartCoroutine(RoomChangeAnime("2N"));
						}
						return;
					}
					else if(CheckTouchPos(leftFloorPos) && GetItemStatus("BIRD_G") == ORIGIN)
					{
						sceneName = "SOIL";
					}
					else if(CheckTouchPos(rightFloorPos) && GetItemStatus("NEKOBOOK") == ORIGIN)
					{
						sceneName = "SPRING";
					}
				}
				else if(directionName == "2E")
				{
					if(CheckTouchPos(leftFloorPos) && GetItemStatus("BROKENHAMMER") == ORIGIN)
					{
						sceneName = "HAMMERFLOOR";
					}
				}
				else if(directionName == "2W")
				{
				// ===== 2 W ==== //
					if(CheckTouchPos(rightFloorPos) && GetItemStatus("BIRD_G") == ORIGIN)
					{
						sceneName = "SOIL";
					}
					else if(CheckTouchPos(ladderPos) && GetItemStatus("BIRD_M") == ORIGIN)
					{
						sceneName = "JAIL";
					}
				}
				else if(directionName == "2S")
				{
				// ===== 2 S ==== //
					if(CheckTouchPos(doorPos))
					{
						StartCoroutine(RoomChangeAnime("2S"));
						return;
					}
				}
				if(directionName == "3N")
				{
				// ===== 3 N ==== //
					if(CheckTouchPos(deskPos))
					{
						sceneName = "DESK";
					}
					else if(CheckTouchPos(displayPos) && GetItemStatus("PLATE") == ORIGIN)
					{
						sceneName = "DISPLAY";
					}
				}
				else if(directionName == "3E")
				{
				// ===== 3 E ==== //
					if(CheckTouchPos(bedPos) && GetItemStatus("SPOON") == ORIGIN)
					{
						sceneName = "BED";
					}
				}
				else if(directionName == "3W")
				{
				// ===== 3 W ==== //
					if(CheckTouchPos(cabinetRPos))
					{
						if(sceneLook)
						{
							if(GetItemStatus("DRIVER_HEAD") == ORIGIN)
							{
								sceneName = "CABINET";
							}
							else
							{
								sceneLook = false;
								shelfOpenSound.Play();
								SetScene();
								return;
							}
						}
						else
						{
							sceneLook = true;
							shelfOpenSound.Play();
							SetScene();
							return;
						}
					}
					else if(CheckTouchPos(cabinetLPos))
					{
						if(sceneLook2)
						{
							sceneName = "CABINETHINT";
						}
						else
						{
							sceneLook2 = true;
							shelfOpenSound.Play();
							SetScene();
							return;
						}
					}
				}
				else if(directionName == "3S")
				{
				// ===== 3 S ==== //
					if(CheckTouchPos(circleDoor2Pos))
					{
						StartCoroutine(RoomChangeAnime("3S"));
						return;
					}
				}

				if(directionName == "4N")
				{
				// ===== 4 N ==== //
					if(lastGimmick == 0)
					{
						// The table can be opened only before the pudding stage; later stages
						// replace what this wall offers.
						if(CheckTouchPos(tablePos))
						{
							sceneName = "TABLE";
						}
					}
					else if(lastGimmick == 1)
					{

						// The sword is thrown at the eyes in the order left, left, right, right,
						// left, right. Traced: 0 L→1 L→2 R→3 R→4 L→5 R fires LastAnime. A left tap
						// at 2 stays at 2, so extra left taps before the first right are harmless.
						if(hotItemName == "SWORD")
						{
							if(CheckTouchPos(leftEyePos))
							{
								if(gimmickTrigger == 1)
								{
									gimmickTrigger = 2;
								}
								else if(gimmickTrigger == 2)
								{
									gimmickTrigger = 2;							
								}
								else if(gimmickTrigger == 4)
								{
									gimmickTrigger = 5;
								}
								else
								{
									gimmickTrigger = 1;
								}
								throwSound.Play();
								if(nekoGimmick)
								{
									StartCoroutine(MomentAnime("Room/4N_NEKO_LEFT", 0.3f));
								}
								else
								{
									StartCoroutine(MomentAnime("Room/4N_LEFT", 0.3f));
								}
								return;
							}
							else if(CheckTouchPos(rightEyePos))
							{
								// A right tap at any step other than 2, 3 or 5 leaves the counter
								// as it is, but it still plays the throw.
								if(gimmickTrigger == 2)
								{
									gimmickTrigger = 3;
								}
								else if(gimmickTrigger == 3)
								{
									gimmickTrigger = 4;
								}
								else if(gimmickTrigger == 5)
								{
									gimmickTrigger = 0;
									StartCoroutine(LastAnime());
								}
								throwSound.Play();
								if(nekoGimmick)
								{
									StartCoroutine(MomentAnime("Room/4N_NEKO_RIGHT", 0.3f));
								}
								else
								{
									StartCoroutine(MomentAnime("Room/4N_RIGHT", 0.3f));
								}
								return;
							}
						}
						else if(hotItemName == "NEKOBOOK" && CheckTouchPos(allPos))
						{
							StartCoroutine(NekoAnime());
							return;
						}
					}
					else if(lastGimmick == 2)
					{
						if(CheckTouchPos(holePos))
						{
							StartCoroutine(LastWingAnime());
							return;
						}
					}
					else if(lastGimmick == 3)
					{
						if(CheckTouchPos(holePos))
						{
							GotItemProcedure("THEKEY", true);
							return;
						}
					}
					else if(lastGimmick == 4)
					{
						if(CheckTouchPos(dragonDoorPos))
						{
							if(lastDoorLock)
							{
								if(hotItemName == "THEKEY")
								{
									StartCoroutine(EscapeDoorAnime());
									return;
								}
								else
								{
									StartCoroutine(MomentAnime("Room/4N_LOCKED", 0.3f));
									lockedSound.Play();
									return;
								}
							}
							else
							{
								searchSound.Play();
								EndAnime();
								return;
							}
						}
					}

				}
				else if(directionName == "4E")
				{
				// ===== 4 E ==== //
					if(swordLock)
					{
						// Each tomb tap cycles its dial 0, 1, 2, 0 and redraws before the check,
						// so the final state is shown. The match 2, 0, 2, 1 is tested after every
						// tap, e.g. from all zeros: tomb 1 twice, tomb 3 twice, tomb 4 once.
						if(hotItemName == "HAMMER")
						{
							if(CheckTouchPos(tomb1Pos))
							{
								num1++;
								if(num1 >= 3)
								{
									num1 = 0;
								}
								moveSound.Play();
								SetScene();
								if(num1 == 2 && num2 == 0 && num3 == 2 && num4 == 1)
								{
									StartCoroutine(TombAnime());
								}
								return;
							}
							else if(CheckTouchPos(tomb2Pos))
							{
								num2++;
								if(num2 >= 3)
								{
									num2 = 0;
								}
								moveSound.Play();
								SetScene();
								if(num1 == 2 && num2 == 0 && num3 == 2 && num4 == 1)
								{
									StartCoroutine(TombAnime());
								}
								return;
							}
							else if(CheckTouchPos(tomb3Pos))
							{
								num3++;
								if(num3 >= 3)
								{
									num3 = 0;
								}
								moveSound.Play();
								SetScene();
								if(num1 == 2 && num2 == 0 && num3 == 2 && num4 == 1)
								{
									StartCoroutine(TombAnime());
								}
								return;
							}
							else if(CheckTouchPos(tomb4Pos))
							{
								num4++;
								if(num4 >= 3)
								{
									num4 = 0;
								}
								moveSound.Play();
								SetScene();
								if(num1 == 2 && num2 == 0 && num3 == 2 && num4 == 1)
								{
									StartCoroutine(TombAnime());
								}
								return;
							}
						}
					}
					else
					{
						// Once the tombs have dropped, tapping the sword picks it up and shows its
						// close-up.
						if(CheckTouchPos(swordPos) && GetItemStatus("SWORD") == ORIGIN)
						{
							GotItemProcedure("SWORD", true);
							return;
						}
					}
				}
				else if(directionName == "4S")
				{
				// ===== 4 S ==== //
					if(CheckTouchPos(dragonDoorPos))
					{
						StartCoroutine(RoomChangeAnime("4S"));
						return;
					}
				}
			}
			//************
			// CLOSEUP MODE
			//************
			else
			{
				// Close-up view. The hint offer appears only in Japanese mode, before the game is
				// cleared, before stage 2, and while Maio reports an ad ready.
				if(sceneName == "BIRD_HINT" && CheckTouchPos(allPos))
				{
					if(japanMode)
					{
						if(!clearedFlag && lastGimmick <= 1)
						{
							if(Maio.CanShow())
							{
								tipsNum = 0;
								searchSound.Play();
								if(!lookHint)
								{
									// The hint is the first unfinished step in this order. E.g.
									// with the hint seen, the cage open, the barricade broken, the
									// scoop taken and the plate placed, but the jail still locked,
									// nowTips is 6.
									nowTips = 1;
								}
								else if(cageLock)
								{
									nowTips = 2;
								}
								else if(barriLock)
								{
									nowTips = 3;
								}
								else if(GetItemStatus("SCOOP") == ORIGIN)
								{
									nowTips = 4;
								}
								else if(GetItemStatus("PLATE") != DISPOSED)
								{
									nowTips = 5;
								}
								else if(jailLock)
								{
									nowTips = 6;
								}
								else if(swordLock)
								{
									nowTips = 7;
								}
								else if(GetItemStatus("SPOON") == ORIGIN)
								{
									nowTips = 8;
								}
								else if(lastGimmick == 0)
								{
									nowTips = 9;
								}
								else
								{
									nowTips = 10;
								}
								ShowAlert(TIPS_SELECT);
								return;
							}
						}

					}
				}
				else if(sceneName == "TABLE" && lastGimmick == 0 && hotItemName == "SPOON")
				{
					// Eating a pudding needs the spoon selected. Pudding 3 starts PuddingAnime;
					// each other pudding starts TrapAnime. A pudding already eaten ignores the
					// tap.
					if(CheckTouchPos(pud1Pos))
					{
						if(!pud1)
						{
							pud1 = true;
							sceneChangeSound.Play();
							SetScene();
							StartCoroutine(TrapAnime());
							return;
						}
					}
					else if(CheckTouchPos(pud2Pos))
					{
						if(!pud2)
						{
							pud2 = true;
							sceneChangeSound.Play();
							SetScene();
							StartCoroutine(TrapAnime());
							return;
						}
					}
					else if(CheckTouchPos(pud3Pos))
					{
						if(!pud3)
						{
							pud3 = true;
							sceneChangeSound.Play();
							SetScene();
							StartCoroutine(PuddingAnime());
							return;
						}
					}
					else if(CheckTouchPos(pud4Pos))
					{
						if(!pud4)
						{
							pud4 = true;
							sceneChangeSound.Play();
							SetScene();
							StartCoroutine(TrapAnime());
							return;
						}
					}
					else if(CheckTouchPos(pud5Pos))
					{
						if(!pud5)
						{
							pud5 = true;
							sceneChangeSound.Play();
							SetScene();
							StartCoroutine(TrapAnime());
							return;
						}
					}
					else if(CheckTouchPos(pud6Pos))
					{
						if(!pud6)
						{
							pud6 = true;
							sceneChangeSound.Play();
							SetScene();
							StartCoroutine(TrapAnime());
							return;
						}
					}
				}
				else if(sceneName == "CAGELOCK")
				{
					// The button always flashes, but it opens the cage only when the dials read 1,
					// 2, 4, 8. Each dial tap adds 1 and wraps 9 back to 0.
					if(CheckTouchPos(buttonPos))
					{
						clickSound.Play();
						StartCoroutine(MomentAnime("CloseUp/CAGELOCK_ON", 0.3f));
						if(num1 == 1 && num2 == 2 && num3 == 4 && num4 == 8)
						{
							StartCoroutine(CageAnime());
						}
						return;
					}
					else if(CheckTouchPos(num1Pos))
					{
						clickSound.Play();
						num1++;
						if(num1 > 9)
						{
							num1 = 0;
						}
						SetScene();
						return;
					}
					else if(CheckTouchPos(num2Pos))
					{
						clickSound.Play();
						num2++;
						if(num2 > 9)
						{
							num2 = 0;
						}
						SetScene();
						return;
					}
					else if(CheckTouchPos(num3Pos))
					{
						clickSound.Play();
						num3++;
						if(num3 > 9)
						{
							num3 = 0;
						}
						SetScene();
						return;
					}
					else if(CheckTouchPos(num4Pos))
					{
						clickSound.Play();
						num4++;
						if(num4 > 9)
						{
							num4 = 0;
						}
						SetScene();
						return;
					}
				}
				else if(sceneName == "CAGE")
				{
					if(cageLock)
					{
						// The lock close-up is entered without a back-stack push, so leaving it
						// returns to the room view.
						if(CheckTouchPos(lockPos))
						{
							keyChainSound.Play();
							sceneName = "CAGELOCK";
							SetScene();
							return;
						}
					}
					else if(CheckTouchPos(allPos))
					{
						if(GetItemStatus("BIRD_O") == ORIGIN)
						{
							GotItemProcedure("BIRD_O", true);
							return;
						}
					}
				}
				else if(sceneName == "CABINET" && CheckTouchPos(allPos) && GetItemStatus("DRIVER_HEAD") == ORIGIN)
				{
					GotItemProcedure("DRIVER_HEAD", true);
					return;
				}					
				else if(sceneName == "DESK" && CheckTouchPos(wingButtonPos))
				{
					// The desk button raises the wing on the first press (WingAnime) and lowers it
					// on the next (WingAnime2). sceneLook records which state it is in.
					clickSound.Play();
					StartCoroutine(MomentAnime("CloseUp/DESK_ON", 0.3f));
					if(sceneLook)
					{
						StartCoroutine(WingAnime2());
					}
					else
					{
						StartCoroutine(WingAnime());
					}
					return;
				}
				else if(sceneName == "HAMMERFLOOR" && CheckTouchPos(allPos) && GetItemStatus("BROKENHAMMER") == ORIGIN)
				{
					GotItemProcedure("BROKENHAMMER", true);
					return;
				}
				else if(sceneName == "BED" && CheckTouchPos(spoonPos))
				{
					if(GetItemStatus("SPOON") == ORIGIN)
					{
						GotItemProcedure("SPOON", true);
						return;
					}
				}
				else if(sceneName == "DISPLAY" && hotItemName == "DRIVER")
				{
					// With the driver selected, each tap on a screw still in place removes it.
					// When both are out, PlateAnime hands over the plate 1 s later.
					if(CheckTouchPos(screwLPos) && screwL)
					{
						screwL = false;
						screwSound.Play();
						SaveData();
						SetScene();
						if(!screwR && !screwL)
						{
							StartCoroutine(PlateAnime());
						}
						return;
					}
					else if(CheckTouchPos(screwRPos) && screwR)
					{
						screwR = false;
						screwSound.Play();
						SaveData();
						SetScene();
						if(!screwR && !screwL)
						{
							StartCoroutine(PlateAnime());
						}
						return;
					}
				}
				else if(sceneName == "SPRINGBACK" && CheckTouchPos(allPos) && GetItemStatus("SCOOP") == ORIGIN)
				{
					GotItemProcedure("SCOOP", true);
					return;
				}
				else if(sceneName == "SPRING")
				{
					if(lastGimmick == 0)
					{
						// SPRINGBACK and OKE are close-ups of this close-up, so StockScene pushes
						// SPRING first and the return button comes back here.
						if(CheckTouchPos(scoopPos) && GetItemStatus("SCOOP") == ORIGIN)
						{
							StockScene();
							sceneName = "SPRINGBACK";
						}
						else if(CheckTouchPos(okeUpPos))
						{
							if(sceneLook)
							{
								StockScene();
								sceneName = "OKE";
							}
							else
							{
								// The first tap lifts the tub by setting sceneLook; the final
								// SetScene draws it, and a second tap opens OKE.
								sceneLook = true;
							}
						}
					}
					else if(lastGimmick == 1)
					{
						if(CheckTouchPos(bookPos))
						{
							if(GetItemStatus("NEKOBOOK") == ORIGIN)
							{
								GotItemProcedure("NEKOBOOK", true);
								return;
							}

						}
					}
				}
				else if(sceneName == "DOOR")
				{
					// Each socket takes its bird from the bar (PLACED1), then a second tap sets it
					// (PLACED2). The door opens when all three are on PLACED2; the test runs after
					// every second tap.
					if(CheckTouchPos(doorGPos))
					{
						if(hotItemName == "BIRD_G")
						{
							unlock2Sound.Play();
							SetItemStatus("BIRD_G", PLACED1, true);
							SetScene();
							return;
						}
						else if(GetItemStatus("BIRD_G") == PLACED1)
						{
							unlock2Sound.Play();
							SetItemStatus("BIRD_G", PLACED2, true);
							SetScene();
							if(GetItemStatus("BIRD_G") == PLACED2 && GetItemStatus("BIRD_M") == PLACED2 && GetItemStatus("BIRD_O") == PLACED2)
							{
								StartCoroutine(DoorAnime());
							}
							return;
						}
					}
					else if(CheckTouchPos(doorMPos))
					{
						if(hotItemName == "BIRD_M")
						{
							unlock2Sound.Play();
							SetItemStatus("BIRD_M", PLACED1, true);
							SetScene();
							return;
						}
						else if(GetItemStatus("BIRD_M") == PLACED1)
						{
							unlock2Sound.Play();
							SetItemStatus("BIRD_M", PLACED2, true);
							SetScene();
							if(GetItemStatus("BIRD_G") == PLACED2 && GetItemStatus("BIRD_M") == PLACED2 && GetItemStatus("BIRD_O") == PLACED2)
							{
								StartCoroutine(DoorAnime());
							}
							return;
						}
					}
					else if(CheckTouchPos(doorOPos))
					{
						if(hotItemName == "BIRD_O")
						{
							unlock2Sound.Play();
							SetItemStatus("BIRD_O", PLACED1, true);
							SetScene();
							return;
						}
						else if(GetItemStatus("BIRD_O") == PLACED1)
						{
							unlock2Sound.Play();
							SetItemStatus("BIRD_O", PLACED2, true);
							if(GetItemStatus("BIRD_G") == PLACED2 && GetItemStatus("BIRD_M") == PLACED2 && GetItemStatus("BIRD_O") == PLACED2)
							{
								StartCoroutine(DoorAnime());
							}
							return;
						}
					}
				}
				else if(sceneName == "JAILLOCK")
				{
					// With the plate in place, the four plates must be pressed in the order 1, 3,
					// 3, 1, 4, 2, 4, 2. Traced: 0→1→2→3→4→5→6→7, and the last tap resets to 0 and
					// starts JailAnime. Most wrong taps drop the counter to 0; plate 1 drops it to
					// 1.
					if(GetItemStatus("PLATE") == DISPOSED)
					{
						if(CheckTouchPos(plate1Pos))
						{
							if(gimmickTrigger == 0 || gimmickTrigger == 1)
							{
								gimmickTrigger = 1;
							}
							else if(gimmickTrigger == 3)
							{
								gimmickTrigger = 4;
							}
							else
							{
								gimmickTrigger = 1;
							}
							StartCoroutine(MomentAnime("CloseUp/JAILLOCK_PLATE_ON1", 0.3f));
							clickSound.Play();
							return;
						}
						else if(CheckTouchPos(plate2Pos))
						{
							if(gimmickTrigger == 5)
							{
								gimmickTrigger = 6;
							}
							else if(gimmickTrigger == 7)
							{
								gimmickTrigger = 0;
								StartCoroutine(JailAnime());
							}
							else
							{
								gimmickTrigger = 0;
							}
							StartCoroutine(MomentAnime("CloseUp/JAILLOCK_PLATE_ON2", 0.3f));
							clickSound.Play();
							return;
						}
						else if(CheckTouchPos(plate3Pos))
						{
							if(gimmickTrigger == 1)
							{
								gimmickTrigger = 2;
							}
							else if(gimmickTrigger == 2)
							{
								gimmickTrigger = 3;
							}	
							else
							{
								gimmickTrigger = 0;
							}
							StartCoroutine(MomentAnime("CloseUp/JAILLOCK_PLATE_ON3", 0.3f));
							clickSound.Play();
							return;
						}
						else if(CheckTouchPos(plate4Pos))
						{
							if(gimmickTrigger == 4)
							{
								gimmickTrigger = 5;
							}
							else if(gimmickTrigger == 6)
							{
								gimmickTrigger = 7;
							}
							else
							{
								gimmickTrigger = 0;
							}
							StartCoroutine(MomentAnime("CloseUp/JAILLOCK_PLATE_ON4", 0.3f));
							clickSound.Play();
							return;
						}
					}
					else if(hotItemName == "PLATE")
					{
						// Placing the plate marks it DISPOSED. From then on SetScene draws it in
						// the lock, and the sequence above is live.
						if(CheckTouchPos(putPlatePos))
						{
							SetItemStatus("PLATE", DISPOSED, true);
							clickSound.Play();
							SaveData();
							SetScene();
							return;
						}
					}
					else
					{
						// Without the plate, the lock plates only flash and never advance the
						// counter.
						if(CheckTouchPos(plate1Pos))
						{
							StartCoroutine(MomentAnime("CloseUp/JAILLOCK_ON1", 0.3f));
							clickSound.Play();
							return;
						}
						else if(CheckTouchPos(plate2Pos))
						{
							StartCoroutine(MomentAnime("CloseUp/JAILLOCK_ON2", 0.3f));
							clickSound.Play();
							return;
						}
						else if(CheckTouchPos(plate3Pos))
						{
							StartCoroutine(MomentAnime("CloseUp/JAILLOCK_ON3", 0.3f));
							clickSound.Play();
							return;
						}
						else if(CheckTouchPos(plate4Pos))
						{
							StartCoroutine(MomentAnime("CloseUp/JAILLOCK_ON4", 0.3f));
							clickSound.Play();
							return;
						}
					}
				}
				else if(sceneName == "JAIL")
				{
					if(jailLock)
					{
						if(CheckTouchPos(jailLockPos))
						{
							// The lock is pushed over the jail, so returning from the lock shows
							// the jail again.
							StockScene();
							sceneName = "JAILLOCK";
						}
					}
					else if(CheckTouchPos(birdMPos) && GetItemStatus("BIRD_M") == ORIGIN)
					{
						GotItemProcedure("BIRD_M", true);
						return;
					}
				}
				else if(sceneName == "SOIL")
				{
					// The first use of the scoop digs the soil and saves it. After that, tapping
					// the soil picks up the buried bird while it is still there.
					if(CheckTouchPos(soilPos))
					{
						if(digSoil)
						{
							if(GetItemStatus("BIRD_G") == ORIGIN)
							{
								GotItemProcedure("BIRD_G", true);
								return;
							}
						}
						else if(hotItemName == "SCOOP")
						{
							digSoil = true;
							ClearSelectedItemBox();
							sandSound.Play();
							SetScene();
							SaveData();
							return;
						}
					}
				}
				else if(sceneName == "CHAIR")
				{
					if(CheckTouchPos(footPos) && GetItemStatus("FOOT") == ORIGIN)
					{
						GotItemProcedure("FOOT", true);
						return;
					}
					else if(CheckTouchPos(cameraPos))
					{
						if(GetItemStatus("CAMERA") == ORIGIN)
						{
							GotItemProcedure("CAMERA", true);
							return;
						}
						else if(cageLock)
						{
							// Once the camera is taken and while the cage is locked, this spot
							// opens the wall hint over the chair. Seeing it sets lookHint, which
							// moves the hint list past its first entry.
							StockScene();
							if(!lookHint)
							{
								lookHint = true;
								SaveData();
							}
							sceneName = "WALLHINT";
						}
					}
				}

			}
		}

		// The fall-through for every handler that did not return: taps in the picture area click,
		// and the redraw shows any new sceneName or flag.
		if(CheckTouchPos(allPos))
		{
			searchSound.Play();
		}
		SetScene();
	}

	/// <summary>
	/// Plays two white flashes. The first reveals "Room/4N_NEKO_REV" and the second "Room/4N_NEKO",
	/// each fading over 0.5 s. nekoGimmick is set at the start, so any redraw during the flashes
	/// already picks the NEKO bases; the book is disposed only at the end.
	/// </summary>
	IEnumerator NekoAnime()
	{
		disabledUI = true;
		nekoGimmick = true;
		searchSound.Play();
		yield return new WaitForSeconds(0.5f);
		breakSound.Play();
		Handheld.Vibrate();
		time = fadetime = 0.5f;
		fadingAlpha = 1f;
		fadingSprite.sprite = Resources.Load<Sprite>("ETC/WHITE");
		fadingSprite.material.color = new Color(1, 1, 1, fadingAlpha);
		SetSceneImage("Room/4N_NEKO_REV", 0);
		// The alpha is time / fadetime, counting down from 1. At 60 frames per second each step is
		// about 1/60 s, so a 0.5 s fade ends after about 31 steps, when time drops below 0.
		while(fadingAlpha >= 0f)
		 {
			time -= Time.deltaTime;
			yield return new WaitForSeconds(Time.deltaTime);
			fadingAlpha = time / fadetime;
			fadingSprite.material.color = new Color(1, 1, 1, fadingAlpha);
		}
		yield return new WaitForSeconds(0.2f);

			breakSound.Play();
		Handheld.Vibrate();
		time = fadetime = 0.5f;
		fadingAlpha = 1f;
		fadingSprite.sprite = Resources.Load<Sprite>("ETC/WHITE");
		fadingSprite.material.color = new Color(1, 1, 1, fadingAlpha);
				SetSceneImage("Room/4N_NEKO", 0);
		while(fadingAlpha >= 0f)
		 {
			time -= Time.deltaTime;
			yield return new WaitForSeconds(Time.deltaTime);
			fadingAlpha = time / fadetime;
			fadingSprite.material.color = new Color(1, 1, 1, fadingAlpha);
		}
		disabledUI = false;
		SetItemStatus("NEKOBOOK", DISPOSED, true);
		SetScene();
		SaveData();
	}

	/// <summary>
	/// Finishes the eye sequence. After two 1 s beats, the stage-1 picture is put on the mask and
	/// faded out over 2.5 s over the hole base. Only then are stage 2 and the disposed sword
	/// committed and saved.
	/// </summary>
	IEnumerator LastAnime()
	{
		disabledUI = true;
		ClearSelectedItemBox();
		yield return new WaitForSeconds(1f);
		breakSound.Play();
		Handheld.Vibrate();
		yield return new WaitForSeconds(1f);
		howl2Sound.Play();
		bossSound.Stop();
		time = fadetime = 2.5f;
		fadingAlpha = 1f;
		if(nekoGimmick)
		{ 
			fadingSprite.sprite = Resources.Load<Sprite>("Room/4N_NEKO");
		}
		else
		{
			fadingSprite.sprite = Resources.Load<Sprite>("Room/PUD29");	
		}

		SetSceneImage("Room/4N_HOLE", 0);
		fadingSprite.material.color = new Color(1, 1, 1, fadingAlpha);
		while(fadingAlpha >= 0f)
		 {
			time -= Time.deltaTime;
			yield return new WaitForSeconds(Time.deltaTime);
			fadingAlpha = time / fadetime;
			fadingSprite.material.color = new Color(1, 1, 1, fadingAlpha);
		}
		lastGimmick = 2;
		SetItemStatus("SWORD", DISPOSED, true);
		disabledUI = false;
		SetScene();
		SaveData();
	}

	/// <summary>
	/// A wrong pudding plays the table opening on overlay 1 in 0.01 s steps and leaves the last
	/// frame on the base as well. The player then drops to room 1 facing north under a dark mask,
	/// which fades after a further 1 s.
	/// </summary>
	IEnumerator TrapAnime()
	{
		disabledUI = true;
		yield return new WaitForSeconds(0.6f);
		gameOverSound.Play();
		ClearSelectedItemBox();
		yield return new WaitForSeconds(0.6f);
		airlockSound.Play();
		SetSceneImage("CloseUp/TABLE_OPEN1", 1);
		yield return new WaitForSeconds(0.01f);
		SetSceneImage("CloseUp/TABLE_OPEN2", 1);
		yield return new WaitForSeconds(0.01f);
		SetSceneImage("CloseUp/TABLE_OPEN3", 1);
		yield return new WaitForSeconds(0.01f);
		SetSceneImage("CloseUp/TABLE_OPEN4", 1);
		yield return new WaitForSeconds(0.01f);
		SetSceneImage("CloseUp/TABLE_OPEN5", 1);
		yield return new WaitForSeconds(0.01f);
		SetSceneImage("CloseUp/TABLE_OPEN6", 1);
		SetSceneImage("CloseUp/TABLE_OPEN6", 0);
		yield return new WaitForSeconds(1f);
		fallSound.Play();
		fadingAlpha = 1f;
		time = fadetime = 0.5f;
		fadingSprite.sprite = Resources.Load<Sprite>("ETC/DARK");
		fadingSprite.material.color = new Color(1, 1, 1, fadingAlpha);
		// The move is drawn while the mask is still fully opaque, so the jump is hidden until the
		// fade.
		directionName = "1N";
		sceneName = "BLANK";
		SetScene();
		yield return new WaitForSeconds(1f);
		breakSound.Play();
		Handheld.Vibrate();
		while(fadingAlpha >= 0f)
		 {
			time -= Time.deltaTime;
			yield return new WaitForSeconds(Time.deltaTime);
			fadingAlpha = time / fadetime;
			fadingSprite.material.color = new Color(1, 1, 1, fadingAlpha);
		}
		disabledUI = false;
		// The puddings are reset only after the fade, so a relaunch mid-animation keeps the saved
		// state from before the pick.
		pud1 = pud2 = pud3 = pud4 = pud5 = pud6 = false;
		SaveData();
	}	

	/// <summary>
	/// Opens the hole: 0.5 s, then music and 4.5 s, then frames 0 to 28 at 0.03 s each (about 0.87
	/// s). The last frame is set on both the overlay and the base, so the final SetScene, which
	/// draws the stage-3 base, shows no jump.
	/// </summary>
	IEnumerator LastWingAnime()
	{
		disabledUI = true;
		searchSound.Play();
		yield return new WaitForSeconds(0.5f);
		hiphopSound.Play();
		yield return new WaitForSeconds(4.5f);
		for(int i=0; i <= 28;i++)
		{
			SetSceneImage("Room/WINGLAST" + i, 1);
			yield return new WaitForSeconds(0.03f);
		}
		SetSceneImage("Room/WINGLAST29", 1);
		SetSceneImage("Room/WINGLAST29", 0);
		yield return new WaitForSeconds(0.03f);
		disabledUI = false;
		lastGimmick = 3;
		SetScene();
		SaveData();
	}


	/// <summary>
	/// Plays frames 0 to 9 at 0.03 s each, ends on frame 10 on both layers, and then sets stage 4,
	/// which lets the last door be used.
	/// </summary>
	IEnumerator LastWing2Anime()
	{
		disabledUI = true;
		yield return new WaitForSeconds(0.5f);
		airlockSound.Play();
		for(int i=0; i <= 9;i++)
		{
			SetSceneImage("Room/LASTWINGNEXT" + i, 1);
			yield return new WaitForSeconds(0.03f);
		}
		SetSceneImage("Room/LASTWINGNEXT10", 1);
		SetSceneImage("Room/LASTWINGNEXT10", 0);
		disabledUI = false;
		lastGimmick = 4;
		SetScene();
		SaveData();
	}

	/// <summary>
	/// Raises the desk wing over 30 frames at 0.03 s after a 6 s lead-in with music. It then sets
	/// sceneLook, so SetScene draws the desk with the raised frame as its base.
	/// </summary>
	IEnumerator WingAnime()
	{
		disabledUI = true;
		yield return new WaitForSeconds(1f);
		hiphopSound.Play();
		yield return new WaitForSeconds(3f);
		airlockSound.Play();
		SetSceneImage("CloseUp/WING0", 0);
		yield return new WaitForSeconds(2f);

		for(int i=0; i <= 29;i++)
		{
			SetSceneImage("CloseUp/WING" + i, 1);
			yield return new WaitForSeconds(0.03f);
		}
		yield return new WaitForSeconds(1f);
		disabledUI = false;
		sceneLook = true;
		SetScene();
	}
	/// <summary>
	/// Lowers the wing by showing every fifth frame, 25 down to 0, and clears sceneLook so the
	/// plain desk returns.
	/// </summary>
	IEnumerator WingAnime2()
	{
		disabledUI = true;
		searchSound.Play();
		yield return new WaitForSeconds(1f);
		airlockSound.Play();
		SetSceneImage("CloseUp/WING25", 1);
		yield return new WaitForSeconds(0.03f);
		SetSceneImage("CloseUp/WING20", 1);
		yield return new WaitForSeconds(0.03f);
		SetSceneImage("CloseUp/WING15", 1);
		yield return new WaitForSeconds(0.03f);
		SetSceneImage("CloseUp/WING10", 1);
		yield return new WaitForSeconds(0.03f);
		SetSceneImage("CloseUp/WING5", 1);
		yield return new WaitForSeconds(0.03f);
		SetSceneImage("CloseUp/WING0", 1);
		SetSceneImage("CloseUp/WING0", 1);
		yield return new WaitForSeconds(0.4f);
		disabledUI = false;
		sceneLook = false;
		SetScene();
	}	

	/// <summary>
	/// The correct pudding: all six are marked eaten so the table overlays vanish. The view leaves
	/// the table for the room, the wall's rise plays over 30 frames, and only then are stage 1 and
	/// the disposed spoon committed.
	/// </summary>
	IEnumerator PuddingAnime()
	{
		disabledUI = true;
		yield return new WaitForSeconds(0.6f);
		yummySound.Play();
		ClearSelectedItemBox();
		yield return new WaitForSeconds(1f);
		howlSound.Play();
		Handheld.Vibrate();
		pud1 = pud2 = pud3 = pud4 = pud5 = pud6 = true;
		ClearSceneImage(2);
		ClearSceneImage(3);
		ClearSceneImage(4);
		ClearSceneImage(5);
		ClearSceneImage(6);
		ClearSceneImage(7);
		sceneName = "BLANK";

		SetSceneImage("Room/4N_BLANK", 0);
		yield return new WaitForSeconds(1f);
		bossSound.Play();
		rockWallSound.Play();
		for(int i=0; i <= 28;i++)
		{
			SetSceneImage("Room/PUD"+ i, 1);
			yield return new WaitForSeconds(0.03f);
		}
		SetSceneImage("Room/PUD29", 1);
		SetSceneImage("Room/PUD29", 0);
		yield return new WaitForSeconds(1f);
		disabledUI = false;
		lastGimmick = 1;
		SetItemStatus("SPOON", DISPOSED, true);
		SetScene();
		SaveData();
	}

	/// <summary>
	/// Unlocks the round door after 1.5 s. The bird used as the key stays owned, and the selection
	/// is cleared.
	/// </summary>
	IEnumerator CircleDoorAnime()
	{
		disabledUI = true;
		yield return new WaitForSeconds(0.5f);
		unlock2Sound.Play();
		yield return new WaitForSeconds(1f);
		disabledUI = false;
		unlockSound.Play();
		circleDoorLock = false;
		ClearSelectedItemBox();
		SaveData();
		SetScene();
	}

	/// <summary>
	/// Unlocks the last door after 1 s and uses up the key; the next tap on the door starts the
	/// ending.
	/// </summary>
	IEnumerator EscapeDoorAnime()
	{
		disabledUI = true;
		unlock2Sound.Play();
		yield return new WaitForSeconds(1f);
		disabledUI = false;
		unlockSound.Play();
		lastDoorLock = false;
		SetItemStatus("THEKEY", DISPOSED, true);
		SaveData();
		SetScene();
	}

	/// <summary>
	/// Drops the tombs: 1 s, then the falling image on overlay 5 for 1 s. Then the sword is freed
	/// and the hammer used up.
	/// </summary>
	IEnumerator TombAnime()
	{
		disabledUI = true;
		yield return new WaitForSeconds(1f);
		breakSound.Play();
		Handheld.Vibrate();
		SetSceneImage("Room/4E_DOWN", 5);
		yield return new WaitForSeconds(1f);
		disabledUI = false;
		metallicSound.Play();
		swordLock = false;
		SetItemStatus("HAMMER", DISPOSED, true);
		SaveData();
		SetScene();
	}
	
	/// <summary>
	/// Opens the cage after 1.5 s and goes back from the lock to the cage close-up. It also sets
	/// lookHint, so the hint list skips the wall hint.
	/// </summary>
	IEnumerator CageAnime()
	{
		disabledUI = true;
		yield return new WaitForSeconds(0.5f);
		unlock2Sound.Play();
		yield return new WaitForSeconds(1f);
		disabledUI = false;
		keyChainSound.Play();
		cageLock = false;
		lookHint = true;
		ClearSelectedItemBox();
		sceneName = "CAGE";
		SaveData();
		SetScene();
	}

	/// <summary>
	/// Holds input for 1 s after the second screw, then shows the plate as a new item.
	/// </summary>
	IEnumerator PlateAnime()
	{
		disabledUI = true;
		yield return new WaitForSeconds(1f);
		disabledUI = false;
		GotItemProcedure("PLATE", true);
	}

	/// <summary>
	/// Flashes the locked overlay on layer 8 for 0.3 s, then after 0.8 s opens the door close-up.
	/// Nothing is pushed on the back stack, so returning from it shows the room view.
	/// </summary>
	IEnumerator GoDoorAnime()
	{
		disabledUI = true;
		lockedSound.Play();
		SetSceneImage("Room/2N_LOCKED", 8);
		yield return new WaitForSeconds(0.3f);
		SetScene();
		yield return new WaitForSeconds(0.8f);
		disabledUI = false;
		sceneName = "DOOR";
		SetScene();
	}

	/// <summary>
	/// Opens the three-key door after 1 s, returns to the room view and uses up all three birds.
	/// </summary>
	IEnumerator DoorAnime()
	{
		disabledUI = true;
		yield return new WaitForSeconds(1f);
		disabledUI = false;
		unlockSound.Play();
		sceneName = "BLANK";
		threeKeyDoorLock = false;
		SetItemStatus("BIRD_O", DISPOSED, true);
		SetItemStatus("BIRD_G", DISPOSED, true);
		SetItemStatus("BIRD_M", DISPOSED, true);
		SaveData();
		SetScene();
	}

	/// <summary>
	/// Opens the jail after 1.6 s and empties the back stack, so returning from the jail shows the
	/// room view rather than the lock.
	/// </summary>
	IEnumerator JailAnime()
	{
		disabledUI = true;
		yield return new WaitForSeconds(0.8f);
		unlock2Sound.Play();
		yield return new WaitForSeconds(0.8f);
		disabledUI = false;
		metallicSound.Play();
		sceneName = "JAIL";
		jailLock = false;
		ClearStockScene();
		SaveData();
		SetScene();
	}
	/// <summary>
	/// Maps each exit to the facing on the far side: 1W→2N, 1S→3N, 2S→1E, 3S→1N, 2N→4N, 4S→2S. Any
	/// other name leaves the facing as it is. The new room is drawn under a white mask that holds
	/// for 1 s and then fades over 0.5 s.
	/// </summary>
	IEnumerator RoomChangeAnime(string roomName)
	{
		disabledUI = true;
		if(roomName == "1W")
		{
			directionName = "2N";
		}
		else if(roomName == "1S")
		{
			directionName = "3N";
		}
		else if(roomName == "2S")
		{
			directionName = "1E";
		}
		else if(roomName == "3S")
		{
			directionName = "1N";
		}
		else if(roomName == "2N")
		{
			directionName = "4N";
		}
		else if(roomName == "4S")
		{
			directionName = "2S";
		}
		sceneLook = sceneLook2 = false;

		fadingAlpha = 1f;
		time = fadetime = 0.5f;
		fadingSprite.sprite = Resources.Load<Sprite>("ETC/WHITE");
		fadingSprite.material.color = new Color(1, 1, 1, fadingAlpha);
		walkSound.Play();
		SetScene();
		yield return new WaitForSeconds(1f);
		while(fadingAlpha >= 0f)
		 {
			time -= Time.deltaTime;
			yield return new WaitForSeconds(Time.deltaTime);
			fadingAlpha = time / fadetime;
			fadingSprite.material.color = new Color(1, 1, 1, fadingAlpha);
		}
		disabledUI = false;
		SaveData();
	}

	/// <summary>
	/// Plays the yummy sound after 0.5 s.
	/// </summary>
	IEnumerator YummyAnime()
	{
		yield return new WaitForSeconds(0.5f);
		yummySound.Play();
	}

	/// <summary>
	/// Takes a photo: a white flash fading over 0.5 s, then the previous photo moves to slots 10 to
	/// 18 and the current view is copied in. The view is read from the layer paths of the last
	/// SetScene, which still describe the photographed view because nothing redraws during the
	/// flash.
	/// </summary>
	IEnumerator CameraFlashAnime()
	{
		disabledUI = true;
		cameraSound.Play();
		time = fadetime = 0.5f;
		fadingAlpha = 1f;
		fadingSprite.sprite = Resources.Load<Sprite>("ETC/WHITE");
		fadingSprite.material.color = new Color(1, 1, 1, fadingAlpha);
		while(fadingAlpha >= 0f)
		 {
			time -= Time.deltaTime;
			yield return new WaitForSeconds(Time.deltaTime);
			fadingAlpha = time / fadetime;
			fadingSprite.material.color = new Color(1, 1, 1, fadingAlpha);
		}
		disabledUI = false;
		photoImg10 = photoImg0;
		photoImg11 = photoImg1;
		photoImg12 = photoImg2;
		photoImg13 = photoImg3;
		photoImg14 = photoImg4;
		photoImg15 = photoImg5;
		photoImg16 = photoImg6;
		photoImg17 = photoImg7;
		photoImg18 = photoImg8;
		photoImg0 = baseStr;
		photoImg1 = ol1Str;
		photoImg2 = ol2Str;
		photoImg3 = ol3Str;
		photoImg4 = ol4Str;
		photoImg5 = ol5Str;
		photoImg6 = ol6Str;
		photoImg7 = ol7Str;
		photoImg8 = ol8Str;
		ClearSelectedItemBox();
		SaveData();
		SetScene();
	}

	/// <summary>
	/// Starts the ending: locks input, sets endFlag, picks the end art by whether the book was
	/// used, and hands over to EndAnimeNext.
	/// </summary>
	void EndAnime()
	{
		disabledUI = true;
		endFlag = true;
		if(GetItemStatus("NEKOBOOK") == DISPOSED)
		{
			endSceneSprite.sprite = Resources.Load<Sprite>("ETC/ENDSCENE_NEKO1");
		}
		else
		{
			endSceneSprite.sprite = Resources.Load<Sprite>("ETC/ENDSCENE1");
		}
		thankYouSprite.sprite = Resources.Load<Sprite>("ETC/THANKYOU");
		StartCoroutine(EndAnimeNext());
	}

	/// <summary>
	/// Fades the mask up to white over 3 s, counting alpha upward this time. It then starts the
	/// slide, plays the music, fades the thank-you card in over 2 s, and shows the information
	/// button again.
	/// </summary>
	IEnumerator EndAnimeNext()
	{
		time = 0;
		fadetime = 3f;
		fadingAlpha = 0f;
		fadingSprite.sprite = Resources.Load<Sprite>("ETC/WHITE");
		fadingSprite.material.color = new Color(1, 1, 1, fadingAlpha);
		// The alpha is time / fadetime, counting up from 0. With fadetime 3 at 60 frames per
		// second, the loop runs about 181 steps before alpha passes 1.
		while(fadingAlpha <= 1f)
		 {
			time += Time.deltaTime;
			yield return new WaitForSeconds(Time.deltaTime);
			fadingAlpha = time / fadetime;
			fadingSprite.material.color = new Color(1, 1, 1, fadingAlpha);
		}
		yield return new WaitForSeconds(0.5f);
		doorCloseSound.Play();
		StartCoroutine(EndEndAnime());
		yield return new WaitForSeconds(0.5f);
		popBGMSound.Play();
		yield return new WaitForSeconds(2f);
		time = 0;
		fadetime = 2f;
		float thankYouAlpha = 0f;
		while(thankYouAlpha <= 1f)
		 {
			time += Time.deltaTime;
			yield return new WaitForSeconds(Time.deltaTime);
			thankYouAlpha = time / fadetime;
			thankYouSprite.material.color = new Color(1, 1, 1, thankYouAlpha);
		}
		yield return new WaitForSeconds(1f);
		informationButton.gameObject.SetActive(true);
		StartCoroutine(EndLoop());

	}


	/// <summary>
	/// Hides the game buttons and slides the end picture up at 200 units a second, clamped at y =
	/// -20. E.g. from y = -220 it takes about 1 s. A picture that starts above -20 does not move.
	/// </summary>
	IEnumerator EndEndAnime()
	{
		SwitchButtons(false);
		Vector3 pos = endScene.transform.position;
		while(pos.y <= -20f)
		{
			yield return new WaitForSeconds(Time.deltaTime);
			pos.y += 200f * Time.deltaTime;
			if(pos.y >= -20f)
			{
				pos.y = -20f;
			}
			endScene.transform.position = pos;

		}
	}

	/// <summary>
	/// After 2 s, resets the final sequence for a replay and marks the game cleared: key and book
	/// back in the scene, sword owned, stage 1, last door locked. It saves this and then loops the
	/// end picture forever through frames 1, 2, 3, 4, 3, 2 every 0.08 s, a 0.48 s cycle.
	/// </summary>
	IEnumerator EndLoop()
	{
		yield return new WaitForSeconds(2f);
		if(GetItemStatus("NEKOBOOK") == DISPOSED)
		{
			SetItemStatus("THEKEY", ORIGIN, true);
			SetItemStatus("SWORD", OWNED, true);
			SetItemStatus("NEKOBOOK", ORIGIN, true);
			lastGimmick = 1;
			lastDoorLock = true;
			clearedFlag = true;
			nekoGimmick = false;
			SaveData();
			while(true)
			{
				yield return new WaitForSeconds(0.08f);
				endSceneSprite.sprite = Resources.Load<Sprite>("ETC/ENDSCENE_NEKO1");
				yield return new WaitForSeconds(0.08f);
				endSceneSprite.sprite = Resources.Load<Sprite>("ETC/ENDSCENE_NEKO2");
				yield return new WaitForSeconds(0.08f);
				endSceneSprite.sprite = Resources.Load<Sprite>("ETC/ENDSCENE_NEKO3");
				yield return new WaitForSeconds(0.08f);
				endSceneSprite.sprite = Resources.Load<Sprite>("ETC/ENDSCENE_NEKO4");
				yield return new WaitForSeconds(0.08f);
				endSceneSprite.sprite = Resources.Load<Sprite>("ETC/ENDSCENE_NEKO3");
				yield return new WaitForSeconds(0.08f);
				endSceneSprite.sprite = Resources.Load<Sprite>("ETC/ENDSCENE_NEKO2");
			}
		}
		else
		{
			SetItemStatus("THEKEY", ORIGIN, true);
			SetItemStatus("SWORD", OWNED, true);
			SetItemStatus("NEKOBOOK", ORIGIN, true);
			lastGimmick = 1;
			lastDoorLock = true;
			clearedFlag = true;
			nekoGimmick = false;
			SaveData();
			while(true)
			{
				yield return new WaitForSeconds(0.08f);
				endSceneSprite.sprite = Resources.Load<Sprite>("ETC/ENDSCENE1");
				yield return new WaitForSeconds(0.08f);
				endSceneSprite.sprite = Resources.Load<Sprite>("ETC/ENDSCENE2");
				yield return new WaitForSeconds(0.08f);
				endSceneSprite.sprite = Resources.Load<Sprite>("ETC/ENDSCENE3");
				yield return new WaitForSeconds(0.08f);
				endSceneSprite.sprite = Resources.Load<Sprite>("ETC/ENDSCENE4");
				yield return new WaitForSeconds(0.08f);
				endSceneSprite.sprite = Resources.Load<Sprite>("ETC/ENDSCENE3");
				yield return new WaitForSeconds(0.08f);
				endSceneSprite.sprite = Resources.Load<Sprite>("ETC/ENDSCENE2");
			}
		}
	}

	/// <summary>
	/// Shows a picture on overlay 1 for tm seconds, then redraws from state. Input is not locked,
	/// so a tap during the flash redraws at once.
	/// </summary>
	IEnumerator MomentAnime(string imgName, float tm)
	{
		SetSceneImage(imgName, 1);
		yield return new WaitForSeconds(tm);
		SetScene();
	}

	/// <summary>
	/// Shows the two-button alert, hides the game buttons and locks scene input. Both alert kinds
	/// load the same art; with any other number the alert appears with the art it last had.
	/// </summary>
	public void ShowAlert(int num)
	{
		alertNum = num;
		rightButton.gameObject.SetActive(true);
		leftButton.gameObject.SetActive(true);
		alertImage.gameObject.SetActive(true);
		SwitchButtons(false);
		disabledUI = true;

		switch(num)
		{
			case TIPS_SELECT:
				alertImage.sprite = Resources.Load<Sprite>("ETC/TIPSSELECT_J");
				rightButtonImage.sprite = Resources.Load<Sprite>("ETC/NO_J");
				leftButtonImage.sprite = Resources.Load<Sprite>("ETC/YES_J");
				break;
			case TIPS_ERROR:
				alertImage.sprite = Resources.Load<Sprite>("ETC/TIPSSELECT_J");
				rightButtonImage.sprite = Resources.Load<Sprite>("ETC/NO_J");
				leftButtonImage.sprite = Resources.Load<Sprite>("ETC/YES_J");
				break;	
			default:
				break;	
		}
	}

	/// <summary>
	/// Hides the alert and brings the game buttons back. SwitchButtons(true) also redraws the
	/// scene.
	/// </summary>
	public void ClearAlert()
	{
		rightButton.gameObject.SetActive(false);
		leftButton.gameObject.SetActive(false);
		alertImage.gameObject.SetActive(false);
		disabledUI = false;
		SwitchButtons(true);
	}

	/// <summary>
	/// The left (YES) button on a hint offer opens the tips; the other alert kind does nothing
	/// here.
	/// </summary>
	public void OnLeftButtonClicked()
	{
		searchSound.Play();
		switch(alertNum)
		{
			case TIPS_SELECT:
				ShowTips();
				break;
			case TIPS_ERROR:
				break;	
			default:
				break;	
		}
	}

	/// <summary>
	/// The right (NO) button on a hint offer closes the alert, leaves item view, clears the
	/// selection and redraws.
	/// </summary>
	public void OnRightButtonClicked()
	{
		searchSound.Play();
		switch(alertNum)
		{
			case TIPS_SELECT:
				ClearAlert();
				itemMode = false;
				hotItemName = currentItemName = "BLANK";
				itemLook = false;
				ClearSelectedItemBox();
				SetScene();
				break;
			case TIPS_ERROR:
				break;
			default:
				break;	
		}
	}

	/// <summary>
	/// Shows or hides the turn, return, item-box and information buttons together. Showing ends
	/// with SetScene, whose ChangeDirectionButton then hides whichever of turn or return does not
	/// apply.
	/// </summary>
	private void SwitchButtons(bool show)
	{

		if(show)
		{
			buttonStat = true;
			goRightButton.gameObject.SetActive(true);
			goLeftButton.gameObject.SetActive(true);
			returnButton.gameObject.SetActive(true);
			itemBox1.gameObject.SetActive(true);
			itemBox2.gameObject.SetActive(true);
			itemBox3.gameObject.SetActive(true);
			itemBox4.gameObject.SetActive(true);
			itemBox5.gameObject.SetActive(true);
			itemBox6.gameObject.SetActive(true);
			itemBox7.gameObject.SetActive(true);
			itemBoxImage1.gameObject.SetActive(true);
			itemBoxImage2.gameObject.SetActive(true);
			itemBoxImage3.gameObject.SetActive(true);
			itemBoxImage4.gameObject.SetActive(true);
			itemBoxImage5.gameObject.SetActive(true);
			itemBoxImage6.gameObject.SetActive(true);
			itemBoxImage7.gameObject.SetActive(true);
			informationButton.gameObject.SetActive(true);
			SetScene();
		}
		else
		{
			buttonStat = false;
			goRightButton.gameObject.SetActive(false);
			goLeftButton.gameObject.SetActive(false);
			returnButton.gameObject.SetActive(false);
			itemBox1.gameObject.SetActive(false);
			itemBox2.gameObject.SetActive(false);
			itemBox3.gameObject.SetActive(false);
			itemBox4.gameObject.SetActive(false);
			itemBox5.gameObject.SetActive(false);
			itemBox6.gameObject.SetActive(false);
			itemBox7.gameObject.SetActive(false);
			itemBoxImage1.gameObject.SetActive(false);
			itemBoxImage2.gameObject.SetActive(false);
			itemBoxImage3.gameObject.SetActive(false);
			itemBoxImage4.gameObject.SetActive(false);
			itemBoxImage5.gameObject.SetActive(false);
			itemBoxImage6.gameObject.SetActive(false);
			itemBoxImage7.gameObject.SetActive(false);
			informationButton.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Empties the layer at index i: 0 is the base and 1 to 9 are the overlays. Other indices do
	/// nothing.
	/// </summary>
	private void ClearSceneImage(int i)
	{
		switch(i)
		{
			case 0:
				baseSprite.sprite = null;
				break;
			case 1:
				ol1Sprite.sprite = null;
				break;	
			case 2:
				ol2Sprite.sprite = null;
				break;	
			case 3:
				ol3Sprite.sprite = null;
				break;	
			case 4:
				ol4Sprite.sprite = null;
				break;	
			case 5:
				ol5Sprite.sprite = null;
				break;
			case 6:
				ol6Sprite.sprite = null;
				break;
			case 7:
				ol7Sprite.sprite = null;
				break;
			case 8:
				ol8Sprite.sprite = null;
				break;
			case 9:
				ol9Sprite.sprite = null;
				break;
		}
	}

	/// <summary>
	/// Loads imgName and puts it on layer i, with the same indices as ClearSceneImage.
	/// Resources.Load gives null for a missing path, which leaves the layer empty.
	/// </summary>
	private void SetSceneImage(string imgName, int i)
	{
		Sprite spr = Resources.Load<Sprite>(imgName);
		switch(i)
		{
			case 0:
				baseSprite.sprite = spr;
				break;
			case 1:
				ol1Sprite.sprite = spr;
				break;	
			case 2:
				ol2Sprite.sprite = spr;
				break;	
			case 3:
				ol3Sprite.sprite = spr;
				break;	
			case 4:
				ol4Sprite.sprite = spr;
				break;	
			case 5:
				ol5Sprite.sprite = spr;
				break;
			case 6:
				ol6Sprite.sprite = spr;
				break;
			case 7:
				ol7Sprite.sprite = spr;
				break;
			case 8:
				ol8Sprite.sprite = spr;
				break;
			case 9:
				ol9Sprite.sprite = spr;
				break;
		}
	}

	/// <summary>
	/// Marks the item owned and opens its close-up. snd decides whether the redraw inside
	/// SetItemStatus plays the pickup sound.
	/// </summary>
	private void GotItemProcedure(string itemName, bool snd)
	{
		gotItem = snd;
		Debug.Log("CHk");
		currentItemName = itemName;
		hotItemName = "BLANK";
		itemMode = true;
		SetItemStatus(itemName, OWNED, true);
	}

	/// <summary>
	/// Sets the first item named itemName to val. If clearSelect is set, it also drops the
	/// selection. It always redraws and saves, even for an unknown name, so callers need no
	/// SetScene of their own.
	/// </summary>
	public void SetItemStatus(string itemName, int val, bool clearSelect)
	{
		for(int i=0;i < item.Length; i++)
		{
			if(item[i].itemName == itemName)
			{
				item[i].itemStatus = val;

				if(clearSelect)
				{
					hotItemName = "BLANK";
					ClearSelectedItemBox();
				}
				SetScene();
				SaveData();
				return;
			}
		}
		SetScene();
		SaveData();
	}
	/// <summary>
	/// Fades the mask from 1 to 0 over tm seconds with input locked. E.g. with tm 0.2, alpha is 0.5
	/// after 0.1 s.
	/// </summary>
	IEnumerator FadeIn(float tm)
	{
		disabledUI = true;
		time = fadetime = tm;
		fadingAlpha = 1f;
		fadingSprite.material.color = new Color(1, 1, 1, fadingAlpha);
		while(fadingAlpha >= 0f)
		 {
			time -= Time.deltaTime;
			yield return new WaitForSeconds(Time.deltaTime);
			fadingAlpha = time / fadetime;
			fadingSprite.material.color = new Color(1, 1, 1, fadingAlpha);
		}
		disabledUI = false;
	}

	/// <summary>
	/// Pushes the current close-up onto the four-deep back stack. A fifth push drops the oldest
	/// entry.
	/// </summary>
	private void StockScene()
	{
		sceneStock4 = sceneStock3;
		sceneStock3 = sceneStock2;
		sceneStock2 = sceneStock1;
		sceneStock1 = sceneName;
	}

	/// <summary>
	/// Empties the back stack, so the next return shows the room view.
	/// </summary>
	private void ClearStockScene()
	{
		sceneStock4 = sceneStock3 = sceneStock2 = sceneStock1 = "BLANK";
	}

	/// <summary>
	/// Returns the status of the first item with that name; an unknown name reads as ORIGIN.
	/// </summary>
	private int GetItemStatus(string itemName)
	{
		for(int i=0;i < item.Length; i++)
		{
			if(item[i].itemName == itemName)
			{
				return item[i].itemStatus;
			}
		}
		return ORIGIN;
	}

	/// <summary>
	/// After the ending the buttons stay as the end sequence left them. Otherwise the room view
	/// shows the turn buttons and every close-up shows the return button.
	/// </summary>
	private void ChangeDirectionButton()
	{
		if(endFlag)
		{
			return;
		}
		if(sceneName == "BLANK" && !itemMode)
		{
			goRightButton.gameObject.SetActive(true);
			goLeftButton.gameObject.SetActive(true);
			returnButton.gameObject.SetActive(false);
		}
		else
		{
			goRightButton.gameObject.SetActive(false);
			goLeftButton.gameObject.SetActive(false);
			returnButton.gameObject.SetActive(true);
		}
	}

	bool CheckTouchPos(TouchPoint touchPoint)
	{
		// A missing box becomes a zero-size box, and with strict comparisons no tap can fall
		// inside it.
		if(touchPoint == null)
		{
			touchPoint = new TouchPoint(0f,0f,0f,0f);
		}
		touchPos = Input.mousePosition;

		AdjustTouchPoint();

		// Scales the last pointer position into reference units and tests strict bounds, so a tap
		// on an edge misses. E.g. on a 1080 by 1920 screen, a tap at (540, 960) becomes (300,
		// 512). Unity measures y up from the bottom, so larger y is higher on screen.
		if(touchPos.y * adjustHeight > touchPoint.startPoint.y && touchPos.y * adjustHeight < touchPoint.endPoint.y && touchPos.x * adjustWidth > touchPoint.startPoint.x && touchPos.x * adjustWidth < touchPoint.endPoint.x)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// E.g. a 1080 by 1920 screen gives 600 / 1080 ≈ 0.556 and 1024 / 1920 ≈ 0.533.
	/// </summary>
	private void AdjustTouchPoint()
	{
		adjustWidth = refWidth / Screen.width;
		adjustHeight = refHeight / Screen.height;

	}

	/// <summary>
	/// Reads a flag stored as bool.ToString(): only "True" gives true, and any other string gives
	/// false.
	/// </summary>
	bool StrToBool(string str)
	{
		if(str == "True")
		{
			return true;
		}
		return false;
	}

	// ********************************************
	//	ITEM SYSTEM
	// ********************************************

	public void OnItemBox1Clicked()
	{
		// Taps on an empty box are ignored. On page 2 this box holds the left arrow, which goes
		// back to page 1. For an item, the first tap selects it as hotItemName, and a second tap
		// opens its close-up, because hotItemName still names it when DisplayCurrentItem runs.
		if(itemBox1.itemName == "BLANK" || disabledUI)
		{
			return;
		}
		searchSound.Play();
		if(itemBox1.itemName == "LeftArrow")
		{
			itemBoxPage = true;
			hotItemName = "BLANK";
			ClearSelectedItemBox();
			SetScene();
		}
		else
		{
			if(itemBox1.isSelected)
			{
				itemBox1.isSelected = false;
				itemLook = false;
				DisplayCurrentItem();
			}
			else
			{
				ClearSelectedItemBox();
				itemBox1.isSelected = true;
				hotItemName = itemBox1.itemName;
			}
		}
	}

	public void OnItemBox2Clicked()
	{
		// Selects on the first tap and opens the close-up on the second, like box 1. This box
		// never holds an arrow.
		if(itemBox2.itemName == "BLANK" || disabledUI)
		{
			return;
		}
		searchSound.Play();
		if(itemBox2.isSelected)
		{
			itemBox2.isSelected = false;
			itemLook = false;
			DisplayCurrentItem();
		}
		else
		{
			ClearSelectedItemBox();
			itemBox2.isSelected = true;
			hotItemName = itemBox2.itemName;
		}
	}

	public void OnItemBox3Clicked()
	{
		if(itemBox3.itemName == "BLANK" || disabledUI)
		{
			return;
		}
		searchSound.Play();

		if(itemBox3.isSelected)
		{
			itemBox3.isSelected = false;
			itemLook = false;
			DisplayCurrentItem();
		}
		else
		{
			ClearSelectedItemBox();
			itemBox3.isSelected = true;
			hotItemName = itemBox3.itemName;
		}
	}

	public void OnItemBox4Clicked()
	{
		if(itemBox4.itemName == "BLANK" || disabledUI)
		{
			return;
		}
		searchSound.Play();

		if(itemBox4.isSelected)
		{
			itemBox4.isSelected = false;
			itemLook = false;
			DisplayCurrentItem();
		}
		else
		{
			ClearSelectedItemBox();
			itemBox4.isSelected = true;
			hotItemName = itemBox4.itemName;
		}
	}

	public void OnItemBox5Clicked()
	{
		if(itemBox5.itemName == "BLANK" || disabledUI)
		{
			return;
		}
		searchSound.Play();

		if(itemBox5.isSelected)
		{
			itemBox5.isSelected = false;
			itemLook = false;
			DisplayCurrentItem();
		}
		else
		{
			ClearSelectedItemBox();
			itemBox5.isSelected = true;
			hotItemName = itemBox5.itemName;
		}
	}

	public void OnItemBox6Clicked()
	{
		if(itemBox6.itemName == "BLANK" || disabledUI)
		{
			return;
		}
		searchSound.Play();
		
		if(itemBox6.isSelected)
		{
			itemBox6.isSelected = false;
			itemLook = false;
			DisplayCurrentItem();
		}
		else
		{
			ClearSelectedItemBox();
			itemBox6.isSelected = true;
			hotItemName = itemBox6.itemName;
		}
	}

	public void OnItemBox7Clicked()
	{
		// On page 1 with eight or more items, this box holds the right arrow, which switches to
		// page 2. Otherwise it behaves like the other item boxes.
		if(itemBox7.itemName == "BLANK" || disabledUI)
		{
			return;
		}
		searchSound.Play();

		if(itemBox7.itemName == "RightArrow")
		{
			itemBoxPage = false;
			hotItemName = "BLANK";
			ClearSelectedItemBox();
			SetScene();
		}
		else
		{
			if( itemBox7.isSelected)
			{
				itemBox7.isSelected = false;
				itemLook = false;
				DisplayCurrentItem();
			}
			else
			{
				ClearSelectedItemBox();
				itemBox7.isSelected = true;
				hotItemName = itemBox7.itemName;
			}
		}
	}

	/// <summary>
	/// Opens the close-up of the item that was selected and then redraws and saves.
	/// </summary>
	private void DisplayCurrentItem()
	{
		currentItemName  = hotItemName;
		hotItemName = "BLANK";
		itemMode = true;
		SetScene();
		SaveData();
	}

	/// <summary>
	/// Deselects every box and clears hotItemName. It does not redraw.
	/// </summary>
	public void ClearSelectedItemBox()
	{
		itemBox1.isSelected = itemBox2.isSelected = itemBox3.isSelected = itemBox4.isSelected = itemBox5.isSelected = itemBox6.isSelected = itemBox7.isSelected = false;
		hotItemName = "BLANK";
	}
	
	/// <summary>
	/// Fills every slot with blankItem before ListUpOwnItems refills the list.
	/// </summary>
	private void ClearOwnItems()
	{
		for(int i=0;i < ownItem.Length;i++)
		{
			ownItem[i] = blankItem;
		}
	}

	/// <summary>
	/// Collects owned items in the order of the item array. Free slots are found by the name
	/// "BLANK", so blankItem must carry that name; owned items beyond the last slot are left out.
	/// </summary>
	private void ListUpOwnItems()
	{
		ClearOwnItems();
		for(int i=0;i < item.Length; i++)
		{
			if(item[i].itemStatus == OWNED)
			{
				for(int j=0;j < ownItem.Length;j++)
				{
					if(ownItem[j].itemName == "BLANK")
					{
						ownItem[j] = item[i];
						break;
					}
				}
			}
		}
	}

	/// <summary>
	/// Resets all seven boxes to the blank item before DisplayItems fills them.
	/// </summary>
	private void ClearItems()
	{
		itemBox1.itemName = blankItem.itemName;
		itemBox2.itemName = blankItem.itemName;
		itemBox3.itemName = blankItem.itemName;
		itemBox4.itemName = blankItem.itemName;
		itemBox5.itemName = blankItem.itemName;
		itemBox6.itemName = blankItem.itemName;
		itemBox7.itemName = blankItem.itemName;
		itemImage1.sprite = blankItem.itemImageSmall;
		itemImage2.sprite = blankItem.itemImageSmall;
		itemImage3.sprite = blankItem.itemImageSmall;
		itemImage4.sprite = blankItem.itemImageSmall;
		itemImage5.sprite = blankItem.itemImageSmall;
		itemImage6.sprite = blankItem.itemImageSmall;
		itemImage7.sprite = blankItem.itemImageSmall;				
	}

	/// <summary>
	/// Up to seven owned items fill the boxes directly. With eight or more the bar pages: page 1
	/// shows items 0 to 5 and a right arrow, page 2 a left arrow and items 6 to 11. E.g. with 9
	/// items, page 2 shows the arrow, items 6, 7 and 8, then three blanks.
	/// </summary>
	public void DisplayItems()
	{
		ListUpOwnItems();
		ClearItems();
		if(ownItem[7].itemName == "BLANK")
		{
			
			itemBox1.itemName = ownItem[0].itemName;
			itemBox2.itemName = ownItem[1].itemName;
			itemBox3.itemName = ownItem[2].itemName;
			itemBox4.itemName = ownItem[3].itemName;
			itemBox5.itemName = ownItem[4].itemName;
			itemBox6.itemName = ownItem[5].itemName;
			itemBox7.itemName = ownItem[6].itemName;
			itemImage1.sprite = ownItem[0].itemImageSmall;
			itemImage2.sprite = ownItem[1].itemImageSmall;
			itemImage3.sprite = ownItem[2].itemImageSmall;
			itemImage4.sprite = ownItem[3].itemImageSmall;
			itemImage5.sprite = ownItem[4].itemImageSmall;
			itemImage6.sprite = ownItem[5].itemImageSmall;
			itemImage7.sprite = ownItem[6].itemImageSmall;
		}
		else if(itemBoxPage)
		{
			itemBox1.itemName = ownItem[0].itemName;
			itemBox2.itemName = ownItem[1].itemName;
			itemBox3.itemName = ownItem[2].itemName;
			itemBox4.itemName = ownItem[3].itemName;
			itemBox5.itemName = ownItem[4].itemName;
			itemBox6.itemName = ownItem[5].itemName;
			itemBox7.itemName = rightArrow.itemName;
			itemImage1.sprite = ownItem[0].itemImageSmall;
			itemImage2.sprite = ownItem[1].itemImageSmall;
			itemImage3.sprite = ownItem[2].itemImageSmall;
			itemImage4.sprite = ownItem[3].itemImageSmall;
			itemImage5.sprite = ownItem[4].itemImageSmall;
			itemImage6.sprite = ownItem[5].itemImageSmall;
			itemImage7.sprite = rightArrow.itemImageSmall;
		}
		else
		{
			itemBox1.itemName = leftArrow.itemName;
			itemBox2.itemName = ownItem[6].itemName;
			itemBox3.itemName = ownItem[7].itemName;
			itemBox4.itemName = ownItem[8].itemName;
			itemBox5.itemName = ownItem[9].itemName;
			itemBox6.itemName = ownItem[10].itemName;
			itemBox7.itemName = ownItem[11].itemName;
			itemImage1.sprite = leftArrow.itemImageSmall;
			itemImage2.sprite = ownItem[6].itemImageSmall;
			itemImage3.sprite = ownItem[7].itemImageSmall;
			itemImage4.sprite = ownItem[8].itemImageSmall;
			itemImage5.sprite = ownItem[9].itemImageSmall;
			itemImage6.sprite = ownItem[10].itemImageSmall;
			itemImage7.sprite = ownItem[11].itemImageSmall;
		}
	}

	// ********************************************
	//	DATA SETTING
	// ********************************************
	private void SaveItemData(string itemName)
	{
		// Stores the first matching item's status under its own name as the PlayerPrefs key.
		for(int i=0;i <item.Length; i++)
		{
			if(itemName == item[i].itemName)
			{
				PlayerPrefs.SetInt(itemName, item[i].itemStatus);
				break;
			}
		}
	}

	/// <summary>
	/// Reads the status stored under the item's name into every entry with that name. A missing key
	/// gives 0, which is ORIGIN.
	/// </summary>
	private void LoadItemData(string itemName)
	{
		for(int i=0;i <item.Length; i++)
		{
			if(itemName == item[i].itemName)
			{ 
				item[i].itemStatus = PlayerPrefs.GetInt(itemName);
			}
		}
	}
	// ================================
	// INFORMATION SYSTEM
	// ==============================================================
	public void OnInformationButtonClicked()
	{
		// The window opens whenever input is free, and also after the ending even though input
		// stays locked then. Each opening requests a new interstitial, switches to the window
		// music and saves.
		if(disabledUI && !endFlag)
		{
			return;
		}
		searchSound.Play();
		informationMode = true;
		informationStatus = COVER;
		DisplayInformation();
		informationWindow.gameObject.SetActive(true);
		infoBase.SetActive(true);
		SwitchButtons(false);
		RequestInterstitial();
		popBGMSound.Play();
		hiphopSound.Stop();
		bossSound.Stop();
		SaveData();
	}


	/// <summary>
	/// Closes the alert, shows a Maio ad if one is ready, and opens the window on the tips intro
	/// page with the game buttons hidden.
	/// </summary>
	public void ShowTips()
	{
		searchSound.Play();
		ClearAlert();
		if(Maio.CanShow())
		{
			Maio.Show();
		}
		informationMode = true;
		tipsNum = 0;
		informationStatus = TIPS;
		DisplayInformation();
		informationWindow.gameObject.SetActive(true);
		infoBase.SetActive(true);
		SwitchButtons(false);
		SaveData();
	}

	/// <summary>
	/// The shared close area is checked first on every page except how-to, whose pages have to be
	/// tapped through. Closing restores the buttons, or only the information button after the
	/// ending, and shows a loaded interstitial unless the window was showing tips.
	/// </summary>
	private void CheckInformation()
	{
		if(CheckTouchPos(windowClosePos) && informationStatus != HOWTO)
		{
			searchSound.Play();
			if(!endFlag)
			{
				popBGMSound.Stop();
			}
			informationMode = false;
			// After the ending the scene stays locked behind the end card.
			disabledUI = endFlag;
			informationWindow.gameObject.SetActive(false);
			infoBase.SetActive(false);
			tipsNum = -1;
			if(!endFlag)
			{
				SwitchButtons(true);
			}
			else
			{
				informationButton.gameObject.SetActive(true);
			}
			if( interstitial.IsLoaded() && informationStatus != TIPS) 
			{
				interstitial.Show();
			}
			return;
		}

		// The remaining taps are read per page: the cover links to the title scene, the how-to
		// pages, the language choice and an external page opened through Application.OpenURL.
		switch(informationStatus)
		{
			case COVER:
			Debug.Log("INFO");
				if(CheckTouchPos(titlePos))
				{
					searchSound.Play();
					SceneManager.LoadScene("Title");
				}
				else if(CheckTouchPos(howtoPos))
				{
					searchSound.Play();
					howtoPage = 0;
					informationStatus = HOWTO;
					DisplayInformation();
				}
				else if(CheckTouchPos(languagePos))
				{
					searchSound.Play();
					informationStatus = LANGUAGE;
					DisplayInformation();
				}
				else if(CheckTouchPos(morePos))
				{
					searchSound.Play();
		         Application.OpenURL("https://play.google.com/store/apps/dev?id=YOUR_DEVELOPER_ID");
				}
				break;
			case HOWTO:
				if(CheckTouchPos(windowAllPos))
				{
					searchSound.Play();
					// Five how-to pages. A tap on page 4 makes howtoPage 5, which resets it to 0
					// and returns to the cover.
					howtoPage++;
					if(howtoPage >=5)
					{
						howtoPage = 0;
						informationStatus = COVER;
					}
					DisplayInformation();
				}
				break;
			case LANGUAGE:
				if(CheckTouchPos(japanesePos))
				{
					searchSound.Play();
					// The choice is saved at once, and the new language art appears on the next
					// redraw, which happens when the window closes.
					japanMode = true;
					SaveData();
					informationStatus = COVER;
					DisplayInformation();
				}
				else if(CheckTouchPos(englishPos))
				{
					searchSound.Play();
					japanMode = false;
					SaveData();
					informationStatus = COVER;
					DisplayInformation();
				}
				break;
			case TIPS:
				// On the intro page, a tap in the window opens the hint that was chosen when the
				// alert was offered.
				if(tipsNum == 0)
				{
					if(CheckTouchPos(windowClosePos))
					{
						searchSound.Play();
							popBGMSound.Stop();
						informationMode = false;
						disabledUI = false;
						informationWindow.gameObject.SetActive(false);
						infoBase.SetActive(false);
						tipsNum = 0;
						if(!endFlag)
						{
							SwitchButtons(true);
						}
						else
						{
							informationButton.gameObject.SetActive(true);
						}
					}
					else if(CheckTouchPos(windowAllPos))
					{
						searchSound.Play();
						if(tipsNum == 0)
						{
							tipsNum = nowTips;
						}
						DisplayInformation();
					}
				}
				else
				{
					if(CheckTouchPos(windowClosePos))
					{
						popBGMSound.Stop();
						searchSound.Play();
						informationMode = false;
						disabledUI = false;
						informationWindow.gameObject.SetActive(false);
						infoBase.SetActive(false);
						tipsNum = 0;
						if(!endFlag)
						{
							SwitchButtons(true);
						}
						else
						{
							informationButton.gameObject.SetActive(true);
						}
					}
					else if(CheckTouchPos(resultPos))
					{
						// Only hints 2, 6, 7 and 10 have an answer page, reached by adding 100,
						// e.g. hint 6 shows "Tips/TIPS106".
						if(tipsNum == 2 || tipsNum == 6 || tipsNum == 7 || tipsNum == 10)
						{
							searchSound.Play();
							tipsNum = tipsNum+100;
							DisplayInformation();
						}
					}
				}
				break;

		}
	
	}

	/// <summary>
	/// Loads the art for the current page and locks scene input while the window shows. A how-to
	/// page outside 0 to 4 keeps the previous art.
	/// </summary>
	private void DisplayInformation()
	{
		Debug.Log("tipsNum =" + tipsNum);
		disabledUI = true;
		switch(informationStatus)
		{
			case COVER:
				informationSprite.sprite= Resources.Load<Sprite>("ETC/INFOLIST");
				break;
			case HOWTO:
				if(japanMode)
				{
					switch(howtoPage)
					{
						case 0:
							informationSprite.sprite= Resources.Load<Sprite>("ETC/HOW1_J");
							break;
						case 1:
							informationSprite.sprite= Resources.Load<Sprite>("ETC/HOW2_J");
							break;
						case 2:
							informationSprite.sprite= Resources.Load<Sprite>("ETC/HOW3_J");
							break;
						case 3:
							informationSprite.sprite= Resources.Load<Sprite>("ETC/HOW4_J");
							break;
						case 4:
							informationSprite.sprite= Resources.Load<Sprite>("ETC/HOW5_J");
							break;
					}
				}
				else
				{
					switch(howtoPage)
					{
						case 0:
							informationSprite.sprite= Resources.Load<Sprite>("ETC/HOW1");
							break;
						case 1:
							informationSprite.sprite= Resources.Load<Sprite>("ETC/HOW2");
							break;
						case 2:
							informationSprite.sprite= Resources.Load<Sprite>("ETC/HOW3");
							break;
						case 3:
							informationSprite.sprite= Resources.Load<Sprite>("ETC/HOW4");
							break;
						case 4:
							informationSprite.sprite= Resources.Load<Sprite>("ETC/HOW5");
							break;
					}

				}
				break;
			case LANGUAGE:
				informationSprite.sprite= Resources.Load<Sprite>("ETC/SELECTLANGUAGE");
				break;
			case TIPS:
				if(tipsNum == 0)
				{
					informationSprite.sprite= Resources.Load<Sprite>("Tips/TIPS0");
				}
				else
				{
					informationSprite.sprite= Resources.Load<Sprite>("Tips/TIPS" + tipsNum);
				}
				break;
		}

	}


	// ==============================================================

	// ********************************************
	//	DATA SETTING
	// ********************************************
	public void LoadData()
	{
		// A stored chapter of 0 means nothing has been saved yet. In that case the current field
		// values are kept and saved as the starting state, with chapter 1. Otherwise every item,
		// flag, stage, facing and close-up is read back.
		chapterNum = PlayerPrefs.GetInt("CHAPTERNUM", 0);
		japanMode = StrToBool(PlayerPrefs.GetString("JAPANMODE"));
		if(chapterNum == 0)
		{
			chapterNum = 1;
			SaveData();
		}
		else
		{
			LoadItemData("CAMERA");
			LoadItemData("BIRD_O");
			LoadItemData("BIRD_G");
			LoadItemData("BIRD_M");
			LoadItemData("BROKENHAMMER");
			LoadItemData("HAMMER");
			LoadItemData("HEAD");
			LoadItemData("FOOT");
			LoadItemData("DRIVER");
			LoadItemData("DRIVER_HEAD");
			LoadItemData("HANDLE");
			LoadItemData("SCOOP");
			LoadItemData("SCOOP_HEAD");
			LoadItemData("PLATE");
			LoadItemData("SPOON");
			LoadItemData("SWORD");
			LoadItemData("THEKEY");
			LoadItemData("NEKOBOOK");
			circleDoorLock = StrToBool(PlayerPrefs.GetString("CIRCLEDOORLOCK"));
			threeKeyDoorLock = StrToBool(PlayerPrefs.GetString("THREEKEYDOORLOCK"));
			lastDoorLock = StrToBool(PlayerPrefs.GetString("LASTDOORLOCK"));
			cageLock = StrToBool(PlayerPrefs.GetString("CAGELOCK"));
			digSoil = StrToBool(PlayerPrefs.GetString("DIGSOIL"));
			barriLock = StrToBool(PlayerPrefs.GetString("BARRILOCK"));
			jailLock = StrToBool(PlayerPrefs.GetString("JAILLOCK"));
			swordLock = StrToBool(PlayerPrefs.GetString("SWORDLOCK"));
			nekoGimmick = StrToBool(PlayerPrefs.GetString("NEKOGIMMICK"));
			lookHint = StrToBool(PlayerPrefs.GetString("LOOKHINT"));
			clearedFlag = StrToBool(PlayerPrefs.GetString("CLEAREDFLAG"));
			screwL = StrToBool(PlayerPrefs.GetString("SCREWL"));
			screwR = StrToBool(PlayerPrefs.GetString("SCREWR"));
			lastGimmick =  PlayerPrefs.GetInt("LASTGIMMICK");
			directionName = PlayerPrefs.GetString("DIRECTION");
			sceneName = PlayerPrefs.GetString("SCENE");
			chapterNum = PlayerPrefs.GetInt("CHAPTERNUM");
			endFlag = StrToBool(PlayerPrefs.GetString("ENDFLAG"));
			buttonStat = StrToBool(PlayerPrefs.GetString("BUTTONSTAT"));
		}
	}

	/// <summary>
	/// Writes every persisted value, the language included. Other methods call it after most state
	/// changes rather than batching the writes.
	/// </summary>
	public void SaveData()
	{
		SaveItemData("CAMERA");
		SaveItemData("BIRD_O");
		SaveItemData("BIRD_G");
		SaveItemData("BIRD_M");
		SaveItemData("BROKENHAMMER");
		SaveItemData("HAMMER");
		SaveItemData("HEAD");
		SaveItemData("FOOT");
		SaveItemData("DRIVER");
		SaveItemData("DRIVER_HEAD");
		SaveItemData("HANDLE");
		SaveItemData("SCOOP");
		SaveItemData("SCOOP_HEAD");
		SaveItemData("PLATE");
		SaveItemData("SPOON");
		SaveItemData("SWORD");
		SaveItemData("THEKEY");
		SaveItemData("NEKOBOOK");
		PlayerPrefs.SetString("CIRCLEDOORLOCK", circleDoorLock.ToString());
		PlayerPrefs.SetString("THREEKEYDOORLOCK", threeKeyDoorLock.ToString());
		PlayerPrefs.SetString("LASTDOORLOCK", lastDoorLock.ToString());
		PlayerPrefs.SetString("CAGELOCK", cageLock.ToString());
		PlayerPrefs.SetString("DIGSOIL", digSoil.ToString());
		PlayerPrefs.SetString("BARRILOCK", barriLock.ToString());
		PlayerPrefs.SetString("JAILLOCK", jailLock.ToString());
		PlayerPrefs.SetString("SWORDLOCK", swordLock.ToString());
		PlayerPrefs.SetString("NEKOGIMMICK", nekoGimmick.ToString());
		PlayerPrefs.SetString("LOOKHINT", lookHint.ToString());
		PlayerPrefs.SetString("CLEAREDFLAG", clearedFlag.ToString());
		PlayerPrefs.SetString("SCREWL", screwL.ToString());
		PlayerPrefs.SetString("SCREWR", screwR.ToString());
		PlayerPrefs.SetInt("LASTGIMMICK", lastGimmick);
		PlayerPrefs.SetString("DIRECTION", directionName);
		PlayerPrefs.SetString("SCENE", sceneName);
		PlayerPrefs.SetInt("CHAPTERNUM", chapterNum);
		PlayerPrefs.SetString("JAPANMODE", japanMode.ToString());
		PlayerPrefs.SetString("ENDFLAG", endFlag.ToString());
		PlayerPrefs.SetString("BUTTONSTAT", buttonStat.ToString());
	}

	// ==============================================================
	private void SetSound()
	{
		// Binds sounds by index in the order the AudioSource components sit on this object, so
		// that order must match the list below, with at least 28 components.
		AudioSource[] audioSources = GetComponents<AudioSource>();
		airlockSound = audioSources[0];
		bossSound = audioSources[1];
		breakSound = audioSources[2];
		cameraSound = audioSources[3];
		clickSound = audioSources[4];
		doorCloseSound = audioSources[5];
		lockedSound = audioSources[6];
		fallSound = audioSources[7];
		gameOverSound = audioSources[8];
		getSound = audioSources[9];
		hiphopSound = audioSources[10];
		howlSound = audioSources[11];
		howl2Sound = audioSources[12];
		keyChainSound = audioSources[13];
		metallicSound = audioSources[14];
		moveSound = audioSources[15];
		popBGMSound = audioSources[16];
		rockWallSound = audioSources[17];
		sceneChangeSound = audioSources[18];
		screwSound = audioSources[19];
		searchSound = audioSources[20];
		shelfOpenSound = audioSources[21];
		throwSound = audioSources[22];
		unlockSound = audioSources[23];
		unlock2Sound = audioSources[24];
		walkSound = audioSources[25];
		yummySound = audioSources[26];
		sandSound = audioSources[27];
	}

	void SetPos()
	{
		// Boxes are given in the 600 by 1024 reference space that CheckTouchPos maps taps into, so
		// they hold on any screen size. Where boxes overlap, the order of the tests in CheckAction
		// decides which one wins.
		allPos = new TouchPoint(0f, 410f, 600f, 1024f);
		windowClosePos = new TouchPoint(430f, 830f, 850f, 930f);
		titlePos = new TouchPoint(160f, 680f, 300f, 830f);
		howtoPos = new TouchPoint(160f, 530f, 300f, 680f);
		morePos = new TouchPoint(300f, 530f, 440f, 680f);
		languagePos = new TouchPoint(300f, 680f, 440f, 830f);
		windowAllPos = new TouchPoint(60f, 290f, 540f, 930f);
		japanesePos = new TouchPoint(120f, 610f, 480f, 760f);
		englishPos = new TouchPoint(120f, 460f, 480f, 610f);
		resultPos = new TouchPoint(90f, 350f, 300f, 550f);



		circleDoorPos  = new TouchPoint(220f, 650f, 380f, 820f);
		birdPos  = new TouchPoint(130f, 470f, 250f, 590f);
		doorPos  = new TouchPoint(240f, 520f, 360f, 750f);
		leftFloorPos  = new TouchPoint(0f, 440f, 220f, 650f);
		rightFloorPos  = new TouchPoint(380f, 440f, 600f, 650f);
		footPos  = new TouchPoint(310f, 430f, 600f, 600f);
		cameraPos  = new TouchPoint(130f, 580f, 250f, 750f);
		lockPos  = new TouchPoint(320f, 700f, 480f, 840f);
		buttonPos  = new TouchPoint(0f, 660f, 160f, 790f);
		num1Pos  = new TouchPoint(160f, 660f, 265f, 790f);
		num2Pos  = new TouchPoint(265f, 660f, 370f, 790f);
		num3Pos  = new TouchPoint(370f, 660f, 475f, 790f);
		num4Pos  = new TouchPoint(475f, 660f, 580f, 790f);
		scoopPos  = new TouchPoint(420f, 650f, 600f, 800f);
		deskPos  = new TouchPoint(180f, 490f, 420f, 700f);
		wingButtonPos  = new TouchPoint(230f, 410f, 370f, 520f);
		circleDoor2Pos  = new TouchPoint(200f, 600f, 400f, 810f);
		cabinetLPos  = new TouchPoint(185f, 595f, 415f, 695f);
		cabinetRPos  = new TouchPoint(185f, 495f, 415f, 595f);
		soilPos  = new TouchPoint(90f, 450f, 400f, 650f);
		displayPos  = new TouchPoint(420f, 490f, 600f, 700f);
		screwLPos  = new TouchPoint(90f, 665f, 180f, 775f);
		screwRPos  = new TouchPoint(420f, 665f, 510f, 775f);
		ladderPos  = new TouchPoint(80f, 530f, 210f, 1024f);
		birdMPos  = new TouchPoint(110f, 620f, 490f, 1000f);
		jailLockPos  = new TouchPoint(110f, 520f, 490f, 620f);
		plate1Pos  = new TouchPoint(100f, 620f, 200f, 820f);
		plate2Pos  = new TouchPoint(200f, 620f, 300f, 820f);
		plate3Pos  = new TouchPoint(300f, 620f, 400f, 820f);
		plate4Pos  = new TouchPoint(400f, 620f, 500f, 820f);
		putPlatePos  = new TouchPoint(0f, 620f, 600f, 820f);
		doorGPos  = new TouchPoint(100f, 700f, 300f, 860f);
		doorMPos  = new TouchPoint(300f, 700f, 500f, 860f);
		doorOPos  = new TouchPoint(240f, 520f, 360f, 700f);
		bedPos  = new TouchPoint(100f, 460f, 500f, 650f);
		spoonPos  = new TouchPoint(280f, 590f, 470f, 720f);
		dragonDoorPos  = new TouchPoint(200f, 490f, 400f, 820f);
		tomb1Pos  = new TouchPoint(40f, 490f, 170f, 730f);
		tomb2Pos  = new TouchPoint(170f, 490f, 300f, 730f);
		tomb3Pos  = new TouchPoint(300f, 490f, 430f, 730f);
		tomb4Pos  = new TouchPoint(430f, 490f, 560f, 730f);
		swordPos  = new TouchPoint(110f, 730f, 480f, 870f);
		tablePos  = new TouchPoint(120f, 460f, 480f, 640f);
		pud1Pos  = new TouchPoint(0f, 790f, 195f, 940f);
		pud2Pos  = new TouchPoint(195f, 790f, 405f, 940f);
		pud3Pos  = new TouchPoint(405f, 790f, 600f, 940f);
		pud4Pos  = new TouchPoint(0f, 590f, 180f, 790f);
		pud5Pos  = new TouchPoint(180f, 590f, 420f, 790f);
		pud6Pos  = new TouchPoint(420f, 590f, 600f, 790f);
		okeUpPos  = new TouchPoint(120f, 590f, 330f, 900f);
		doorMovePos  = new TouchPoint(135f, 510f, 265f, 650f);
		leftEyePos  = new TouchPoint(120f, 700f, 240f, 820f);
		rightEyePos  = new TouchPoint(360f, 700f, 480f, 820f);
		holePos  = new TouchPoint(150f, 410f, 450f, 510f);
		bookPos  = new TouchPoint(220f, 450f, 440f, 630f);
	}
}
