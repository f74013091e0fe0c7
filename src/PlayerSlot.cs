/*
 * Shows the player's name, medals, gems, level and an XP fill bar, and keeps them current through
 * PlayerData events. Currency and player events are subscribed only while the object is enabled,
 * but the profile picture event stays from Start until destroy. UpdateXp starts a one-second
 * animation that Update advances through AnimationFill. The bar's fill comes from mLastPlayerXP,
 * not the stored XP, so that the animation can move the bar gradually. Level costs follow a base
 * and coefficient read from TitleData.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using System.Collections.Generic;

public class PlayerSlot : MonoBehaviour
{
	//	Configuration
	public TextMeshProUGUI	PlayerName, Medals, Gems, LevelText;
	public List<int>		XpNeeded;

	public Image ProfilePic = null;

	//	Internal implementation
	
	private static PlayerSlot	sInstance;
	public static PlayerSlot Get
	{
		get { return sInstance; }
	}
	private Image		mXp;
	private bool		mShowXpAnim	= false;
	private PlayerData	mPlayerData;
	private const float TIME_ANIM_FILL	= 1.0f;

	private float	mXpTotalAdded;
	private float	mLastPlayerXP;
	private float	mCurrentTimer;
	private float	mDeltaXp;

	private void Awake()
	{
		sInstance	= this;
		// Needs a child at index 2 that has its own child at index 2 with an Image, or mXp stays
		// null and every fill update throws.
		mXp			= transform.GetChild(2).GetChild(2).GetComponent<Image>();
		mPlayerData	= PlayerData.Get;
		PlayerName.text = mPlayerData.Name;
	}

	private void OnEnable()
	{
		Medals.text			= mPlayerData.Currencies.Medals.ToString();
		Gems.text			= mPlayerData.Currencies.Gems.ToString();
		mLastPlayerXP		= mPlayerData.StatsData.XP;
		ShowLevel();

		// These handlers are removed again in OnDisable, so a disabled slot ignores updates and
		// picks up current values when it is enabled again.
		PlayerData.Get.PlayerUpdated += PlayerUpdated;
		PlayerData.Get.MedalsUpdated += MedalsUpdated;
		PlayerData.Get.GemsUpdated += GemsUpdated;
	}

	private void OnDisable()
	{
		PlayerData.Get.PlayerUpdated -= PlayerUpdated;
		PlayerData.Get.MedalsUpdated -= MedalsUpdated;
		PlayerData.Get.GemsUpdated -= GemsUpdated;
	}

	private void Start()
	{
		SetProfilePic();
		PlayerData.Get.ProfilePicReady += PlayerProfilePicReady;
	}

	private void OnDestroy()
	{
		PlayerData.Get.ProfilePicReady -= PlayerProfilePicReady;
	}

    private void Update()
    {
        if (mShowXpAnim)
        {
            mShowXpAnim = AnimationFill();
        }
    }

    public void UpdateXp()
    {
        // The gain is measured from the last XP the bar showed, so calling this again during an
        // animation restarts it from the partly filled value.
        mXpTotalAdded	= mPlayerData.StatsData.XP - mLastPlayerXP;
        mShowXpAnim		= true;
        mCurrentTimer	= 0.0f;
        mDeltaXp		= 0.0f;
    }

    public void UpdateVisualLevel()
    {
        mLastPlayerXP	= mPlayerData.StatsData.XP;
        ShowLevel();
    }

    private void PlayerUpdated()
    {
        mLastPlayerXP		= mPlayerData.StatsData.XP;
        PlayerName.text		= mPlayerData.Name;
        ShowLevel();
    }

    private void MedalsUpdated(int count, bool directSet)
    {
        Medals.text = mPlayerData.Currencies.Medals.ToString();
    }

    private void GemsUpdated(int count, bool directSet)
    {
        Gems.text = mPlayerData.Currencies.Gems.ToString();
    }

	private void PlayerProfilePicReady()
	{
		SetProfilePic();
	}

	private void SetProfilePic()
	{
		ProfilePic.sprite = PlayerData.Get.ProfilePic;
	}

    private void ShowLevel()
    {
		int level = GetLevel();
        LevelText.text = level.ToString();
		// The computed level is written back into the player's stats before the fill uses it, so
		// the bar divides by the cost of the next level.
		PlayerData.Get.StatsData.Level = level;
		mXp.fillAmount = GetCurrentXP() / GetExperienceForLevel(mPlayerData.StatsData.Level + 1);
    }

    public bool CheckForLevelUp()
    {
        // A stored level of zero never counts as a level-up.
        if( mPlayerData.StatsData.Level > 0 && GetCurrentXP() >= GetExperienceForLevel(mPlayerData.StatsData.Level + 1) )
        {
            return true;
        }
        return false;
    }
	public int GetLevel()
	{
		int experience = mPlayerData.StatsData.XP;
		int level;

		level = 0;
		// Subtracts each level's cost while the XP left is zero or more, so a partly earned level
		// counts. With base 100 and coeff 0, XP 150 pays 100 for level 2 and then goes negative on
		// 250, giving level 2. XP of zero or less gives level 1.
		while (experience >= 0)
		{
			level++;
			experience -= GetExperienceForLevel(level+1);
		}
		if (level == 0)
			return 1;
		return level;
	}

	public int GetExperienceForLevel(int level)
	{
		if (level <= 1)
		{
			return 0;
		}
		int xpBase	= TitleData.Get.ScoreXP.XPBase;
        float xpCoeff = TitleData.Get.ScoreXP.XPCoeff;
        int l		= level - 1;
        // The middle term uses integer division before the float coefficient is applied. Example
        // with base 100 and coeff 0.5 at level 3, so l is 2: 200 + 2*1*100/4 (50) - 100*0.5*1 (50)
        // gives 200.
        return ((int)(xpBase * l + l * (l-1) * xpBase / 4 - xpBase * xpCoeff * (l - 1)));
	}

	public int GetTotalExperienceForLevel(int level)
	{
		int total	= 0;

		// Level 1 adds nothing. With base 100 and coeff 0, level 3 gives 0 + 100 + 250 = 350.
		for(int i=1; i<=level; i++)
		{
			total += GetExperienceForLevel(i);
		}
		return total;
	}
	private float GetCurrentXP()
	{
		float previousLevelXP	= GetTotalExperienceForLevel(mPlayerData.StatsData.Level);
		return mLastPlayerXP - previousLevelXP;
	}

	private bool AnimationFill()
    {
        mCurrentTimer += Time.deltaTime;
        // The timer is clamped so the final frame adds exactly the full gain and never overshoots.
        if( mCurrentTimer >= TIME_ANIM_FILL )
        {
            mCurrentTimer = TIME_ANIM_FILL;
        }
        // Only the change since the last frame is added to mLastPlayerXP. With a gain of 200, a
        // timer at 0.5 gives 100 in total.
        float xpAdded	= mXpTotalAdded * mCurrentTimer/TIME_ANIM_FILL;
        float delta		= xpAdded - mDeltaXp;

        mDeltaXp		= xpAdded;
        mLastPlayerXP	+= delta;
        mXp.fillAmount	= GetCurrentXP() / GetExperienceForLevel(mPlayerData.StatsData.Level + 1);
        if( mCurrentTimer >= TIME_ANIM_FILL )
        {
            // When the timer ends, the value snaps to the stored XP to remove rounding drift, and
            // returning false stops Update from animating.
            mLastPlayerXP = mPlayerData.StatsData.XP;
            return false;
        }
        return true;  
    }
}
