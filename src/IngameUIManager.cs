using System;
using System.Collections;
using System.Text.RegularExpressions;
using UnityEngine;

public class IngameUIManager : MonoBehaviour
{
    /// <summary>
    /// Open-state flags for panels. Update and the reward coroutines test them in a fixed order to
    /// decide which panel an Escape press or a reward closes. Nothing in this class sets isSetting,
    /// isStageMenu, isBuildHouse, isShop or isUpgrade to true; the code here only clears them after
    /// calling the matching Close method.
    /// </summary>
    public bool isStartNext = false;
    public bool isSetting = false;
    public bool isStageMenu = false;
    public bool isBuildHouse = false;
    public bool isShop = false;
    public bool isUpgrade = false;
    public bool isTip = false;
    public bool isCredit = false;
    public bool isLanguageSetter = false;
    /// <summary>
    /// Set by TipTextSetter when a non-gold tip is shown. CloseGoldHelpInfo reads it and calls
    /// CharacterManager.StartStopCoroutine instead of returning to Home.
    /// </summary>
    public bool isDeathTip = false;
    public bool isSplashOn = false;
    public bool isQuit = false;
    public bool isPromotion = false;
    /// <summary>
    /// True for the length of a reward sequence. RewardCoin and RewardOfferwallCoin set it, and the
    /// ends of Reward and _RewardOfferwallCoin clear it. Close methods that test it skip their
    /// return to Home, so the reward keeps the UI play type.
    /// </summary>
    public bool isReward = false;
    public bool isSavingPage = false;
    public bool isDoubleCoinUI = false;
    public bool isBook = false;
    public bool isPet = false;
    public Transform goldObjectTransform;
    public Transform crystalObjectTransform;
    public CrystalBonus crystalBonus;
    public GameObject doubleObject;
    public CollectionUI collectionUI;
    public GameObject noCoinText;
    public GameObject thanksAdsText;
    public GameObject episode2Object;
    public GameObject beContinueObject;
    public SpriteRenderer rewardRenderer;
    public Sprite[] rewardSprite;
    public GameObject blackScreen;
    public GameObject blackScreen2;
    public GameObject blackScreen3;
    public GameObject blackScreen4;
    /// <summary>
    /// Static flag read by CloseQuit: when it is true the quit popup returns to the Main play type,
    /// otherwise to Home.
    /// </summary>
    public static Boolean isMain = true;
    /// <summary>
    /// Assigned in Awake, so Instance is null until a manager has awoken and then refers to the one
    /// that awoke last.
    /// </summary>
    private static IngameUIManager m_instance;
    public static IngameUIManager Instance { get { return m_instance; } }
    public TextMesh thanksRewardCoinText;
    public TextMesh textObjectId;
    public TextMesh textversionId;
    public Transform stageButton;
    public ObjectBase coinText;
    public ObjectBase bonusCoinText;
    /// <summary>
    /// Index of the item whose info panel is open. CloseItemInfo uses this field, not its argument,
    /// to restore the item icon. The Escape and reward handlers reset it to 0 only after that call.
    /// </summary>
    public int itemInfoNum = 0;
    public Animation gameEndMask;
    public UIDisplayDay dayText;
    public SleepEffectObject sleepEffect;
    public Transform coinUI;
    public Transform gemUI;
    public Transform stageUI;
    public Transform bonusCoinUI;
    public Transform stageBonusUI;
    public Transform background;
    public Transform sun;
    public Transform anvil;
    public Transform digSign;
    public Transform stagePanel;
    public Transform day;
    public Transform tutorial;
    public SpriteRenderer[] stageDisableBlocks;
    public TextMesh[] mapText;
    public Sprite[] stageSprites;
    public Transform mapPointer;
    public TextMesh mapDialogText;
    public GameObject mapDialogObject;
    public Animation mapDialogAnimation;

    // Quick Upgrade
    [Serializable]
    public class QuickInfo
    {
        /// <summary>
        /// Index into upgradeOptions. SetQuickButton rewrites id and price on every call and then
        /// reorders the array by price, so entries move while id keeps naming their option.
        /// </summary>
        public int id;
        public int price;
    }
    /// <summary>
    /// Per-character upgrade rows. checkUpgradeCoin reads indices 0 to 2, so at least three are
    /// expected.
    /// </summary>
    public UIUpgradeContent[] upgradeContents;
    /// <summary>
    /// Row for the crystal-priced change-speed and move-speed upgrades, read by
    /// checkUpgradeCrystal.
    /// </summary>
    public UIUpgradeSpeed upgradeSpeed;
    public Transform[] characterStaminas;
    public Transform quickSummary;
    public Transform itemObject;
    public Transform[] itemTransform;

    public Transform avilAlter;
    public Transform[] celebrateHouses;
    public Transform[] quickStats;
    /// <summary>
    /// Working copy used to sort the quick options by price. It needs at least six entries, and at
    /// least as many as upgradeOptions, because SetQuickButton indexes it by upgradeOptions
    /// position and sorts over indices 0 to 5.
    /// </summary>
    public QuickInfo[] quickInfos;
    public ObjectBase crystalText;
    public UIUpgradeMenu upgradeMenu;
    /// <summary>
    /// Gold affordability of each character's power upgrade (powerOn) and stamina upgrade
    /// (staminaOn). Awake replaces any inspector value with three-element arrays. checkAvilAlter
    /// shows the anvil alert when any of these flags, changeOn or moveOn is true.
    /// </summary>
    public bool[] powerOn;
    public bool[] staminaOn;
    /// <summary>
    /// Crystal affordability of the change-speed and move-speed upgrades, written by
    /// checkUpgradeCrystal.
    /// </summary>
    public bool changeOn;
    public bool moveOn;
    /// <summary>
    /// The six quick-upgrade options. Their index order matters: QuickUpgrade and SetQuickButton
    /// read option k as character k / 2 (integer division). An even k means power and an odd k
    /// means stamina, so option 3 is the second character's stamina.
    /// </summary>
    public UIButtonForUpgradeOption[] upgradeOptions;
    public GameObject achievementButton;
    public GameObject settingsButton;
    public GameObject shopButton;
    public GameObject itemCollectionButton;
    public GameObject quickButton;
    public GameObject petButton;
    public GameObject settings;
    public GameObject shopSupportOn;
    public GameObject shopSupportOff;
    public GameObject purchaseWindow;
    public GameObject StartButton;
    public GameObject LoadingButton;
    public SpriteRenderer quickCharRenderer;
    public SpriteRenderer quickButtonRenderer;
    public Sprite[] quickCharSprites;
    public Sprite[] quickButtonSprites;
    public GameObject rewardCoin;
    public GameObject rewardCrystal;
    public GameObject stageTopUI;
    public GameObject pauseButton;
    public GameObject noAdsText;
    public GameObject tipInfo;
    public GameObject languageSetter;
    public GameObject storyInfo;
    public GameObject review;
    public GameObject restoreButton;
    public GameObject quitPopup;
    public GameObject promotionPage;
    public GameObject savingCoin;
    public GameObject doubleCoin;
    public GameObject adUI;
    public GameObject bookUI;
    public GameObject petUI;

    public SpriteRenderer quickTypeRenderer;
    public Sprite[] quickTypeSprites;

    public TextMesh quickTypeText;
    public TextMesh quickValueText;
    public TextMesh quickPriceText;
    public TextMesh adRewardText;

    public TextMesh exchangeCrystal;
    public Transform quickButtonMask;
    public int lastPoint;
    /// <summary>
    /// Cleared by WaitForSummary once the quick summary has been hidden.
    /// </summary>
    public bool isQuickButtonLock = false;

    /// <summary>
    /// currentOption is the option shown on the quick button. current is its index in
    /// upgradeOptions, from 0 to 5, and upgradedValue is the level printed as LV.n.
    /// </summary>
    public UIButtonForUpgradeOption currentOption;
    public int current = 0, upgradedValue = 0;
    /// <summary>
    /// While true, QuickUpgrade skips everything except the final save. DisableQuickButton sets it
    /// and shows the mask. EnableQuickButton clears it only when the current option is affordable.
    /// </summary>
    public bool isQuickDisabled = false;

    /// <summary>
    /// Indexed by stage number minus one. EnterStage checks the array length before indexing.
    /// </summary>
    public UIStageBonus[] stageBonus;
    public UIStageMenu stageMenu;

    public UIButtonForFeverMode feverButton;

    public Tutorial m_TutorialInstance;
    public CharacterManager m_CharacterInstance;
    public GameManager m_GameManager;

    public SpriteRenderer setNotificationRenderer;
    public Sprite checkSprite;
    public Sprite nonCheckSprite;


    /// <summary>
    /// Set by StartBuildFloor when the house's top floor is built, and cleared at the end of
    /// EnterStage. While it is set, closing the house menu without building does not call MakeHome.
    /// </summary>
    private bool isFinished = false;

    /// <summary>
    /// Only for floors below the top, this is true from the start of IsSetHouseMenu until the build
    /// props have faded back in.
    /// </summary>
    public static bool isBuilding = false;
    public TextMesh stageText;
    public ObjectBase lineText;
    public ObjectBase linePanel;
    public ObjectBase linePanelText;

    public Transform mainScreenUI;
    public GameObject ratingGameObject;
    public UIEndScreen endScreenUI;
    public Animation sunRise;
    public UIHouseMenu houseMenu;
    public GameObject anvilAlert;
    public GameObject buildAlert;
    public SpriteFade anvilObject;
    public SpriteFade stagePanelObject;
    public SpriteFade goDigObject;
    public GameObject[] ballons;
    public UIUnlockedScreen unlockedScreen;
    public UIItemScreen itemScreen;
    public Transform princess;
    /// <summary>
    /// Height profile that Jump samples for progress from 0 to 1. Each sample is multiplied by 0.75
    /// local units.
    /// </summary>
    public AnimationCurve JumpCurve;
    public Transform princessTransform;
    public GameObject characterSet;
    /// <summary>
    /// Characters of the ending set animated by beContinue. They are separate from
    /// CharacterManager's characters.
    /// </summary>
    public Animation[] characters;
    public GameObject characterAlert;
    public GameObject princessAlert;
    public GameObject princessBallon;
    public SpriteRenderer randmarkSpriteRenderer;
    public Sprite[] randmarkSprites;
    public Sprite[] winkSprite;
    public SpriteRenderer lastCharacterRenderer;
    public Animation focusAnimation;
    public GameObject endingObject;

    //ItemInfo
    public bool isItemInfoOpen = false;
    /// <summary>
    /// Item info panels. HideItemInfo touches indices 0 to 2.
    /// </summary>
    public Transform[] itemInfos;

    /// <summary>
    /// Guards for the shop and purchase window, so repeated open or close calls do not replay the
    /// animation or toggle the overlay twice. They are separate from the public isShop flag that
    /// Update tests.
    /// </summary>
    private bool isShopOpen = false;
    private bool isPurchaseOpen = false;

    void Start()
    {
    }

    /// <summary>
    /// Registers the instance and the language listener, allocates the affordability arrays, then
    /// refreshes the upgrade menu and its alerts. The arrays must exist before checkUpgradeCoin
    /// writes powerOn and staminaOn and before checkAvilAlter reads them. checkUpgradeCoin also
    /// dereferences Tutorial.Instance, so that instance must already be set.
    /// </summary>
    private void Awake()
    {
        // OnDestroy removes the handler again, so the static event stops calling a destroyed
        // manager.
        UII18NLabel.OnNotifyLanguageChanged += onChangeLangauge;
        m_instance = this;
        isSplashOn = true;
        powerOn = new Boolean[3];
        staminaOn = new Boolean[3];
        for (int i = 0; i < powerOn.Length; i++)
        {
            powerOn[i] = false;
            staminaOn[i] = false;
        }
        upgradeMenu.SetUI();
        checkUpgradeCoin();
        checkUpgradeCrystal();
        checkAvilAlter();
    }

    void OnDestroy()
    {
        UII18NLabel.OnNotifyLanguageChanged -= onChangeLangauge;
    }

    public void setDoubleImage()
    {
        // Mirrors GameManager.isDoubleCoin onto the badge only at the moment of the call, so
        // callers must call this again when the flag changes.
        doubleObject.SetActive(GameManager.Instance.isDoubleCoin);
    }

    public void setCollectButton()
    {
    }

    /// <summary>
    /// Pulls a string value out of JSON-like text without a parser. It finds the first
    /// "type":"value" pair, ignoring case, and returns the characters after the opening quote up to
    /// the next quote. For type coin and bundle {"coin":"250"} it returns 250. It returns null when
    /// the key is absent, when spaces surround the colon, when the value is unquoted, or when the
    /// value is empty, since [^"]+ needs one character. type is inserted unescaped, so regex
    /// metacharacters in it act as pattern syntax.
    /// </summary>
    public string getField(string type, string bundle)
    {
        Regex regex = new Regex(String.Format("\"{0}\":\"([^\"]+)", type), RegexOptions.IgnoreCase);
        Match match = regex.Match(bundle);
        if (match.Success)
        {
            return match.Groups[1].Value;
        }

        return null;
    }

    /// <summary>
    /// Maps the Escape key to the UI, and does nothing while the tutorial plays. In the UI play
    /// type each press closes one panel. On the Home and Main screens a press opens the quit popup
    /// instead. Other play types, such as Block, ignore the key.
    /// </summary>
    void Update()
    {

        if (!m_TutorialInstance.isPlay)
        {
            if (m_GameManager.currentPlayType == GameManager.PlayType.UI)
            {
                // This chain is skipped while the language setter or the credits are open; the
                // block below handles those, so a settings panel underneath stays open. Only the
                // first true flag in this order is handled per press.
                if (!isLanguageSetter && !isCredit && Input.GetKeyDown(KeyCode.Escape))
                {
                    AudioManager.Instance.PlaySFX(AudioManager.SFXType.ButtonClick);
                    if (isSetting)
                    {
                        // CloseSettings, CloseStage, CloseShop and CloseUpgrade leave these public
                        // flags untouched, so each branch clears its flag after the call.
                        CloseSettings();
                        isSetting = false;
                    }
                    else if (isStageMenu)
                    {
                        CloseStage();
                        isStageMenu = false;
                    }
                    else if (isBuildHouse)
                    {
                        CloseHouseMenu();
                        isBuildHouse = false;
                    }
                    else if (isShop)
                    {
                        CloseShop();
                        isShop = false;
                    }
                    else if (isBook)
                    {
                        CloseBook();
                        isBook = false;
                    }
                    else if (isPet)
                    {
                        ClosePetMenu();
                        isPet = false;
                    }
                    else if (isUpgrade)
                    {
                        CloseUpgrade();
                        isUpgrade = false;
                    }
                    else if (isTip)
                    {
                        CloseGoldHelpInfo();
                        isTip = false;
                    }
                    else if (isItemInfoOpen)
                    {
                        // CloseItemInfo reads itemInfoNum to restore the item icon, so the index
                        // is reset only after that call.
                        CloseItemInfo(itemInfoNum);
                        itemInfoNum = 0;
                        isItemInfoOpen = false;
                    }
                     else if (isQuit)
                    {
                        CloseQuit();                 
                    }
                    else if (isPromotion)
                    {
                        ClosePromotion();
                    }
                    else if (isSavingPage)
                    {
                        CloseSavingCoinPage();
                    }
                    else if (isDoubleCoinUI)
                    {
                        CloseDoubleCoinUI();
					}                  
                }
                // This block acts only when the language setter or the credits are open.
                if ((isLanguageSetter || isCredit) && Input.GetKeyDown(KeyCode.Escape))
                {
                    AudioManager.Instance.PlaySFX(AudioManager.SFXType.ButtonClick);

                    // With both open, the language setter closes first and the credits need
                    // another press.
                    if (isLanguageSetter)
                    {
                        CloseLanguageSetter();
                    }
                    else if (isCredit)
                    {
                        SettingsManager.Instance.CloseCredit();                                               
                    }                     
                }               
            }
            else if (m_GameManager.currentPlayType == GameManager.PlayType.Home || m_GameManager.currentPlayType == GameManager.PlayType.Main)
            {
                // On the home and main screens Escape never closes a panel; it always opens the
                // quit popup.
                if (Input.GetKeyDown(KeyCode.Escape))
                {
                    AudioManager.Instance.PlaySFX(AudioManager.SFXType.ButtonClick);
                    OpenQuit();
                }
            }
        }
    }

    public void SetCoin(int coin)
    {
        // The house menu's disable blocks are refreshed on every gold change, before the text is
        // updated.
        UIHouseMenu.Instance.SetDisableBlock();
        // The total is formatted by GameManager.ChangeCoin, and the EatCoin clip plays on each
        // call even when the amount is unchanged.
        coinText.cachedTextMesh.text = GameManager.ChangeCoin(coin);
        coinText.animation.Play("EatCoin");
    }

    public void SetCrystal(int crystal)
    {
        // Crystals are shown as plain digits, without ChangeCoin formatting.
        crystalText.cachedTextMesh.text = crystal.ToString();
        UIDisplaySavingCoin.Instance.checkSavingGoldUpgradeMask();
    }

    // Promotion
    public void OpenPromotion()
    {
        // The promotion page opens without turning blackScreen on, although ClosePromotion turns
        // it off.
        m_GameManager.currentPlayType = GameManager.PlayType.UI;
        isPromotion = true;
        promotionPage.animation.Play("OpenHurdleInfo");
    }

    public void ClosePromotion()
    {
        blackScreen.SetActive(false);
        promotionPage.animation.Play("CloseHurdleInfo");
        isPromotion = false;
        // During a reward the play type stays UI so the reward sequence keeps input.
        if (!isReward)
        {
            m_GameManager.currentPlayType = GameManager.PlayType.Home;
        }
    }

    // Upgrade Controls
    public void OpenUpgrade()
    {
        // The menu and both affordability checks are recomputed before animating, so prices and
        // alerts match the current gold and crystals.
        m_GameManager.currentPlayType = GameManager.PlayType.UI;
        upgradeMenu.SetUI();        
        checkUpgradeCoin();
        checkUpgradeCrystal();
        checkAvilAlter();
        // Calling Stop before Play restarts the open clip even if the close clip is still running.
        upgradeMenu.animation.Stop();
        upgradeMenu.animation.Play("OpenUpgradeMenu");
        blackScreen.SetActive(true);
    }

    public void checkAvilAlter()
    {

        // The alert shows when at least one of the six gold upgrades or either crystal upgrade is
        // affordable. The flags are only as fresh as the last checkUpgradeCoin and
        // checkUpgradeCrystal calls.
        if (powerOn[0] || powerOn[1] || powerOn[2] || staminaOn[0] || staminaOn[1] || staminaOn[2] || changeOn || moveOn)
        {
            avilAlter.gameObject.SetActive(true);
        }
        else
        {
            avilAlter.gameObject.SetActive(false);
        }
    }

    public void OpenSavingCoinPage()
    {
        blackScreen.SetActive(true);
        savingCoin.animation.Play("SummaryAppear");
        isSavingPage = true;
        // GameManager.savingCoin is pushed to the display before the page is shown.
        // OpenDoubleCoinUI fills the same display with the same value.
        UIDisplaySavingCoin.Instance.SetCoin(GameManager.savingCoin);
        m_GameManager.currentPlayType = GameManager.PlayType.UI;
    }

    public void CloseSavingCoinPage()
    {
        blackScreen.SetActive(false);
        savingCoin.animation.Play("SummaryHide");
        isSavingPage = false;
        // Returns to Home even during a reward. The reward coroutines therefore force UI again
        // after closing panels.
        m_GameManager.currentPlayType = GameManager.PlayType.Home;
    }

    public void OpenDoubleCoinUI()
    {
        blackScreen.SetActive(true);
        doubleCoin.animation.Play("SummaryAppear");
        isDoubleCoinUI = true;
        UIDisplaySavingCoin.Instance.SetCoin(GameManager.savingCoin);
        m_GameManager.currentPlayType = GameManager.PlayType.UI;
    }

    public void CloseDoubleCoinUI()
    {
        blackScreen.SetActive(false);
        doubleCoin.animation.Play("SummaryHide");
        isDoubleCoinUI = false;
        m_GameManager.currentPlayType = GameManager.PlayType.Home;
    }

    public void OpenQuit()
    {
       
        blackScreen.SetActive(true);
        quitPopup.animation.Play("OpenQuit");
        isQuit = true;
        // The switch to UI means the next Escape takes the close path in Update rather than
        // opening the popup again.
        m_GameManager.currentPlayType = GameManager.PlayType.UI;
    }

    public void CloseQuit()
    {
        blackScreen.SetActive(false);
        quitPopup.animation.Play("CloseQuit");
        isQuit = false;
        // The static isMain picks Main or Home. A reward in progress keeps UI.
        if (!isReward)
        {
            if (!isMain)
            {
                m_GameManager.currentPlayType = GameManager.PlayType.Home;
            }
            else
            {
                m_GameManager.currentPlayType = GameManager.PlayType.Main;
            }
        }
    }

    public void OpenReview()
    {
        blackScreen.SetActive(true);
        review.animation.Play("ReviewOpen");
        m_GameManager.currentPlayType = GameManager.PlayType.UI;
    }

    public void CloseReview()
    {
        // Only the closing clip runs; blackScreen and the play type are left as they are.
        review.animation.Play("ReviewClose");
    }

    public void OpenGoldHelpInfo(Boolean gold)
    {
        // With gold true a gold tip is shown. With gold false TipTextSetter shows a death tip and
        // sets isDeathTip.
        isTip = true;
        TipTextSetter(gold);
        tipInfo.animation.Play("TipOpen");
        blackScreen.SetActive(true);
        m_GameManager.currentPlayType = GameManager.PlayType.UI;
    }

    public void CloseGoldHelpInfo()
    {
        isTip = false;
        tipInfo.animation.Play("TipClose");
        blackScreen.SetActive(false);
        // After a death tip, CharacterManager.StartStopCoroutine is called instead of restoring
        // Home.
        if (isDeathTip)
        {
            CharacterManager.Instance.StartStopCoroutine();
        }
        else if (!isReward)
        {
            m_GameManager.currentPlayType = GameManager.PlayType.Home;
        }
    }

    public void TipTextSetter(Boolean gold)
    {
        // Util.Rand(0, 2) picks one of three body blocks. A value outside 0 to 2 matches no case,
        // and the body lines keep their previous text.
        int tipRand = Util.Rand(0, 2);
        if (gold)
        {
            // The title id depends only on gold. Each body line tipTexts[i] receives its block's
            // start id plus i. With three body lines, a gold tip with tipRand 1 uses ids 556, 557
            // and 558.
            LanguageSetter.SetFont(LanguageSetter.Instance.tipTitleText, false).text = I18NTexts.Get(552);
            switch (tipRand)
            {
                case 0:
                    for (int i = 0; i < LanguageSetter.Instance.tipTexts.Length; i++)
                    {
                        LanguageSetter.SetFont(LanguageSetter.Instance.tipTexts[i], false).text = I18NTexts.Get(553 + i);
                    }
                    break;
                case 1:
                    for (int i = 0; i < LanguageSetter.Instance.tipTexts.Length; i++)
                    {
                        LanguageSetter.SetFont(LanguageSetter.Instance.tipTexts[i], false).text = I18NTexts.Get(556 + i);
                    }
                    break;
                case 2:
                    for (int i = 0; i < LanguageSetter.Instance.tipTexts.Length; i++)
                    {
                        LanguageSetter.SetFont(LanguageSetter.Instance.tipTexts[i], false).text = I18NTexts.Get(559 + i);
                    }
                    break;
            }
        }
        else
        {
            // Marks the tip as a death tip for CloseGoldHelpInfo.
            isDeathTip = true;
            LanguageSetter.SetFont(LanguageSetter.Instance.tipTitleText, false).text = I18NTexts.Get(564);
            switch (tipRand)
            {
                case 0:
                    for (int i = 0; i < LanguageSetter.Instance.tipTexts.Length; i++)
                    {
                        LanguageSetter.SetFont(LanguageSetter.Instance.tipTexts[i], false).text = I18NTexts.Get(565 + i);
                    }
                    break;
                case 1:
                    for (int i = 0; i < LanguageSetter.Instance.tipTexts.Length; i++)
                    {
                        LanguageSetter.SetFont(LanguageSetter.Instance.tipTexts[i], false).text = I18NTexts.Get(568 + i);
                    }
                    break;
                case 2:
                    for (int i = 0; i < LanguageSetter.Instance.tipTexts.Length; i++)
                    {
                        LanguageSetter.SetFont(LanguageSetter.Instance.tipTexts[i], false).text = I18NTexts.Get(571 + i);
                    }
                    break;
            }
        }
        //font setting
        if (PlayerPrefs.GetInt("Language", 1) == (int)I18NLanguage.English)
        {
            foreach (TextMesh text in LanguageSetter.Instance.tipTexts)
            {
                text.font = FontHelper.Get(text.GetComponent<FontData>().currentFontType);
            }
        }
        else if (PlayerPrefs.GetInt("Language", 1) == (int)I18NLanguage.German)
        {
            foreach (TextMesh text in LanguageSetter.Instance.tipTexts)
            {
                text.font = FontHelper.Get(text.GetComponent<FontData>().currentFontType);
            }
        }
    }

    /// <summary>
    /// Compares the static gold total with each of the three characters' power and stamina prices.
    /// An affordable upgrade hides its disable block, shows its alert and sets its flag; otherwise
    /// the reverse happens. Equal gold counts as affordable: gold 100 against powerPrice 100 turns
    /// power on. During the tutorial both overlays are hidden and powerOn and staminaOn keep their
    /// earlier values.
    /// </summary>
    public void checkUpgradeCoin()
    {
        if (!Tutorial.Instance.isPlay)
        {

            for (int i = 0; i < 3; i++)
            {
                if (GameManager.gold >= upgradeContents[i].powerPrice)
                {
                    upgradeContents[i].powerDisableBlock.gameObject.SetActive(false);
                    upgradeContents[i].powerUpgradeAlter.gameObject.SetActive(true);

                    powerOn[i] = true;
                }
                else
                {
                    upgradeContents[i].powerDisableBlock.gameObject.SetActive(true);
                    upgradeContents[i].powerUpgradeAlter.gameObject.SetActive(false);

                    powerOn[i] = false;
                }
                if (GameManager.gold >= upgradeContents[i].staminaPrice)
                {
                    upgradeContents[i].staminaDisableBlock.gameObject.SetActive(false);
                    upgradeContents[i].staminaUpgradeAlter.gameObject.SetActive(true);

                    staminaOn[i] = true;
                }
                else
                {
                    upgradeContents[i].staminaDisableBlock.gameObject.SetActive(true);
                    upgradeContents[i].staminaUpgradeAlter.gameObject.SetActive(false);

                    staminaOn[i] = false;
                }
            }
        }
        else
        {
            for (int i = 0; i < 3; i++)
            {
                upgradeContents[i].powerDisableBlock.gameObject.SetActive(false);
                upgradeContents[i].powerUpgradeAlter.gameObject.SetActive(false);

                upgradeContents[i].staminaDisableBlock.gameObject.SetActive(false);
                upgradeContents[i].staminaUpgradeAlter.gameObject.SetActive(false);
            }
        }

        // The anvil alert also uses changeOn and moveOn from the last checkUpgradeCrystal.
        checkAvilAlter();
    }

    public void checkUpgradeCrystal()
    {

        // Same rule as checkUpgradeCoin, applied to the crystal total and without a tutorial
        // exception. This method does not refresh the anvil alert, so callers that need it call
        // checkAvilAlter afterwards.
        if (GameManager.crystal >= upgradeSpeed.changePrice)
        {
            upgradeSpeed.changeSpeedDisable.gameObject.SetActive(false);
            upgradeSpeed.changeAlter.gameObject.SetActive(true);

            changeOn = true;
        }
        else
        {
            upgradeSpeed.changeSpeedDisable.gameObject.SetActive(true);
            upgradeSpeed.changeAlter.gameObject.SetActive(false);

            changeOn = false;
        }

        if (GameManager.crystal >= upgradeSpeed.movePrice)
        {
            upgradeSpeed.moveSpeedDisable.gameObject.SetActive(false);
            upgradeSpeed.moveAlter.gameObject.SetActive(true);

            moveOn = true;
        }
        else
        {
            upgradeSpeed.moveSpeedDisable.gameObject.SetActive(true);
            upgradeSpeed.moveAlter.gameObject.SetActive(false);

            moveOn = false;
        }
    }

    public void PlayStory()
    {
        storyInfo.animation.Play("StoryText");
    }


    public void CloseUpgrade()
    {
        // Always returns to Home and saves, even during a reward.
        m_GameManager.currentPlayType = GameManager.PlayType.Home;
        upgradeMenu.animation.Stop();
        upgradeMenu.animation.Play("CloseUpgradeMenu");
        blackScreen.SetActive(false);
        m_GameManager.SaveData();

        if (powerOn[0] || powerOn[1] || powerOn[2] || staminaOn[0] || staminaOn[1] || staminaOn[2] || moveOn || changeOn)
        {

        }
        else
        {
            // When no upgrade is affordable and no tutorial is running, the gold tip opens only
            // when Util.Rand(0, 10) returns more than 9.
            if (!Tutorial.Instance.isPlay)
            {
                int rand = Util.Rand(0, 10);
                if (rand > 9)
                {
                    OpenGoldHelpInfo(true);
                }
            }
        }
    }
    //Language
    public void OpenLanguageSetter()
    {
        isLanguageSetter = true;
        // Uses the second overlay, blackScreen2, and leaves the play type unchanged. Update
        // handles Escape for this panel before any other.
        blackScreen2.SetActive(true);
        languageSetter.animation.Play("OpenLanguageSetter");
    }

    public void CloseLanguageSetter()
    {
        isLanguageSetter = false;
        blackScreen2.SetActive(false);
        languageSetter.animation.Play("CloseLanguageSetter");
    }

    // Character Properties
    public void ResetProperty()
    {
        // Resets power and stamina of the first three characters to 1, then redraws the menu.
        // Speed and gold are not touched.
        for (int i = 0; i < 3; i++)
        {
            m_CharacterInstance.characters[i].info.power = 1;
            m_CharacterInstance.characters[i].info.stamina = 1;
        }

        upgradeMenu.SetUI();
    }


    public void UpgradeProperty(int charType, int propType)
    {
        // Finds the character whose info.type equals charType. If none matches, id stays 0 and the
        // first character is upgraded.
        int id = 0;
        for (int i = 0; i < m_CharacterInstance.characters.Length; i++)
        {
            if ((int)m_CharacterInstance.characters[i].info.type == charType)
            {
                id = i;
                break;
            }
        }
        // propType 0 is power, 1 stamina and 2 speed. Any other value changes nothing, but the
        // menu is still redrawn and the achievement checks still run. No gold is taken here;
        // QuickUpgrade does that itself.
        switch (propType)
        {
            case 0:
                m_CharacterInstance.characters[id].info.power++;
                break;
            case 1:
                m_CharacterInstance.characters[id].info.stamina++;
                break;
            case 2:
                m_CharacterInstance.characters[id].info.speed++;
                break;
        }
        upgradeMenu.SetUI();
        float[] powers = new float[3];
        float[] staminas = new float[3];
        for (int i = 0; i < 3; i++)
        {
            powers[i] = m_CharacterInstance.characters[i].info.power;
            staminas[i] = m_CharacterInstance.characters[i].info.stamina;
        }
        // The increment fires on every upgrade made while all three characters are at 10 or above,
        // not only on the upgrade that crosses the threshold.
        if (powers[0] >= 10 && powers[1] >= 10 && powers[2] >= 10)
        {
            GameCenterManager.Increment(GameCenterManager.AchievementName.Power10, 1);
        }
        if (staminas[0] >= 10 && staminas[1] >= 10 && staminas[2] >= 10)
        {
            GameCenterManager.Increment(GameCenterManager.AchievementName.Stamina10, 1);
        }
    }

    public void ResetChangeSpeed()
    {
        // Restores changeSpeed to 4, the value UpgradeChangeSpeed then adds to.
        m_CharacterInstance.changeSpeed = 4f;
        upgradeMenu.SetUI();
    }

    public void ResetMoveSpeed()
    {
        // Restores moveSpeed to 30, the value UpgradeMoveSpeed then adds to.
        m_CharacterInstance.moveSpeed = 30;
        upgradeMenu.SetUI();
    }

    public void UpgradeChangeSpeed()
    {
        // Each call adds 0.5, so three upgrades from 4 give 5.5. No crystals are deducted in this
        // method. Crystal affordability is rechecked afterwards.
        m_CharacterInstance.changeSpeed += 0.5f;
        upgradeMenu.SetUI();
        checkUpgradeCrystal();
    }

    public void UpgradeMoveSpeed()
    {
        // Adds 1 per call, so two upgrades from 30 give 32.
        m_CharacterInstance.moveSpeed += 1;
        upgradeMenu.SetUI();
        checkUpgradeCrystal();
    }

    // Quick Button Controls
    public void QuickUpgrade()
    {
        // Buys the quick-button option when gold covers its price, then moves the button to the
        // next option even if nothing was bought. The price is checked before UpgradeProperty
        // changes the level; then gold is deducted and shown and the alerts are recomputed. A
        // disabled button skips all of this, but the save at the end still runs.
        if (!isQuickDisabled)
        {
            AudioManager.Instance.PlaySFX(AudioManager.SFXType.ActiveUpgrade);
            // A current outside 0 to 5 only logs, and currentOption stays the option chosen last.
            switch (current)
            {
                case 0:
                    currentOption = upgradeOptions[0];
                    break;
                case 1:
                    currentOption = upgradeOptions[1];
                    break;
                case 2:
                    currentOption = upgradeOptions[2];
                    break;
                case 3:
                    currentOption = upgradeOptions[3];
                    break;
                case 4:
                    currentOption = upgradeOptions[4];
                    break;
                case 5:
                    currentOption = upgradeOptions[5];
                    break;
                default:
                    Debug.LogWarning("Invalid");
                    break;
            }
            // Equal gold buys: 50 gold against price 50 leaves 0.
            if (currentOption.price <= GameManager.gold)
            {
                UpgradeProperty(currentOption.characterType, currentOption.propertyType);
                GameManager.gold -= currentOption.price;
                SetCoin(GameManager.gold);
                checkUpgradeCoin();
                checkAvilAlter();

            }
            // Reads the level just reached. For current 3 this is the second character's stamina.
            switch (current)
            {
                case 0:
                    upgradedValue = (int)m_CharacterInstance.characters[0].info.power;
                    break;
                case 1:
                    upgradedValue = (int)m_CharacterInstance.characters[0].info.stamina;
                    break;
                case 2:
                    upgradedValue = (int)m_CharacterInstance.characters[1].info.power;
                    break;
                case 3:
                    upgradedValue = (int)m_CharacterInstance.characters[1].info.stamina;
                    break;
                case 4:
                    upgradedValue = (int)m_CharacterInstance.characters[2].info.power;
                    break;
                case 5:
                    upgradedValue = (int)m_CharacterInstance.characters[2].info.stamina;
                    break;
                default:
                    Debug.LogWarning("Invalid");
                    break;
            }
            // SetNextQuick changes current, so PlayQuickStat receives the index of the newly
            // offered option.
            SetNextQuick();
            PlayQuickStat(current);
        }
        GameManager.Instance.SaveData();
    }



    public void SetQuickButton()
    {
        // Picks the option the quick button offers and redraws it. Prices come from each option's
        // GetPrice and are copied into quickInfos with their index. The array is then sorted
        // cheapest first. The cheapest option is offered unless it is already on the button; then
        // the second cheapest is offered, so consecutive calls can alternate between the two
        // cheapest.
        int unaffordableCount = 0;

        // Resets every entry so that stale ids and prices from an earlier, re-ordered call do not
        // survive.
        for (int i = 0; i < quickInfos.Length; i++)
        {
            quickInfos[i].id = i;
            quickInfos[i].price = 0;
        }

        for (int i = 0; i < upgradeOptions.Length; i++)
        {
            upgradeOptions[i].price = upgradeOptions[i].GetPrice(upgradeOptions[i].characterType, upgradeOptions[i].propertyType);
            quickInfos[i].price = upgradeOptions[i].price;
        }

        // Exchange sort over the fixed indices 0 to 5: a later entry moves forward only when it is
        // strictly cheaper. Prices 50, 30, 80, 30, 90, 200 for options 0 to 5 end in the order 1,
        // 3, 0, 2, 4, 5.
        for (int i = 0; i <= 4; i++)
        {
            for (int j = (i + 1); j <= 5; j++)
            {
                if (quickInfos[j].price < quickInfos[i].price)
                {
                    QuickInfo temp = quickInfos[i];
                    quickInfos[i] = quickInfos[j];
                    quickInfos[j] = temp;
                }
            }
        }

        // Counts how many of the first six options cost more than the current gold; a price equal
        // to the gold is affordable.
        for (int i = 0; i < 6; i++)
        {
            if (upgradeOptions[i].price > GameManager.gold)
            {
                unaffordableCount++;
            }
        }

        // Continuing the example, quickId is 1. If current is already 1 the button moves to option
        // 3; otherwise it moves to option 1.
        int quickId = quickInfos[0].id;

        // When the cheapest option is already the one on the button, the next cheapest is offered.
        if (current == quickId)
        {
            current = quickInfos[1].id;
        }
        else
        {
            current = quickId;
        }

        int charType = upgradeOptions[current].characterType;
        int propertyType = upgradeOptions[current].propertyType;

        // The sprite arrays are indexed by property type and character type, so they need an entry
        // for each value that upgradeOptions uses.
        quickTypeRenderer.sprite = quickTypeSprites[propertyType];

        quickCharRenderer.sprite = quickCharSprites[charType];
        quickButtonRenderer.sprite = quickButtonSprites[charType];

        // Selects currentOption and the level to print for the chosen index. The level text itself
        // is written near the end of the method.
        for (int i = 0; i < 1; i++)
        {
            float quickValue = 0;
            switch (current)
            {
                case 0:
                    currentOption = upgradeOptions[0];
                    upgradedValue = (int)m_CharacterInstance.characters[0].info.power;
                    break;
                case 1:
                    currentOption = upgradeOptions[1];
                    upgradedValue = (int)m_CharacterInstance.characters[0].info.stamina;
                    break;
                case 2:
                    currentOption = upgradeOptions[2];
                    upgradedValue = (int)m_CharacterInstance.characters[1].info.power;
                    break;
                case 3:
                    currentOption = upgradeOptions[3];
                    upgradedValue = (int)m_CharacterInstance.characters[1].info.stamina;
                    break;
                case 4:
                    currentOption = upgradeOptions[4];
                    upgradedValue = (int)m_CharacterInstance.characters[2].info.power;
                    break;
                case 5:
                    currentOption = upgradeOptions[5];
                    upgradedValue = (int)m_CharacterInstance.characters[2].info.stamina;
                    break;
                default:
                    Debug.LogWarning("Invalid");
                    break;
            }
            quickValueText.text = "" + (++quickValue);
        }

        // All six options are unaffordable. The button is masked, and a price is computed for the
        // option after current, wrapping 5 to 0, as the level raised to 2.5, times 5, truncated.
        // Level 4 gives 4^2.5 = 32, so 160.
        if (unaffordableCount == 6)
        {
            DisableQuickButton();
            int calcPrice = 0;
            int nextCurrent = (current + 1) % 6;
            switch (nextCurrent)
            {
                case 0:
                    calcPrice = (int)(Mathf.Pow(m_CharacterInstance.characters[0].info.power, 2.5f) *5);
                    break;
                case 1:
                    calcPrice = (int)(Mathf.Pow(m_CharacterInstance.characters[0].info.stamina, 2.5f) *5);
                    break;
                case 2:
                    calcPrice = (int)(Mathf.Pow(m_CharacterInstance.characters[1].info.power, 2.5f) *5);
                    break;
                case 3:
                    calcPrice = (int)(Mathf.Pow(m_CharacterInstance.characters[1].info.stamina, 2.5f) *5);
                    break;
                case 4:
                    calcPrice = (int)(Mathf.Pow(m_CharacterInstance.characters[2].info.power, 2.5f) *5);
                    break;
                case 5:
                    calcPrice = (int)(Mathf.Pow(m_CharacterInstance.characters[2].info.stamina, 2.5f) *5);
                    break;
            }
            quickPriceText.text = GameManager.ChangeCoin(calcPrice);
            // The font size works out to 25 minus the text length: 7 characters give 18, 5 give
            // 20, and 9 give 16.
            quickPriceText.fontSize = 18 + (7 - quickPriceText.text.Length);
        }
        else
        {
            // At least one option is affordable. A button already marked disabled is masked again;
            // unmasking is left to EnableQuickButton.
            if (isQuickDisabled)
            {
                DisableQuickButton();
            }
        }

        quickValueText.text = "LV." + upgradedValue.ToString();

        // The label ends up showing the price of the option on the button, with the same font-size
        // rule.
        quickPriceText.text = GameManager.ChangeCoin(upgradeOptions[current].price);
        quickPriceText.fontSize = 18 + (7 - quickPriceText.text.Length);
    }

    private void SetNextQuick()
    {
        // Hides the character, type and level sprites while the button is recomputed, and shows
        // them again afterwards. isQuickDisabled is true only around the hide and is false when
        // SetQuickButton runs. SetQuickButton therefore masks the button only if all six options
        // are unaffordable.
        isQuickDisabled = true;
        DisableCharAndType();
        isQuickDisabled = false;
        SetQuickButton();
        EnableCharAndType();
    }

    public void PlayQuickStat(int qPosition)
    {
        // Shows the stat popup at qPosition. StopQuickStat, started by name, hides it one second
        // later. Each call schedules its own hide, so an earlier call can hide a popup shown again
        // at the same position.
        quickStats[qPosition].gameObject.SetActive(true);
        quickStats[qPosition].animation.Play("QuickStat");
        StartCoroutine("StopQuickStat", qPosition);
    }

    System.Collections.IEnumerator StopQuickStat(int qPosition)
    {
        yield return new WaitForSeconds(1f);
        quickStats[qPosition].animation.Stop("QuickStat");
        quickStats[qPosition].gameObject.SetActive(false);
    }

    public void DisableQuickButton()
    {
        isQuickDisabled = true;
        quickButtonMask.gameObject.SetActive(true);
    }

    public void EnableQuickButton()
    {
        // Unmasks the button only when gold covers the current option's price; otherwise nothing
        // changes.
        if (upgradeOptions[current].price <= GameManager.gold)
        {
            isQuickDisabled = false;
            quickButtonMask.gameObject.SetActive(false);
        }
    }

    public void DisableCharAndType()
    {
        quickCharRenderer.renderer.enabled = false;
        quickTypeRenderer.renderer.enabled = false;
        quickValueText.renderer.enabled = false;
    }

    public void EnableCharAndType()
    {
        quickCharRenderer.renderer.enabled = true;
        quickTypeRenderer.renderer.enabled = true;
        quickValueText.renderer.enabled = true;
    }

    IEnumerator WaitForSummary()
    {
        // Keeps the quick summary up for three seconds and plays its hide clip. One second later
        // it deactivates the summary and releases isQuickButtonLock.
        yield return new WaitForSeconds(3.0f);
        quickSummary.animation.Play("SummaryHide");
        yield return new WaitForSeconds(1.0f);
        quickSummary.gameObject.SetActive(false);
        isQuickButtonLock = false;
    }

    public void HideQuickButton()
    {
        quickButton.gameObject.SetActive(false);
    }

    public void ShowQuickButton()
    {
        quickButton.gameObject.SetActive(true);
    }

    // Stage Menu Controls
    public void OpenStage()
    {
        // Positions the map on the current stage before opening. GameManager.stage is one-based
        // and indexes stageDisableBlocks at stage minus one.
        m_GameManager.currentPlayType = GameManager.PlayType.UI;

        // The pointer is parented to the grandparent of the stage's disable block and centred on
        // it.
        mapPointer.transform.parent = stageDisableBlocks[GameManager.stage - 1].transform.parent.parent;
        mapPointer.transform.localPosition = Vector3.zero;

        Transform mapTransform = stageDisableBlocks[GameManager.stage - 1].transform.parent.parent.parent.transform;
        Vector3 nowPosition = stageDisableBlocks[GameManager.stage - 1].transform.parent.parent.localPosition;
        // The object one level above is shifted by that node's negated x. A node at local x 12
        // moves the map to x -12, which brings the node to the map's origin.
        mapTransform.localPosition = new Vector2(-nowPosition.x, 0);

        int i;
        // Both halves of mapText get the same label, so mapText needs 2 × maxStages entries: stage
        // 1 writes mapText[0] and mapText[maxStages].
        for (i = 0; i < GameManager.maxStages; i++)
        {
            string dialog = "Stage" + (i + 1) + "\n" + I18NTexts.Get("STAGE_NAME_" + (i + 1));
            mapText[i + GameManager.maxStages].text = dialog;
            mapText[i].text = dialog;
        }

        // Stops a map dialog started by name and hides it, so it does not carry over from an
        // earlier visit.
        StopCoroutine("MapDialogEnable");
        mapDialogObject.SetActive(false);

        stageMenu.animation.Stop();
        stageMenu.animation.Play("OpenStageMenu");
        blackScreen.SetActive(true);
    }

    public void CloseStage()
    {
        stageMenu.animation.Stop();
        stageMenu.animation.Play("CloseStageMenu");
        blackScreen.SetActive(false);

        // The play type returns to Home one second later through Invoke of WaitStageClose. Until
        // then it keeps its current value. During a reward no return is scheduled.
        if (!isReward)
        {
            Invoke("WaitStageClose", 1f);
        }
    }

    public void WaitStageClose()
    {
        GameManager.Instance.currentPlayType = GameManager.PlayType.Home;
    }

    public void SelectStage(int stage)
    {
        StartCoroutine("ChangeStage", stage);
    }

    IEnumerator ChangeStage(int stage)
    {
        // Switches to another stage behind a short fade, and input is blocked first. After half a
        // second, with the mask covering the screen, the stage number and its saved floor count
        // are applied. The house, menus, items, theme, object positions and stage label are then
        // rebuilt. Half a second later Home is restored and the game is saved.
        m_GameManager.currentPlayType = GameManager.PlayType.Block;
        AudioManager.Instance.PlaySFX(AudioManager.SFXType.ButtonClick);
        // CloseStage also schedules WaitStageClose one second later, which sets Home as well.
        Instance.CloseStage();
        gameEndMask.Stop();
        gameEndMask.Play("QuickFadeInOut");
        yield return new WaitForSeconds(0.5f);
        GameManager.stage = stage;
        // stageFloors is indexed by stage minus one and holds that stage's saved floor count.
        int floor = (int)GameManager.stageFloors[stage - 1];
        m_GameManager.SetFloor(floor);
        HouseManager.Instance.MakeHouse(stage, floor, false);
        SetHouseMenu();
        SetPanel();
        HideItem();
        HideItemInfo();
        SetItem();
        ThemeManager.Instance.Set();
        MainObjectManager.instance.setObjectsPosition(true);       
        SetStage();
        yield return new WaitForSeconds(0.5f);
        Instance.isStageMenu = false;
        m_GameManager.currentPlayType = GameManager.PlayType.Home;
        gameEndMask.Stop();
        m_GameManager.SaveData();
    }

    public void SetFeverButton(bool isFever, CharacterObject co = null)
    {
        feverButton.Set(isFever, co);
    }

    public void onChangeLangauge()
    {
        // resize stage name
        if (stageText != null)
        {
            SetStage();
        }
    }


    public void SetStage()
    {
        // Sets the stage name and picks a font size per language and stage, falling back to 20.
        // English gives stage 10 a size of 13 and stages 6, 7, 8 and 11 a size of 15; Portuguese
        // uses the same sizes. Russian gives stages 8 and 10 a size of 17. Korean changes only
        // stage 11, to 15. Turkish gives stage 10 a size of 13 and stage 8 a size of 17, and
        // German changes only stage 10, to 13.
        stageText.text = I18NTexts.Get("STAGE_NAME_" + GameManager.stage);
        switch (SettingsManager.LanguageType)
        {
            case I18NLanguage.English:
                if (GameManager.stage == 10)
                {
                    stageText.fontSize = 13;
                }
                else if (GameManager.stage == 11 || GameManager.stage == 8 || GameManager.stage == 7 || GameManager.stage == 6)
                {
                    stageText.fontSize = 15;
                }
                else
                {
                    stageText.fontSize = 20;
                }
                break;
            case I18NLanguage.German:
                if (GameManager.stage == 10)
                {
                    stageText.fontSize = 13;
                }
                else
                {
                    stageText.fontSize = 20;
                }
                break;
            case I18NLanguage.Russian:
                if (GameManager.stage == 10 || GameManager.stage == 8)
                {
                    stageText.fontSize = 17;
                }
                else
                {
                    stageText.fontSize = 20;
                }
                break;
            case I18NLanguage.Korean:
                if (GameManager.stage == 11)
                {
                    stageText.fontSize = 15;
                }
                else
                {
                    stageText.fontSize = 20;
                }
                break;
            case I18NLanguage.Turkish:
                if (GameManager.stage == 10)
                {
                    stageText.fontSize = 13;
                }
                else if (GameManager.stage == 8)
                {
                    stageText.fontSize = 17;
                }
                else
                {
                    stageText.fontSize = 20;
                }
                break;
            case I18NLanguage.Portuguese:
                switch (GameManager.stage)
                {
                    case 11:
                        stageText.fontSize = 15;
                        break;
                    case 10:
                        stageText.fontSize = 13;
                        break;
                    case 6:
                    case 7:
                    case 8:
                        stageText.fontSize = 15;
                        break;
                    default:
                        stageText.fontSize = 20;
                        break;
                }
                break;
            default:
                stageText.fontSize = 20;
                break;
        }
    }
    public void SetLine(int line, bool isActive)
    {
        // Shows or hides the line label and panel with the text Line n. During the tutorial the
        // call is ignored and the labels stay as they were.
        if (!m_TutorialInstance.isPlay)
        {
            if (isActive)
            {
                lineText.cachedRenderer.enabled = true;
                lineText.cachedTextMesh.text = "Line " + line;
                linePanel.cachedTransform.gameObject.SetActive(true);
                linePanelText.cachedRenderer.enabled = true;
                linePanelText.cachedTextMesh.text = "Line " + line;
            }
            else
            {
                lineText.cachedRenderer.enabled = false;
                linePanel.cachedTransform.gameObject.SetActive(false);
                linePanelText.cachedRenderer.enabled = false;
            }
        }
    }

    // House Controls

    public void OpenHouseMenu()
    {
        // The menu is filled before its disable blocks are set and the open clip starts.
        SetHouseMenu();

        AudioManager.Instance.PlaySFX(AudioManager.SFXType.BuildOpenButton);
        GameManager.Instance.currentPlayType = GameManager.PlayType.UI;
        houseMenu.SetDisableBlock();
        houseMenu.animation.Play("OpenHouseMenu");
        blackScreen.SetActive(true);
    }

    public void CloseHouseMenu(bool isBuild = false, bool notShowReview = false)
    {

        // The play type starts at Block. With notShowReview true it becomes UI. After building the
        // top floor (currentFloor equal to maxFloors) it stays Block, the state IsFinished also
        // uses. After building a lower floor, or after closing without building while the stage is
        // unfinished, MakeHome sets Home and may open the review popup. During a reward it remains
        // Block.
        m_GameManager.currentPlayType = GameManager.PlayType.Block;
        isBuildHouse = false;
        houseMenu.animation.Play("CloseHouseMenu");
        blackScreen.SetActive(false);

        if (notShowReview == false)
        {
            if (isBuild && GameManager.currentFloor == GameManager.maxFloors)
            {
            }
            else if (isBuild)
            {
                if (!isReward)
                {
                    MakeHome();
                }
            }
            else if (!isFinished && !isReward)
            {
                MakeHome();
            }

        }
        else
        {
            m_GameManager.currentPlayType = GameManager.PlayType.UI;
        }
    }

    public void MakeHome()
    {
        // Returns to Home. The review popup opens when the player is on stage 2 with nextFloor 5
        // and the Review preference is 0; an unset preference also reads as 0.
        m_GameManager.currentPlayType = GameManager.PlayType.Home;

        if (PlayerPrefs.GetInt("Review") == 0 && GameManager.stage == 2 && GameManager.nextFloor == 5)
        {
            OpenReview();
        }
    }


    public void showReview()
    {
            // Opens the review popup on any stage while the Review preference is still 0 or unset.
            if (PlayerPrefs.GetInt("Review") == 0)
            {
                OpenReview();
            }
    }

    public void SetHouseMenu()
    {
        houseMenu.Set();
    }

    public void SetPanel()
    {
        // Hides the stage panel once the current floor equals the floor limit.
        if (GameManager.currentFloor == GameManager.maxFloors)
        {
            stagePanel.gameObject.SetActive(false);
        }
        else
        {
            stagePanel.gameObject.SetActive(true);
        }
    }

    public void BackgroundRise()
    {
        // Hides the sun while the background clip plays. EnterStage turns the sun back on after
        // 1.5 s.
        sun.gameObject.SetActive(false);
        background.animation.Play("BackgroundRise");
    }

    public void StartBuildFloor(int targetFloor)
    {
        // If targetFloor is the house's top floor, isFinished is set and the props stay visible.
        // Otherwise the balloons and alerts are hidden and the anvil, panel and dig-sign props
        // fade out for the build.
        if (targetFloor == HouseManager.Instance.currentHouse.MaxFloor)
        {
            isFinished = true;
		}
        else
        {
            for (int i = 0; i < ballons.Length; i ++)
            {
                ballons[i].SetActive(false);
            }
            anvilObject.playFade(false);
            stagePanelObject.playFade(false);
            anvilAlert.SetActive(false);
            buildAlert.SetActive(false);
            goDigObject.playFade(false);
        }
        // SetFloor runs before CloseHouseMenu, which reads GameManager.currentFloor to choose the
        // play type.
        m_GameManager.SetFloor(targetFloor);
        CloseHouseMenu(true, false);
        // Both coroutines receive isFinished as it is now. The house plays its floor animation
        // after they are started.
        StartCoroutine("IsSetHouseMenu", isFinished);
        StartCoroutine("IsFinished", isFinished);
        HouseManager.Instance.currentHouse.PlayBuildFloor(targetFloor);

        //튜토리얼 보너스 진행
        if (m_TutorialInstance.isPlay && !m_TutorialInstance.isFirstBonusInfo)
        {
            m_TutorialInstance.PlayBonusTutorial();
        }

    }

    /// <summary>
    /// The parameter hides the field of the same name, so the value captured at start is used
    /// throughout. For a lower floor: isBuilding is set and the menu refreshes after one second.
    /// After 1.5 s more the props fade back in, and after another second the disable blocks, music
    /// volume, balloons and alerts return and isBuilding clears. For the top floor only the alert
    /// hiding and menu refresh happen.
    /// </summary>
    IEnumerator IsSetHouseMenu(bool isFinished)
    {
        if (!isFinished)
        {
            isBuilding = true;
        }
        UIHouseMenu.Instance.buildAlert.SetActive(false);
        yield return new WaitForSeconds(1f);
        SetHouseMenu();
        yield return new WaitForSeconds(1.5f);
        if (!isFinished)
        {
            anvilObject.playFade(true);
            stagePanelObject.playFade(true);
            goDigObject.playFade(true);
            yield return new WaitForSeconds(1f);
            UIHouseMenu.Instance.SetDisableBlock();

            AudioManager.Instance.fadeBGM(0.7f);
            for (int i = 0; i < ballons.Length; i++)
            {
                ballons[i].SetActive(true);
            }
            anvilAlert.SetActive(true);
            buildAlert.SetActive(true);
            isBuilding = false;
        }
    }

    IEnumerator IsFinished(bool isFinished)
    {
        // Does nothing unless the top floor was just built. In that case it blocks input, stops
        // the characters wandering, lines them up at x 0.768, 0 and -0.768 with reset images,
        // hides banner, coins and most of the HUD, and pushes the coin and stage-bonus UI to z 10.
        // EnterStage later puts them back at z 0.
        if (isFinished)
        {
            m_GameManager.currentPlayType = GameManager.PlayType.Block;
            m_CharacterInstance.isMoveAround = false;
            m_CharacterInstance.characters[0].cachedTransform.localPosition = new Vector3(0.768f, 0f, 0f);
            m_CharacterInstance.characters[1].cachedTransform.localPosition = new Vector3(0f, 0f, 0f);
            m_CharacterInstance.characters[2].cachedTransform.localPosition = new Vector3(-0.768f, 0f, 0f);
            
            for (int i = 0; i < 3; i++)
            {
                m_CharacterInstance.characters[i].speechBubble.SetActive(false);
                m_CharacterInstance.characters[i].characterImage.animation.Stop();
                m_CharacterInstance.characters[i].characterImage.transform.eulerAngles = Vector3.zero;
                m_CharacterInstance.characters[i].characterImage.transform.localScale = Vector3.one;
            }
            
            
            m_GameManager.ShowBanner(false);
            CoinManager.Instance.HideCoins();
            day.gameObject.SetActive(false);
            digSign.gameObject.SetActive(false);
            anvil.gameObject.SetActive(false);
            sun.gameObject.SetActive(false);

            stageText.gameObject.SetActive(false);
            gemUI.gameObject.SetActive(false);
            stageUI.gameObject.SetActive(false);
            bonusCoinUI.gameObject.SetActive(false);
            settingsButton.SetActive(false);
            itemCollectionButton.SetActive(false);
            petButton.SetActive(false);
            shopButton.SetActive(false);

            HideQuickButton();
            HideItemInfo();
            HideBonusCoinStore();
            HideAchievement();
            SetPanel();

            coinUI.transform.position = new Vector3(coinUI.transform.position.x, coinUI.transform.position.y, 10f);
            stageBonusUI.transform.localPosition = new Vector3(stageBonusUI.transform.localPosition.x, stageBonusUI.transform.localPosition.y, 10f);

            HideCharacterStaminas();

            CharacterManager.Instance.transform.localPosition = new Vector3(-4.7f, -3.8f, 0f);
            yield return new WaitForSeconds(2f);
            // After two seconds the scene is chosen by stage. Stages below 4 get Celebrate and
            // stage 4 gets SavePrincess. Stages up to maxStages minus one get
            // buildCompleteRandmark, and maxStages or beyond gets beContinue.
            if (GameManager.stage < 4)
            {
                StartCoroutine("Celebrate");
            }
            else if (GameManager.stage == 4)
            {
                StartCoroutine("SavePrincess");
            }
            else if (GameManager.stage < GameManager.maxStages)
            {
                StartCoroutine("buildCompleteRandmark");
            }
            else if (GameManager.stage >= GameManager.maxStages)
            {
                StartCoroutine("beContinue");
            }
        }
    }

    IEnumerator Celebrate()
    {
        // Completion scene for stages 1 to 3. The stage is marked in unlockedStages and saved
        // before any animation.
        GameManager.unlockedStages[GameManager.stage - 1] = true;
        GameManager.unlockedStage = GameManager.stage;
        GameManager.Instance.SaveData();
        // Util.Rand(0, 2) picks the character on top, and the other two take the sides. Top 0 puts
        // characters 1 and 2 on the sides, top 1 puts 0 and 2, and top 2 puts 0 and 1.
        int top = Util.Rand(0, 2);
        int left = -1, right = -1;
        switch (top)
        {
            case 0:
                left = 1;
                right = 2;
                break;
            case 1:
                left = 0;
                right = 2;
                break;
            case 2:
                left = 0;
                right = 1;
                break;
            default:
                Debug.LogWarning("Invalid");
                break;
        }
        // Stage 1 uses the celebrateReady sprites and stages 2 and 3 use celebrateReadyHat, each
        // with its own house in celebrateHouses. Any other stage changes neither.
        for (int i = 0; i < 3; i++)
        {
            switch (GameManager.stage)
            {
                case 1:
                    m_CharacterInstance.characters[i].characterImage.cachedSpriteRenderer.sprite = m_CharacterInstance.celebrateReady[i];
                    celebrateHouses[0].gameObject.SetActive(true);
                    break;
                case 2:
                    m_CharacterInstance.characters[i].characterImage.cachedSpriteRenderer.sprite = m_CharacterInstance.celebrateReadyHat[i];
                    celebrateHouses[1].gameObject.SetActive(true);
                    break;
                case 3:
                    m_CharacterInstance.characters[i].characterImage.cachedSpriteRenderer.sprite = m_CharacterInstance.celebrateReadyHat[i];
                    celebrateHouses[2].gameObject.SetActive(true);
                    break;
                default:
                    break;
				
            }
			
        }
		
        AudioManager.Instance.fadeBGM(0.1f);
        // The three rise half a second apart: left at x -0.6 tilted 12 degrees, right at x 0.6
        // tilted -12, then top at x 0 and slightly higher.
        m_CharacterInstance.transform.localPosition = new Vector3(0f, -3.8f, 0f);
        m_CharacterInstance.characters[left].transform.localPosition = new Vector3(-0.6f, 4.25f, 0f);
        m_CharacterInstance.characters[left].transform.eulerAngles = new Vector3(0f, 0f, 12f);
        m_CharacterInstance.characters[left].characterImage.animation.Play("CharacterRise");
		
        yield return new WaitForSeconds(0.5f);
        m_CharacterInstance.characters[right].transform.localPosition = new Vector3(0.6f, 4.25f, 0f);
        m_CharacterInstance.characters[right].transform.eulerAngles = new Vector3(0f, 0f, -12f);
        m_CharacterInstance.characters[right].characterImage.animation.Play("CharacterRise");
        AudioManager.Instance.PlaySFX(AudioManager.SFXType.BuildComplete);
        yield return new WaitForSeconds(0.5f);
        m_CharacterInstance.characters[top].transform.localPosition = new Vector3(0f, 4.35f, 0f);
        m_CharacterInstance.characters[top].characterImage.animation.Play("CharacterRise");
		
        yield return new WaitForSeconds(0.5f);
        HideItem();
        for (int i = 0; i < 3; i++)
        {
            m_CharacterInstance.characters[i].cachedSpriteAnimation.Play(CharacterAnimation.AnimationState.Jump);
        }
        yield return new WaitForSeconds(0.75f);
        m_CharacterInstance.characters[top].characterImage.animation.Play("Celebrate");
		
        // Hands over to StageUnlocked, started by name, with the next stage number.
        StartCoroutine("StageUnlocked", GameManager.stage + 1);
    }

    IEnumerator StageUnlocked(int unlockedStage)
    {
        AudioManager.Instance.fadeBGM(0.1f);
        // unlockedStage is the stage just opened, one more than the completed one. Finishing stage
        // 2 passes 3, which marks unlockedStages[1] and sets GameManager.unlockedStage to 2. These
        // values are saved before the 2.5 s wait.
        GameManager.unlockedStages[unlockedStage - 2] = true;
        GameManager.unlockedStage = unlockedStage - 1;
        SetStageMenuDisableBlock();
        GameManager.Instance.SaveData();
        yield return new WaitForSeconds(2.5f);
        itemScreen.Set();

        // Numbers 2 to 11 each send an achievement and an analytics event; other numbers send
        // neither.
        switch (unlockedStage)
        {
            case 2:
                GameCenterManager.Increment(GameCenterManager.AchievementName.SuperHelmet, 1);
                AnalyzeManager.retention(AnalyzeManager.CategoryType.GamePlay, AnalyzeManager.ActionType.stageUnlockDesert);
                break;
            case 3:
                GameCenterManager.Increment(GameCenterManager.AchievementName.GenieHand, 1);
                AnalyzeManager.retention(AnalyzeManager.CategoryType.GamePlay, AnalyzeManager.ActionType.stageUnlockIce);
                break;
            case 4:
                GameCenterManager.Increment(GameCenterManager.AchievementName.SuperBoots, 1);
                AnalyzeManager.retention(AnalyzeManager.CategoryType.GamePlay, AnalyzeManager.ActionType.stageUnlockVolcano);
                break;
            case 5:
                GameCenterManager.Increment(GameCenterManager.AchievementName.RingOfPrincess, 1);
                AnalyzeManager.retention(AnalyzeManager.CategoryType.GamePlay, AnalyzeManager.ActionType.stageUnlockSphinx);
                break;
            case 6:
                GameCenterManager.Increment(GameCenterManager.AchievementName.EyeOfLa, 1);
                AnalyzeManager.retention(AnalyzeManager.CategoryType.GamePlay, AnalyzeManager.ActionType.stageUnlockColosseum);
                break;
            case 7:
                GameCenterManager.Increment(GameCenterManager.AchievementName.SwordOfGladiator, 1);
                AnalyzeManager.retention(AnalyzeManager.CategoryType.GamePlay, AnalyzeManager.ActionType.stageUnlockOperaHouse);
                break;
            case 8:
                GameCenterManager.Increment(GameCenterManager.AchievementName.OperaHouse, 1);
                AnalyzeManager.retention(AnalyzeManager.CategoryType.GamePlay, AnalyzeManager.ActionType.stageUnlockEiffelTower);
                break;
            case 9:
                GameCenterManager.Increment(GameCenterManager.AchievementName.EiffelTower, 1);
                AnalyzeManager.retention(AnalyzeManager.CategoryType.GamePlay, AnalyzeManager.ActionType.stageUnlockMerlion);
                break;
            case 10:
                GameCenterManager.Increment(GameCenterManager.AchievementName.Merlion, 1);
                AnalyzeManager.retention(AnalyzeManager.CategoryType.GamePlay, AnalyzeManager.ActionType.stageUnlockStatueOfLiberty);
                break;
            case 11:
                GameCenterManager.Increment(GameCenterManager.AchievementName.StatueOfLiberty, 1);
                AnalyzeManager.retention(AnalyzeManager.CategoryType.GamePlay, AnalyzeManager.ActionType.stageUnlockSpace);
                break;
        }

        AudioManager.Instance.PlaySFX(AudioManager.SFXType.SpecialEquip);
        // Only the number 11 gives a reward: 30 crystals, saved as soon as they are added.
        switch (unlockedStage)
        {
            default:
                break;
            case 11:
                rewardCrystal.SetActive(true);
                rewardRenderer.sprite = rewardSprite[1];
                yield return new WaitForSeconds(0.5f);
                rewardCrystal.animation.Play("RewardCoin");
                yield return new WaitForSeconds(1.1f);
                AudioManager.Instance.PlaySFX(AudioManager.SFXType.TouchCrystalMulti);
                GameManager.crystal += 30;
                SetCrystal(GameManager.crystal);
                Instance.checkAvilAlter();
                GameManager.Instance.SaveData();
                yield return new WaitForSeconds(0.2f);
                rewardCrystal.SetActive(false);
                break;
        }


        // Three seconds later the mask fades in. After two more seconds the unlocked screen opens
        // and the play type becomes UI.
        yield return new WaitForSeconds(3f);
        gameEndMask.Play("alphaOn2.0");
        yield return new WaitForSeconds(2f);
        itemScreen.gameObject.SetActive(false);
        OpenUnlockedMenu(unlockedStage);
        m_GameManager.currentPlayType = GameManager.PlayType.UI;
        foreach (Transform house in celebrateHouses)
        {
            house.gameObject.SetActive(false);
        }

        for (int i = 0; i < 3; i++)
        {
            m_CharacterInstance.characters[i].cachedSpriteAnimation.Stop(CharacterAnimation.AnimationState.Jump);
            m_CharacterInstance.characters[i].characterImage.animation.Stop();
            // The character images are reset to sorting layer 2, order 0 and a zero offset.
            m_CharacterInstance.characters[i].characterImage.cachedSpriteRenderer.sortingLayerID = 2;
            m_CharacterInstance.characters[i].characterImage.cachedSpriteRenderer.sortingOrder = 0;
            m_CharacterInstance.characters[i].characterImage.transform.localPosition = Vector3.zero;
        }
        DisplayCharacterStaminas();

        // World positions are used here: the group goes to x -5 and the characters sit 0.768 apart
        // around it. They stay inactive until EnterStage shows them again.
        m_CharacterInstance.transform.position = new Vector3(-5f, 0f, 0f);
        m_CharacterInstance.characters[0].transform.position = new Vector3(-4.232f, 0f, 0f);
        m_CharacterInstance.characters[1].transform.position = new Vector3(-5f, 0f, 0f);
        m_CharacterInstance.characters[2].transform.position = new Vector3(-5.768f, 0f, 0f);
        for (int i = 0; i < 3; i++)
        {
            m_CharacterInstance.characters[i].characterImage.transform.eulerAngles = Vector3.zero;
            m_CharacterInstance.characters[i].gameObject.SetActive(false);
        }
    }

    public void OpenUnlockedMenu(int stage)
    {
        unlockedScreen.Set(stage);
        unlockedScreen.gameObject.SetActive(true);
    }


    IEnumerator beContinue()
    {
        // Final scene, used when the completed stage is at or past maxStages. It sets
        // GameManager.realEnd, sends the last achievement and the ending analytics event, and
        // plays the victory walk with the play characters. It then fades to the ending set, where
        // characters and princess move with Move, Jump and Down, switch sprites and bubbles, and
        // flip scale. The ending image and music follow, and scene 0 is reloaded.
        GameManager.realEnd = true;
        GameCenterManager.Increment(GameCenterManager.AchievementName.StatueOfLiberty, 1);
        AnalyzeManager.retention(AnalyzeManager.CategoryType.GamePlay, AnalyzeManager.ActionType.ending);
        m_GameManager.ShowBanner(false);
        m_CharacterInstance.transform.localPosition = new Vector3(0.768f, -3.85f, 0f);
        for (int i = 0; i < 3; i++)
        {
            m_CharacterInstance.characters[i].gameObject.SetActive(false);
        }
        HideItem();
        AudioManager.Instance.fadeBGM(0.1f);
        AudioManager.Instance.PlaySFX(AudioManager.SFXType.BuildComplete);

        // The play characters are shown again with their sprite animation stopped. They then walk
        // in together with the group's VictoryWalkIn clip.
        for (int i = 0; i < 3; i++)
        {
            m_CharacterInstance.characters[i].gameObject.SetActive(true);
            m_CharacterInstance.characters[i].cachedSpriteAnimation.Stop(CharacterAnimation.AnimationState.Stop);
        }

        HideCharacterStaminas();

        for (int i = 0; i < m_CharacterInstance.characters.Length; i++)
        {
            m_CharacterInstance.characters[i].characterImage.animation.Play("WalkIn");
        }
        m_CharacterInstance.animation.Play("VictoryWalkIn");

        yield return new WaitForSeconds(1f);

        for (int i = 0; i < 3; i++)
        {
            m_CharacterInstance.characters[i].characterImage.animation.Stop("WalkIn");
            m_CharacterInstance.characters[i].characterImage.transform.eulerAngles = Vector3.zero;
            m_CharacterInstance.characters[i].cachedSpriteAnimation.Play(CharacterAnimation.AnimationState.Jump);
        }
        m_CharacterInstance.animation.Play("Victory");

        yield return new WaitForSeconds(2f);

        gameEndMask.Play("alphaOn2.0");

        yield return new WaitForSeconds(2f);

        AudioManager.Instance.fadeBGM(0.7f);

        for (int i = 0; i < 3; i++)
        {
            m_CharacterInstance.characters[i].cachedGameObject.SetActive(false);
        }

        gameEndMask.Play("alphaOff2.0");
        beContinueObject.SetActive(true);

        yield return new WaitForSeconds(1);

        for (int i = 0; i < characters.Length; i++)
        {
            characters[i].Play("WalkIn");
        }

        // yield return on StartCoroutine waits for the move to finish. Calls made without yield
        // below run alongside the following steps.
        yield return StartCoroutine(Move(characterSet.transform, new Vector3(0.093f, -0.731f, 0), 1.5f));

        for (int i = 0; i < characters.Length; ++i)
        {
            characters[i].Stop();
            characters[i].transform.eulerAngles = Vector3.zero;
        }

        yield return StartCoroutine(Move(princessTransform, new Vector3(-0.4518f, -0.731f, 0), 0.8f));
        princessTransform.animation.Stop();
        princessTransform.eulerAngles = Vector3.zero;
        yield return new WaitForSeconds(0.1f);
        characterAlert.SetActive(true);
        yield return new WaitForSeconds(0.7f);

        // A negative x scale mirrors a character, and a scale of 1 turns it back.
        characters[2].transform.localScale = new Vector2(-1f, 1f);
        characterAlert.SetActive(false);
        yield return new WaitForSeconds(0.6f);
        princessAlert.SetActive(true);
        yield return new WaitForSeconds(0.9f);
        characters[2].transform.localScale = new Vector2(1f, 1f);
        yield return new WaitForSeconds(0.35f);
        yield return StartCoroutine(Jump(characters[2].transform));
        yield return new WaitForSeconds(0.2f);
        yield return StartCoroutine(Jump(characters[2].transform));
        yield return new WaitForSeconds(1f);
        for (int i = 0; i < characters.Length; i++)
        {
            yield return new WaitForSeconds(0.3f);
            characters[i].transform.localScale = new Vector2(-1f, 1f);
        }
        yield return new WaitForSeconds(1f);
        princessAlert.SetActive(false);
        yield return new WaitForSeconds(1f);
        princessBallon.SetActive(true);
        randmarkSpriteRenderer.sprite = randmarkSprites[0];
        randmarkSpriteRenderer.gameObject.SetActive(true);
        yield return new WaitForSeconds(0.5f);
        characters[2].transform.localScale = new Vector2(1f, 1f);
        yield return new WaitForSeconds(0.5f);
        characters[2].transform.localScale = new Vector2(-1f, 1f);
        yield return new WaitForSeconds(0.5f);
        characters[2].transform.localScale = new Vector2(1f, 1f);
        yield return new WaitForSeconds(0.5f);
        characters[1].transform.localScale = new Vector2(1f, 1f);
        yield return new WaitForSeconds(0.5f);
        characters[1].transform.localScale = new Vector2(-1f, 1f);
        yield return new WaitForSeconds(0.5f);
        characters[1].transform.localScale = new Vector2(1f, 1f);
        yield return new WaitForSeconds(0.5f);
        characters[1].transform.localScale = new Vector2(-1f, 1f);
        yield return new WaitForSeconds(0.5f);
        characters[2].transform.localScale = new Vector2(-1f, 1f);
        yield return new WaitForSeconds(0.5f);
        princessBallon.SetActive(false);
        princessBallon.SetActive(true);
        randmarkSpriteRenderer.sprite = randmarkSprites[1];
        yield return new WaitForSeconds(2f);
        princessBallon.SetActive(false);
        princessBallon.SetActive(true);
        randmarkSpriteRenderer.sprite = randmarkSprites[2];
        yield return new WaitForSeconds(0.4f);
        // These jumps are not awaited, so all three characters hop at once. In the second round
        // character 0 gets two overlapping jumps, both starting from the same captured position.
        StartCoroutine(Jump(characters[0].transform));
        StartCoroutine(Jump(characters[1].transform));
        StartCoroutine(Jump(characters[2].transform));
        yield return new WaitForSeconds(0.4f);
        StartCoroutine(Jump(characters[0].transform));
        StartCoroutine(Jump(characters[1].transform));
        StartCoroutine(Jump(characters[2].transform));
        StartCoroutine(Jump(characters[0].transform));
        yield return new WaitForSeconds(1.2f);
        princessBallon.SetActive(false);
        characters[2].transform.localScale = new Vector2(1f, 1f);
        yield return new WaitForSeconds(0.3f);
        yield return StartCoroutine(Jump(characters[2].transform));
        yield return new WaitForSeconds(0.1f);
        yield return StartCoroutine(Jump(characters[2].transform));
        yield return new WaitForSeconds(0.4f);
        characters[1].transform.localScale = new Vector2(1f, 1f);
        yield return new WaitForSeconds(0.3f);
        yield return StartCoroutine(Jump(characters[1].transform));
        yield return new WaitForSeconds(0.5f);
        yield return StartCoroutine(Jump(characters[0].transform));
        yield return new WaitForSeconds(0.6f);
        characters[0].transform.localScale = new Vector2(1f, 1f);
        yield return new WaitForSeconds(1f);

        // The sign of the princess's x scale flips while its size stays 0.218733. She then moves
        // to x -10 over 15 seconds without being awaited.
        princessTransform.localScale = new Vector2(-0.218733f, 0.218733f);

        yield return new WaitForSeconds(0.4f);
        StartCoroutine(Move(princessTransform, new Vector2(-10f, -0.731f), 15f));
        yield return new WaitForSeconds(0.3f);
        for (int i = 0; i < characters.Length; ++i)
        {
            characters[i].Play("DigMove");
        }
        StartCoroutine(Move(characterSet.transform, new Vector3(0.328f, -0.731f, 0), 0.4f));
        yield return new WaitForSeconds(0.25f);
        yield return StartCoroutine(Jump(characters[0].transform));
        characters[1].Stop();
        characters[1].transform.eulerAngles = Vector3.zero;
        characters[2].Stop();
        characters[2].transform.eulerAngles = Vector3.zero;
        // Down drops the character toward y -10 at 13.5 units per second, alongside the next
        // steps.
        StartCoroutine(Down(characters[0].transform, -10f, 13f));
        yield return new WaitForSeconds(0.35f);
        StartCoroutine(Move(characterSet.transform, new Vector3(0.483f, -0.731f, 0), 0.4f));
        yield return new WaitForSeconds(0.25f);
        yield return StartCoroutine(Jump(characters[1].transform));
        characters[2].Stop();
        characters[2].transform.eulerAngles = Vector3.zero;
        StartCoroutine(Down(characters[1].transform, -10f, 13f));
        yield return new WaitForSeconds(0.3f);
        // lastCharacterRenderer switches to winkSprite[0], and after the focus clip to
        // winkSprite[1].
        lastCharacterRenderer.sprite = winkSprite[0];
        yield return new WaitForSeconds(0.6f);
        focusAnimation.transform.position = new Vector3(1.61f, -3.86f, .09f);
        focusAnimation.Play("SmallFocus");
        yield return new WaitForSeconds(0.9f);
        lastCharacterRenderer.sprite = winkSprite[1];
        yield return new WaitForSeconds(1f);
        gameEndMask.Play("alphaOn2.0");
        yield return new WaitForSeconds(2f);
        // Play next music
        AudioManager.Instance.ingameBgmObject.Set(AudioManager.Instance.endingBgm, true, 0.1f, 1.0f, true).SetPriority(0);
        AudioManager.Instance.Play(true);
        AudioManager.Instance.fadeBGM(0.7f);
        endingObject.SetActive(true);

        // The ending image stays for 15 s and then fades. Three seconds later scene 0 is loaded
        // with Application.LoadLevel.
        yield return new WaitForSeconds(15f);
        endingObject.GetComponent<SpriteFade>().playFade(false);
        AudioManager.Instance.fadeBGM(0.1f);
        yield return new WaitForSeconds(3f);
        Application.LoadLevel(0);
    }

    IEnumerator Down(Transform target, float yPos, float speed)
    {
        // Moves target down in local space at speed plus 0.5 units per second, 13.5 for speed 13.
        // The loop stops as soon as y comes within 0.5 of yPos, and that step is not written. The
        // last position written is therefore still more than 0.5 above yPos. The loop ends only if
        // moving down brings y into that band, so the target must start above yPos.
        Vector3 position = target.localPosition;
        speed += 0.5f;
        while (true)
        {
            position.y -= Time.deltaTime * speed;
            if (Math.Abs(position.y - yPos) <= 0.5f) break;
            target.localPosition = position;
            yield return null;
        }
    }

    IEnumerator Move(Transform target, Vector3 destPos, float elapsed)
    {
        // Moves target linearly to destPos over elapsed seconds, advancing by Time.deltaTime /
        // elapsed each frame. destPos is set exactly one frame after progress reaches 1. With
        // elapsed 1.5 at 60 frames per second, progress grows about 0.011 a frame, about 90 frames
        // in all.
        Vector3 startPos = target.position;
        Vector3 dist = destPos - startPos;
        target.localPosition = startPos;
        float per = 0;
        while (per < 1.0f)
        {
            yield return null;
            per += Time.deltaTime / elapsed;
            target.localPosition = startPos + (dist * per);
        }
        yield return null;
        target.localPosition = destPos;
    }

    IEnumerator Jump(Transform target)
    {
        // Lifts target along JumpCurve over 0.2 s. Each frame adds JumpCurve(progress) × 0.75 to
        // the starting local y, so a curve peak of 1 lifts 0.75. One frame after progress reaches
        // 1 the start position is restored exactly.
        float per = 0.0f;
        Vector3 position = target.localPosition;

        while (per < 1.0f)
        {
            yield return null;
            per += Time.deltaTime / 0.2f;
            target.localPosition = position + new Vector3(0, JumpCurve.Evaluate(per) * 0.75f, 0);
        }
        yield return null;
        target.localPosition = position;
    }

    IEnumerator SavePrincess()
    {
        // Completion scene for stage 4. It sets GameManager.isNewVersion and the unlock flags and
        // saves first. The characters stay hidden while the princess rises for one second; then
        // she smiles and the victory walk and jump play. It adds the Princess achievement and
        // after 1.5 s calls endScreenUI.Set. Unlike the other scenes it does not start
        // StageUnlocked.
        GameManager.isNewVersion = true;
        GameManager.unlockedStages[GameManager.stage - 1] = true;
        GameManager.unlockedStage = GameManager.stage;
        GameManager.Instance.SaveData();
        m_GameManager.ShowBanner(false);
        m_CharacterInstance.transform.localPosition = new Vector3(0.768f, -3.85f, 0f);
        for (int i = 0; i < 3; i++)
        {
            m_CharacterInstance.characters[i].gameObject.SetActive(false);
        }
        princess.gameObject.SetActive(true);
        princess.animation.Play("PrincessRise");
        yield return new WaitForSeconds(1f);
        HideItem();
        AudioManager.Instance.fadeBGM(0.1f);
        AudioManager.Instance.PlaySFX(AudioManager.SFXType.BuildComplete);
        princess.animation.Stop();
        Princess.Instance.Smile();

        for (int i = 0; i < 3; i++)
        {
            m_CharacterInstance.characters[i].gameObject.SetActive(true);
            m_CharacterInstance.characters[i].cachedSpriteAnimation.Stop(CharacterAnimation.AnimationState.Stop);
        }

        HideCharacterStaminas();

        for (int i = 0; i < m_CharacterInstance.characters.Length; i++)
        {
            m_CharacterInstance.characters[i].characterImage.animation.Play("WalkIn");
        }
        m_CharacterInstance.animation.Play("VictoryWalkIn");

        yield return new WaitForSeconds(1f);

        for (int i = 0; i < 3; i++)
        {
            m_CharacterInstance.characters[i].characterImage.animation.Stop("WalkIn");
            m_CharacterInstance.characters[i].characterImage.transform.eulerAngles = Vector3.zero;
            m_CharacterInstance.characters[i].cachedSpriteAnimation.Play(CharacterAnimation.AnimationState.Jump);
        }
        m_CharacterInstance.animation.Play("Victory");
        GameCenterManager.Increment(GameCenterManager.AchievementName.Princess, 1);
        yield return new WaitForSeconds(1.5f);

        endScreenUI.Set();
    }

    IEnumerator buildCompleteRandmark()
    {
        // Completion scene for stages 5 up to maxStages minus one. It unlocks and saves, plays the
        // victory walk-in and jump, and after two seconds starts StageUnlocked by name with the
        // next stage number.
        GameManager.unlockedStages[GameManager.stage - 1] = true;
        GameManager.unlockedStage = GameManager.stage;
        GameManager.Instance.SaveData();
        m_GameManager.ShowBanner(false);
        m_CharacterInstance.transform.localPosition = new Vector3(0.768f, -3.85f, 0f);
        for (int i = 0; i < 3; i++)
        {
            m_CharacterInstance.characters[i].gameObject.SetActive(false);
        }

        AudioManager.Instance.fadeBGM(0.1f);
        AudioManager.Instance.PlaySFX(AudioManager.SFXType.BuildComplete);
        HideItem();

        for (int i = 0; i < 3; i++)
        {
            m_CharacterInstance.characters[i].gameObject.SetActive(true);
            m_CharacterInstance.characters[i].cachedSpriteAnimation.Stop(CharacterAnimation.AnimationState.Stop);
        }

        HideCharacterStaminas();

        for (int i = 0; i < m_CharacterInstance.characters.Length; i++)
        {
            m_CharacterInstance.characters[i].characterImage.animation.Play("WalkIn");
        }
        m_CharacterInstance.animation.Play("VictoryWalkIn");

        yield return new WaitForSeconds(1f);

        for (int i = 0; i < 3; i++)
        {
            m_CharacterInstance.characters[i].characterImage.animation.Stop("WalkIn");
            m_CharacterInstance.characters[i].characterImage.transform.eulerAngles = Vector3.zero;
            m_CharacterInstance.characters[i].cachedSpriteAnimation.Play(CharacterAnimation.AnimationState.Jump);
        }
        m_CharacterInstance.animation.Play("Victory");

        yield return new WaitForSeconds(2f);

        StartCoroutine("StageUnlocked", GameManager.stage + 1);
    }

    public void DisplayCharacterStaminas()
    {
        for (int i = 0; i < characterStaminas.Length; i++)
        {
            characterStaminas[i].gameObject.SetActive(true);
        }
    }

    public void HideCharacterStaminas()
    {
        for (int i = 0; i < characterStaminas.Length; i++)
        {
            characterStaminas[i].gameObject.SetActive(false);
        }
    }

    public void SetStageMenuDisableBlock()
    {
        // Chooses each stage's map sprite from its saved floor count and the previous stage's
        // unlockedStages entry. Exactly 5 floors picks stageSprites[2]. Fewer floors pick
        // stageSprites[0] for the first stage, or for a later stage whose previous entry is set. A
        // later stage with 0 floors and an unset previous entry picks stageSprites[1]. Any other
        // combination keeps the current sprite. Floors 5, 3, 0 with only the first entry set give
        // sprites 2, 0, 1.
        for (int i = 0; i < stageDisableBlocks.Length; i++)
        {
            if (i == 0)
            {
                if (GameManager.stageFloors[i] == 5)
                {
                    stageDisableBlocks[i].sprite = stageSprites[2];
                }
                else if (GameManager.stageFloors[i] < 5)
                {
                    stageDisableBlocks[i].sprite = stageSprites[0];
                }
            }
            else
            {
                if (GameManager.stageFloors[i] == 5)
                {
                    stageDisableBlocks[i].sprite = stageSprites[2];
                }
                else if (GameManager.stageFloors[i] < 5 && GameManager.unlockedStages[i - 1])
                {
                    stageDisableBlocks[i].sprite = stageSprites[0];
                }
                else if (GameManager.stageFloors[i] == 0 && !GameManager.unlockedStages[i - 1])
                {
                    stageDisableBlocks[i].sprite = stageSprites[1];
                }
            }
        }
    }

    public IEnumerator MapDialogEnable()
    {
        // Shows the map dialog for three seconds, plays its close clip and hides it half a second
        // later. OpenStage stops it by name, which affects only runs started with the string
        // overload of StartCoroutine.
        mapDialogObject.SetActive(true);
        mapDialogAnimation.Play("OpenMapDialog");
        yield return new WaitForSeconds(3f);
        mapDialogAnimation.Play("CloseMapDialog");
        yield return new WaitForSeconds(.5f);
        mapDialogObject.SetActive(false);
    }

    IEnumerator EnterStage()
    {
        // Moves on to the next stage after the unlocked screen. It blocks input, hides the
        // unlocked and end screens and the princess, and builds the new house from floor 0. It
        // restores the HUD that IsFinished hid and lifts the background while the mask fades out.
        // After 1.5 s the coins, sun and scene objects return and the characters walk in. After
        // one more second items and stage bonus are set, the characters are reset and allowed to
        // wander, and Home is restored and saved.
        m_GameManager.currentPlayType = GameManager.PlayType.Block;
        int enteringStage = GameManager.stage + 1;

        unlockedScreen.gameObject.SetActive(false);
        endScreenUI.Unset();
        princess.gameObject.SetActive(false);

        GameManager.stage = enteringStage;
        HouseManager.Instance.MakeHouse(enteringStage, 0, false);
        m_GameManager.BuildFloor(0);
        ThemeManager.Instance.Set();

        SetHouseMenu();
        SetStage();
        // stageBonus is indexed by stage minus one, so stages beyond its length get no bonus
        // setup.
        if (enteringStage - 1 < stageBonus.Length)
        {
            stageBonus[enteringStage - 1].isBonus = false;
            stageBonus[enteringStage - 1].Set();
        }
        // Index enteringStage minus two is the stage just left: entering stage 5 marks index 3 and
        // sets unlockedStage to 4.
        GameManager.unlockedStages[enteringStage - 2] = true;
        GameManager.unlockedStage = enteringStage - 1;
        m_GameManager.SetItemEffect();

        day.gameObject.SetActive(true);
        anvil.gameObject.SetActive(true);
        digSign.gameObject.SetActive(true);
        stageText.gameObject.SetActive(true);
        gemUI.gameObject.SetActive(true);
        stageUI.gameObject.SetActive(true);
        achievementButton.SetActive(true);
        settingsButton.SetActive(true);
        itemCollectionButton.SetActive(true);
        petButton.SetActive(true);
        shopButton.SetActive(true);
        // z returns to 0, undoing the z of 10 set by IsFinished.
        coinUI.transform.position = new Vector3(coinUI.transform.position.x, coinUI.transform.position.y, 0f);
        stageBonusUI.transform.localPosition = new Vector3(stageBonusUI.transform.localPosition.x, stageBonusUI.transform.localPosition.y, 0f);
        ShowQuickButton();
        ShowBonusCoinStore();
        SetPanel();
  

        gameEndMask.Stop();
        gameEndMask.Play("alphaOff2.0");
        BackgroundRise();
        yield return new WaitForSeconds(1.5f);
        CoinManager.Instance.ShowCoins();
        sun.gameObject.SetActive(true);
        MainObjectManager.instance.setObjectsPosition(true);

        for (int i = 0; i < 3; i++)
        {
            m_CharacterInstance.characters[i].gameObject.SetActive(true);
            m_CharacterInstance.characters[i].transform.eulerAngles = Vector3.zero;
            // Characters are placed by Id at x = 1.6 − 0.8 × Id: Id 0 at 1.6, Id 1 at 0.8 and Id 2
            // at 0.
            m_CharacterInstance.characters[i].transform.localPosition = new Vector3(1.6f - (0.8f * m_CharacterInstance.characters[i].Id), 0f, 0f);
        }

        HideCharacterStaminas();

        for (int i = 0; i < 3; i++)
        {
            m_CharacterInstance.characters[i].cachedSpriteAnimation.Stop(CharacterAnimation.AnimationState.Stop);
        }

        for (int i = 0; i < m_CharacterInstance.characters.Length; i++)
        {
            m_CharacterInstance.characters[i].characterImage.animation.Play("WalkIn");
        }
        m_CharacterInstance.animation.Play("CharacterWalkIn");

        yield return new WaitForSeconds(1f);
        // Items are set after the walk-in, when GameManager.stage already holds the new stage.
        SetItem();
        for (int i = 0; i < m_CharacterInstance.characters.Length; i++)
        {
            m_CharacterInstance.characters[i].characterImage.animation.Stop("WalkIn");
            m_CharacterInstance.characters[i].characterImage.transform.eulerAngles = Vector3.zero;
        }
        if (GameManager.stage - 1 < stageBonus.Length)
        {
            stageBonus[GameManager.stage - 1].Set();
        }
        isFinished = false;


        m_CharacterInstance.characters[0].Reset();
        m_CharacterInstance.characters[1].Reset();
        m_CharacterInstance.characters[2].Reset();

        m_CharacterInstance.isMoveAround = true;

        m_GameManager.currentPlayType = GameManager.PlayType.Home;
        m_GameManager.SaveData();
    }

    public void HideStageButton()
    {
        stageButton.gameObject.SetActive(false);
    }

    public void ShowStageButton()
    {
        stageButton.gameObject.SetActive(true);
    }

    public void SetItem()
    {
        // Shows the current stage's item only while that stage is not yet marked in
        // unlockedStages. At or past maxStages, or once the stage is marked, all items are hidden.
        // Stage 3 unmarked shows itemTransform[2] alone. During the tutorial nothing changes.
        if (!m_TutorialInstance.isPlay)
        {
            if (GameManager.stage >= GameManager.maxStages)
            {
                for (int i = 0; i < itemTransform.Length; i++)
                {
                    itemTransform[i].gameObject.SetActive(false);
                }
            }
            else
            {
                for (int i = 0; i < itemTransform.Length; i++)
                {
                    if (!GameManager.unlockedStages[GameManager.stage - 1])
                    {
                        itemTransform[i].gameObject.SetActive(GameManager.stage == i + 1);
                    }
                    else
                    {
                        itemTransform[i].gameObject.SetActive(false);
                    }
                }
            }
        }
    }

    public void HideItem()
    {
        for (int i = 0; i < itemTransform.Length; i++)
        {
            itemTransform[i].gameObject.SetActive(false);
        }
    }

    public void HideItemInfo()
    {
        // Collapses the first three info panels to scale zero and stops their animations, then
        // clears isItemInfoOpen. itemInfoNum keeps its value.
        for (int i = 0; i < 3; i++)
        {
            itemInfos[i].localScale = Vector3.zero;
            itemInfos[i].animation.Stop();
        }
        isItemInfoOpen = false;
    }
    public void HideDayText()
    {
        dayText.gameObject.SetActive(false);
    }
    public void ShowDayText()
    {
        dayText.gameObject.SetActive(true);
    }
    public void OpenItemInfo(int item)
    {
        // Sets neither isItemInfoOpen nor itemInfoNum, although Update's Escape handling and
        // CloseItemInfo read both.
        blackScreen.SetActive(true);
        itemInfos[item].animation.Play("OpenItemInfo");
        m_GameManager.currentPlayType = GameManager.PlayType.UI;
    }

    public void CloseItemInfo(int item)
    {
        // The panel closed is itemInfos[item], but the icon whose sorting order returns to 4 and
        // whose Float clip restarts is itemTransform[itemInfoNum]. The two match only when callers
        // keep itemInfoNum equal to item, as Update does.
        blackScreen.SetActive(false);
        itemInfos[item].animation.Play("CloseItemInfo");
        itemTransform[itemInfoNum].GetComponent<UIButtonForItemInfo>().itemSprite.renderer.sortingOrder = 4;
        itemTransform[itemInfoNum].animation.Play("Float");
        if (!isReward)
        {
            m_GameManager.currentPlayType = GameManager.PlayType.Home;
        }
    }




    public void OpenSettings()
    {
        settings.animation.Play("OpenSettings");
        // On the main screen settings use blackScreen3, elsewhere blackScreen. This check has to
        // run before the play type switches to UI. The version label reads text id 0.
        if (m_GameManager.currentPlayType == GameManager.PlayType.Main)
        {
            blackScreen3.SetActive(true);
        }
        else
        {
            blackScreen.SetActive(true);
        }
        m_GameManager.currentPlayType = GameManager.PlayType.UI;
        textversionId.text = "Version :" + I18NTexts.Get(0);


    }

    public void CloseSettings()
    {
        settings.animation.Play("CloseSettings");

        // Turns off both overlays, whichever was used.
        blackScreen3.SetActive(false);
        blackScreen.SetActive(false);
        // Once the game has started it goes through Block to MakeHome, which sets Home unless a
        // reward is running. Before the game starts it returns to Main.
        if (m_GameManager.isGameStarted)
        {
            m_GameManager.currentPlayType = GameManager.PlayType.Block;
            if (!isReward)
            {
                MakeHome();
            }
        }
        else
        {
            m_GameManager.currentPlayType = GameManager.PlayType.Main;
        }
    }

    public void OpenShop()
    {
        if (!isShopOpen)
        {
            shopSupportOn.animation.Play("OpenShop");
            // The label shows Exchange() truncated to an int and formatted by ChangeCoin.
            exchangeCrystal.text = GameManager.ChangeCoin((int)Exchange());
            blackScreen.SetActive(true);
            isShopOpen = true;
            m_GameManager.currentPlayType = GameManager.PlayType.UI;
        }
    }

    public float Exchange()
    {
        // With n = unlockedStage + 1, the formula n^4 × n × 150 × adjustment / n reduces to n^4 ×
        // 150 × adjustment, then doubled. adjustment is 15 up to n = 4 and 55 above. n = 3 gives
        // 81 × 150 × 15 × 2 = 364500, and n = 5 gives 625 × 150 × 55 × 2 = 10312500. n = 1 and n =
        // 2 are fixed at 100000 and 200000.
        float unlockedStageCalc = GameManager.unlockedStage;
        unlockedStageCalc++;
        int adjustment = unlockedStageCalc > 4 ? 55 : 15;
        float exchange = Mathf.Pow(unlockedStageCalc,4f)* unlockedStageCalc * 150 * adjustment / unlockedStageCalc;
        exchange *= 2;
        if (unlockedStageCalc == 1)
        {
            exchange = 100000;
        }
        else if (unlockedStageCalc == 2)
        {
            exchange = 200000;
        }
        return exchange;
    }

    public void CloseShop()
    {
        // Acts only after OpenShop; otherwise the call does nothing, including the return to Home.
        if (isShopOpen)
        {
            shopSupportOn.animation.Play("CloseShop");
            blackScreen.SetActive(false);
            isShopOpen = false;
            if (!isReward)
            {
                MakeHome();
            }
        }
    }

    public void OpenPurchaseWindow()
    {
        // Dims with blackScreen but leaves the play type as it was. Opening and closing are both
        // guarded by isPurchaseOpen.
        if (!isPurchaseOpen)
        {
            purchaseWindow.animation.Play("OpenPurchaseWindow");
            blackScreen.SetActive(true);
            isPurchaseOpen = true;
        }
    }

    public void ClosePurchaseWindow()
    {
        if (isPurchaseOpen)
        {
            purchaseWindow.animation.Play("ClosePurchaseWindow");
            blackScreen.SetActive(false);
            isPurchaseOpen = false;
        }
    }

    public void OpenBook()
    {
        if (!isBook)
        {
            // The book and pet panels reuse the clip names OpenShop and CloseShop on their own
            // Animation components.
            bookUI.animation.Play("OpenShop");
            blackScreen.SetActive(true);
            isBook = true;
            m_GameManager.currentPlayType = GameManager.PlayType.UI;
        }
    }

    public void CloseBook()
    {
        if (isBook)
        {
            bookUI.animation.Play("CloseShop");
            blackScreen.SetActive(false);
            isBook = false;
            if (!isReward)
            {
                MakeHome();
            }
        }
    }

    public void OpenPetMenu()
    {
        if (!isPet)
        {
            petUI.animation.Play("OpenShop");
            blackScreen.SetActive(true);
            isPet = true;
            m_GameManager.currentPlayType = GameManager.PlayType.UI;
        }
    }

    public void ClosePetMenu()
    {
        if (isPet)
        {
            petUI.animation.Play("CloseShop");
            blackScreen.SetActive(false);
            isPet = false;
            if (!isReward)
            {
                MakeHome();
            }
            // PetManager.SetPet runs after each actual close, after the play type has been
            // handled.
            PetManager.Instance.SetPet();
        }
    }

    public void RewardCoin()
    {
        // Starts the ad coin reward. The coin is shown, audio is muted through AudioManager when
        // the Music preference is 0, and isReward is set so that closing panels keeps UI. Reward
        // is started by name.
        rewardCoin.SetActive(true);
        if (PlayerPrefs.GetInt("Music", 1) == 0)
        {
            AudioManager.Instance.Mute(true, true);
        }
		isReward = true;
        GameManager.Instance.currentPlayType = GameManager.PlayType.UI;
        StartCoroutine("Reward");
    }

	/// <summary>
	/// rewardType selects the reward: 0 gives coins with the ad thanks text, 1 gives coins with
	/// the offer text, and 2 gives crystals. Other values show the thanks panel but grant nothing.
	/// </summary>
	public void RewardOfferwallCoin(int count, int rewardType = 0)
	{
        // An open shop is closed first. CloseShop acts only if OpenShop opened it, and since
        // isReward is not set yet it may run MakeHome; the UI assignment below overrides that.
        if (Instance.isShop)
        {
            Instance.CloseShop();
            Instance.isShop = false;
        }
        if (PlayerPrefs.GetInt("Music", 1) == 0)
        {
            AudioManager.Instance.Mute(true, true);
        }
		isReward = true;
		GameManager.Instance.currentPlayType = GameManager.PlayType.UI;
		// Started by reference rather than by name, so StopCoroutine with a string does not reach
		// it.
		StartCoroutine(_RewardOfferwallCoin(count, rewardType));
	}

	IEnumerator _RewardOfferwallCoin(int count, int rewardType)
    {
        // Grants count coins or crystals with the thanks panel. If the UI play type is active, the
        // first open panel in the Escape order is closed; the language setter and credits are not
        // checked. The sequence takes about 2.8 s: 0.5 s, a 0.5 s lead-in, the 1.1 s clip, 0.2 s
        // and a final 0.5 s. Then Home is restored and isReward cleared.
        if (m_GameManager.currentPlayType == GameManager.PlayType.UI)
        {
            if (isSetting)
            {
                CloseSettings();
                isSetting = false;
            }
            else if (isStageMenu)
            {
                CloseStage();
                isStageMenu = false;
            }
            else if (isBuildHouse)
            {
                CloseHouseMenu();
                isBuildHouse = false;
            }
            else if (isShop)
            {
                CloseShop();
                isShop = false;
            }
            else if (isBook)
            {
                CloseBook();
                isBook = false;
            }
            else if (isPet)
            {
                ClosePetMenu();
                isPet = false;
            }
            else if (isUpgrade)
            {
                CloseUpgrade();
                isUpgrade = false;
            }
            else if (isTip)
            {
                CloseGoldHelpInfo();
                isTip = false;
            }
            else if (isItemInfoOpen)
            {
                CloseItemInfo(itemInfoNum);
                itemInfoNum = 0;
                isItemInfoOpen = false;
            }
             else if (isQuit)
                {
                    CloseQuit();
                }
                else if (isPromotion)
                {
                    ClosePromotion();
                }
                else if (isSavingPage)
                {
                    CloseSavingCoinPage();
                }
                else if (isDoubleCoinUI)
                {
                    CloseDoubleCoinUI();
                }
            
        }
        yield return new WaitForEndOfFrame();
        // CloseUpgrade, CloseHouseMenu, CloseSavingCoinPage and CloseDoubleCoinUI set the play
        // type regardless of isReward. After the frame ends, UI is therefore forced again.
        GameManager.Instance.currentPlayType = GameManager.PlayType.UI;
        yield return new WaitForSeconds(0.5f);

        blackScreen.SetActive(true);

        // The count is shown as plain digits, while Reward formats its amount through ChangeCoin.
        thanksRewardCoinText.text = count.ToString();
        thanksAdsText.SetActive(true);
        thanksAdsText.animation.Play("OpenRewardAds");
        switch (rewardType)
        {
            case 0:
                rewardCoin.SetActive(true);
                thanksAdsText.GetComponent<TextMesh>().text = I18NTexts.Get(619);
                rewardRenderer.sprite = rewardSprite[0];
                yield return new WaitForSeconds(0.5f);
                rewardCoin.animation.Play("RewardCoin");
                yield return new WaitForSeconds(1.1f);
            
                AudioManager.Instance.PlaySFX(AudioManager.SFXType.TouchCoinMulti);

                // Gold is added after the coin clip. Then every gold-dependent display is
                // refreshed: total, upgrade alerts, anvil alert and the quick button, which
                // unmasks if the new total covers its option.
                GameManager.gold += count;
                SetCoin(GameManager.gold);
                Instance.checkUpgradeCoin();
                Instance.checkAvilAlter();
                Instance.EnableQuickButton();
                GameManager.Instance.SaveData();
                yield return new WaitForSeconds(0.2f);
                rewardCoin.SetActive(false);
                break;
            case 1:
                rewardCoin.SetActive(true);
                thanksAdsText.GetComponent<TextMesh>().text = I18NTexts.Get(637);
                rewardRenderer.sprite = rewardSprite[0];
                yield return new WaitForSeconds(0.5f);
                rewardCoin.animation.Play("RewardCoin");
                yield return new WaitForSeconds(1.1f);
                AudioManager.Instance.PlaySFX(AudioManager.SFXType.TouchCoinMulti);

                GameManager.gold += count;
                SetCoin(GameManager.gold);
                Instance.checkUpgradeCoin();
                Instance.checkAvilAlter();
                Instance.EnableQuickButton();
                GameManager.Instance.SaveData();
                yield return new WaitForSeconds(0.2f);
                rewardCoin.SetActive(false);
                break;
            case 2:
                rewardCrystal.SetActive(true);
                thanksAdsText.GetComponent<TextMesh>().text = I18NTexts.Get(637);
                rewardRenderer.sprite = rewardSprite[1];
                yield return new WaitForSeconds(0.5f);
                rewardCrystal.animation.Play("RewardCoin");
                yield return new WaitForSeconds(1.1f);

                AudioManager.Instance.PlaySFX(AudioManager.SFXType.TouchCrystalMulti);

                GameManager.crystal += count;
                SetCrystal(GameManager.crystal);
                Instance.checkAvilAlter();
                GameManager.Instance.SaveData();
                yield return new WaitForSeconds(0.2f);
                rewardCrystal.SetActive(false);
                break;
        }
        yield return new WaitForSeconds(0.5f);
        blackScreen.SetActive(false);
        thanksAdsText.SetActive(false);
        GameManager.Instance.currentPlayType = GameManager.PlayType.Home;
        isReward = false;
    }


    IEnumerator Reward()
    {
        // Grants the ad coin reward from CharacterManager.AdRewardCalc, truncated to an int, with
        // the same closing and timing pattern as the offerwall reward. This close chain has no
        // book or pet branch, so those panels stay open.
        if (m_GameManager.currentPlayType == GameManager.PlayType.UI)
        {
            if (isSetting)
            {
                CloseSettings();
                isSetting = false;
            }
            else if (isStageMenu)
            {
                CloseStage();
                isStageMenu = false;
            }
            else if (isBuildHouse)
            {
                CloseHouseMenu();
                isBuildHouse = false;
            }
            else if (isShop)
            {
                CloseShop();
                isShop = false;
            }
            else if (isUpgrade)
            {
                CloseUpgrade();
                isUpgrade = false;
            }
            else if (isTip)
            {
                CloseGoldHelpInfo();
                isTip = false;
            }
            else if (isItemInfoOpen)
            {
                CloseItemInfo(itemInfoNum);
                itemInfoNum = 0;
                isItemInfoOpen = false;
            }
            else if (isQuit)
            {
                CloseQuit();
            }
            
            else if (isPromotion)
            {
                ClosePromotion();
            }
            else if (isSavingPage)
            {
                CloseSavingCoinPage();
            }
            else if (isDoubleCoinUI)
            {
                CloseDoubleCoinUI();
            }
        }
        yield return new WaitForEndOfFrame();
        // UI is forced again for the same reason as in _RewardOfferwallCoin.
        GameManager.Instance.currentPlayType = GameManager.PlayType.UI;
        yield return new WaitForSeconds(0.5f);

        blackScreen.SetActive(true);
        float rewardCalc = CharacterManager.Instance.AdRewardCalc();
        thanksRewardCoinText.text = GameManager.ChangeCoin((int)rewardCalc);
        thanksAdsText.SetActive(true);
        thanksAdsText.animation.Play("OpenRewardAds");
        thanksAdsText.GetComponent<TextMesh>().text = I18NTexts.Get(619);
        rewardRenderer.sprite = rewardSprite[0];
        yield return new WaitForSeconds(0.5f);
        rewardCoin.animation.Play("RewardCoin");
        yield return new WaitForSeconds(1.1f);
        
        AudioManager.Instance.PlaySFX(AudioManager.SFXType.TouchCoinMulti);

        GameManager.gold += (int)rewardCalc;
        SetCoin(GameManager.gold);
        GameManager.Instance.SaveData();
        yield return new WaitForSeconds(0.2f);
        rewardCoin.SetActive(false);
        yield return new WaitForSeconds(0.5f);
        blackScreen.SetActive(false);
        thanksAdsText.SetActive(false);
        GameManager.Instance.SaveData();
        // Counts the view in the AdsWatchCount preference, which starts from 0 when unset, before
        // Home is restored and isReward cleared.
        PlayerPrefs.SetInt("AdsWatchCount", PlayerPrefs.GetInt("AdsWatchCount") + 1);
        GameManager.Instance.currentPlayType = GameManager.PlayType.Home;
        isReward = false;
    }

    IEnumerator NoReward()
    {
        // Shows the no-coin message for 2.3 s, with the same panel closing and forced UI, then
        // returns to Home. isReward is not touched.
        if (m_GameManager.currentPlayType == GameManager.PlayType.UI)
        {
            if (isSetting)
            {
                CloseSettings();
                isSetting = false;
            }
            else if (isStageMenu)
            {
                CloseStage();
                isStageMenu = false;
            }
            else if (isBuildHouse)
            {
                CloseHouseMenu();
                isBuildHouse = false;
            }
            else if (isShop)
            {
                CloseShop();
                isShop = false;
            }
            else if (isUpgrade)
            {
                CloseUpgrade();
                isUpgrade = false;
            }
            else if (isTip)
            {
                CloseGoldHelpInfo();
                isTip = false;
            }
            else if (isItemInfoOpen)
            {
                CloseItemInfo(itemInfoNum);
                itemInfoNum = 0;
                isItemInfoOpen = false;
            }
            else if (isQuit)
            {
                CloseQuit();
            }
            else if (isPromotion)
            {
                ClosePromotion();
            }
            else if (isSavingPage)
            {
                CloseSavingCoinPage();
            }
            else if (isDoubleCoinUI)
            {
                CloseDoubleCoinUI();
			}
        }
        yield return new WaitForEndOfFrame();
        GameManager.Instance.currentPlayType = GameManager.PlayType.UI;
        yield return new WaitForSeconds(0.5f);

        blackScreen.SetActive(true);
        noCoinText.SetActive(true);
        noCoinText.animation.Play("OpenRewardAds");
        yield return new WaitForSeconds(2.3f);
        blackScreen.SetActive(false);
        noCoinText.SetActive(false);
        GameManager.Instance.currentPlayType = GameManager.PlayType.Home;
    }

    public void HideBonusCoinStore()
    {
        bonusCoinUI.gameObject.SetActive(false);
    }

    public void HideSettings()
    {
        // Hides the settings, item collection and pet buttons together; ShowSettings restores the
        // same three.
        settingsButton.SetActive(false);
        itemCollectionButton.SetActive(false);
        petButton.SetActive(false);
    }

    public void ShowSettings()
    {
        settingsButton.SetActive(true);
        itemCollectionButton.SetActive(true);
        petButton.SetActive(true);
    }

    public void HideAchievement()
    {
        achievementButton.SetActive(false);
    }

    public void ShowBonusCoinStore()
    {
        bonusCoinUI.gameObject.SetActive(true);
    }

    public void ShowAchievement()
    {
        achievementButton.SetActive(true);
    }

    public void ShowPause()
    {
        pauseButton.SetActive(true);
    }

    public void HidePause()
    {
        pauseButton.SetActive(false);
    }

    public void HideShop()
    {
        shopButton.SetActive(false);
    }

    public void ShowShop()
    {
        shopButton.SetActive(true);
    }

    public void SetAdsText()
    {
        // Shows noAdsText only while ads are not removed. It never hides the text; HideAdsText
        // does that.
        if (!m_GameManager.isAdRemoved)
        {
            noAdsText.SetActive(true);
        }
    }

    public void HideAdsText()
    {
        noAdsText.SetActive(false);
    }
}
