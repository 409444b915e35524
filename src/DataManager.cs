/*
 * Holds the player's coins, experience, level and piggy-bank coins in memory and writes each
 * change to PlayerPrefs through the property setters; Awake reloads them, with defaults for a new
 * player. Coin totals are long values stored as strings, while experience and level use
 * PlayerPrefs ints. AddExp raises experience and levels up against the per-level thresholds in
 * _expsLevel, playing a sound and raising Dele_PlayerLevelUp; changing TotalCoins raises
 * Dele_UpdateTotalCoins. Instance returns the component on the GameManager object, adding it if
 * needed, or null when that object is absent.
 */
using System;
using UnityEngine;

public class DataManager : MonoBehaviour
{
    private static DataManager instance;


    private long tatalCoins;
    private int playerExp;
    private int playerLevel;
    private long piggyBankCoins;


    /// <summary>
    /// Turns on the output of Logger.
    /// </summary>
    public bool IsLog;


    /// <summary>
    /// 数值-升级
    /// </summary>
    private int[] _expsLevel =
    {
         2000,
         4500,
         5250,
        10000,
        13500,
        12000,
        22500,
        18750,
        31500,
        42750,
        72000,
        66000,
        97500,
        90000,
        140000,
        80000,
        150000,
        120000,
       187000,
       160000,
       240000,
       192000,
       280000,
       255000,
       375000,
       375000,
       504000,
       560000,
       833000,
       600000,
       770000,
       960000,
       665000,
       880000,
       1125000,
       980000,
       1240000,
       1587000,
       1520000,
        1890000,
        2300000,
        2250000,
        2700000,
        3600000,
        3300000,
        3900000,
        4200000,
        4500000,
        5000000,
        5500000,
        6000000,
        6500000,
        7000000,
        7500000,
        8000000,
        8500000,
        9000000,
        9500000,
        10000000,
        10500000,
        11000000,
        11500000,
        12000000,
        12500000,
        13000000,
        13500000,
        14000000,
        14500000,
        15000000,
        15500000,
        16000000,
        17000000,
        18000000,
        19000000,
        20000000,
        21000000,
        22000000,
        23000000,
        24000000,
        25000000,
        26000000,
        27000000,
        28000000,
        29000000,
        30000000,
        31000000,
        32000000,
        33000000,
        34000000,
        35000000,
        36000000,
        37000000,
        38000000,
        39000000,
        40000000,
        41000000,
        42000000,
        43000000,
        44000000,
        45000000,
        46000000,
        47000000,
        48000000,
        49000000,
        50000000,
        51000000,
        51000000,
        52000000,
        53000000,
        54000000,
        55000000,
        51000000,
        52000000,
        53000000,
        54000000,
        55000000,
        56000000,
        57000000,
        58000000,
        59000000,


      
    };

    public static int[] BetsArray = {
        200, 700, 1200, 1700, 1900,
        2000, 2200, 2400, 2600, 3000,
        3200, 3500, 3700, 4000, 5000,
        6000, 7500, 8500, 10000, 11000,
        12000, 12000, 15000, 15000, 18000,
        18000, 21000, 21000, 25000, 25000,
        27000, 30000, 35000, 40000, 45000,
        50000, 60000, 70000, 80000, 90000,
        100000, 125000, 125000, 150000, 150000,
        150000, 150000, 150000, 150000, 200000,
        200000, 200000, 200000, 250000, 250000,
        250000, 300000, 300000, 300000, 400000,
        400000, 400000, 500000, 500000, 500000,
        600000, 600000, 600000, 700000, 700000,
        700000, 800000, 800000, 800000, 900000,
        900000, 900000, 1000000, 1000000, 1000000,
        1100000, 1100000, 1100000, 1200000, 1200000,
        1200000, 1300000, 1300000, 1300000, 1400000,
        1400000, 1400000, 1500000, 1500000, 1500000,
        1600000, 1600000, 1600000, 1700000, 1700000,
        1700000, 1800000, 1800000, 1800000, 1800000,
        1900000, 1900000, 1900000, 1900000, 2000000,
        2000000,
        2000000,
        2000000,
        2100000,
        2100000,
        2100000,
        2200000,
        2300000,
        2300000,
        2300000
};

    #region Event

    /// <summary>
    /// Raised after each level-up; EventHandle adds an empty handler so PlayerLevelUp can invoke it
    /// without a null check.
    /// </summary>
    public event VoidDelegate Dele_PlayerLevelUp;
    /// <summary>
    /// Raised with the new total by the TotalCoins setter.
    /// </summary>
    public event VoidDelegate<long> Dele_UpdateTotalCoins;

    private void EventHandle()
    {
        // Runs in Awake, so both events hold at least one handler from then on.
        Dele_PlayerLevelUp += EventInit;
        Dele_UpdateTotalCoins += EventInit;
    }

    private void EventInit() { }
    private void EventInit(long val) { }

    #endregion

    private void Awake()
    {
        InitData();
        EventHandle();
    }

    /// <summary>
    /// Unity creates MonoBehaviours itself; Instance gets this component through AddComponent
    /// rather than through this constructor.
    /// </summary>
    private DataManager()
    {

    }

    public static DataManager Instance()
    {
        if (!instance)
        {
            GameObject obj = GameObject.Find("GameManager");
            // Unlike AudioManager.Instance, this creates no GameManager object; callers get null
            // when it is missing.
            if (!obj) return null;
            if (obj.GetComponent<DataManager>() == null)
            {
                instance = obj.AddComponent<DataManager>();
            }

            // Reading the component back covers both a newly added and an existing component;
            // AddComponent also runs Awake, so saved data is loaded before the instance is
            // returned.
            instance = obj.GetComponent<DataManager>();
        }
        return instance;
    }


    /// <summary>
    /// 总的金币
    /// </summary>
    public long TotalCoins
    {
        set
        {
            tatalCoins = value;
            // PlayerPrefs has no 64-bit setter, so the long is saved as its decimal string and
            // parsed back with Convert.ToInt64 in InitData.
            PlayerPrefs.SetString("TotalCoins", value.ToString());
            Dele_UpdateTotalCoins(value);
        }
        get
        {
            return tatalCoins;
        }
    }



    /// <summary>
    /// 角色的经验值
    /// </summary>
    public int PlayerExp
    {
        set
        {
            playerExp = value;
            PlayerPrefs.SetInt("PlayerExp", value);
        }
        get
        {
            // At the top level the bar reads as full: the getter returns the threshold for level
            // 120 instead of the stored experience.
            if (playerLevel == maxLevel)
            {
                return ExpToLevelUp;
            }

            return playerExp;
        }
    }

    /// <summary>
    /// 角色的等级
    /// </summary>
    public int PlayerLevel
    {
        set
        {
            playerLevel = value;
            PlayerPrefs.SetInt("PlayerLevel", value);
        }
        get
        {
            return playerLevel;
        }
    }

    /// <summary>
    /// 存钱罐的金币
    /// </summary>
    public long PiggyBankCoins
    {
        set
        {
            // Clamped to PiggyBankMax: setting 1,200,000 stores 1,000,000, and the clamped value
            // is what gets saved.
            if (value > PiggyBankMax)
            {
                piggyBankCoins = PiggyBankMax;
            }
            else
            {
                piggyBankCoins = value;
            }

            PlayerPrefs.SetString("PiggyBankCoins", piggyBankCoins.ToString());
        }

        get
        {
            return piggyBankCoins;
        }
    }

    public readonly long PiggyBankMax = 1000000;

    /// <summary>
    /// 升级到下一级的经验值
    /// </summary>
    public int ExpToLevelUp
    {
        get
        {
            // _expsLevel has 120 entries, one per level from 1 to maxLevel, so level 1 needs 2000
            // and level 120 reads the last entry at index 119.
            return _expsLevel[PlayerLevel - 1];
        }
    }

    private int maxLevel = 120;

    void Update()
    {
        // Debug keys: V forces a level-up and R clears all PlayerPrefs; the in-memory fields keep
        // their values until InitData runs again.
        if (Input.GetKeyDown(KeyCode.V))
        {
            PlayerLevelUp();
        }

        if (Input.GetKeyDown(KeyCode.R))
        {
            Debug.LogError("++++++++++清除数据++++++++++");
            PlayerPrefs.DeleteAll();
        }
    }

    /// <summary>
    /// 升级
    /// </summary>
    private void PlayerLevelUp()
    {
        Logger("Level Up");



        // The setter saves the new level before listeners are notified, so handlers read the
        // updated level.
        PlayerLevel += 1;

        Dele_PlayerLevelUp();

        AudioManager.Instance().PlayEffectFromRes("Sound/Clip/levelUp", false);
    }

    /// <summary>
    /// 添加经验值
    /// </summary>
    /// <param name="exp"></param>
    public void AddExp(int exp)
    {
        //超过最高等级不进行增加
        if (PlayerLevel >= maxLevel) return;

        // Reads through the getter and writes through the setter, so the sum is saved immediately.
        PlayerExp += exp;

        // Example: at level 1 with 1500 experience, adding 800 gives 2300, which meets 2000, so
        // 300 carries over and the level becomes 2. One call raises at most one level, even when
        // the carry exceeds the next threshold.
        if (PlayerExp >= ExpToLevelUp)
        {
            // ExpToLevelUp is read before PlayerLevelUp runs, so the subtraction uses the current
            // level's threshold.
            PlayerExp = PlayerExp - ExpToLevelUp;
            PlayerLevelUp();
        }
    }

    private void InitData()
    {
        // Defaults apply only to a new player: 70000 coins, 0 experience, level 1 and an empty
        // piggy bank.
        tatalCoins = Convert.ToInt64(PlayerPrefs.GetString("TotalCoins", "70000"));
        playerExp = PlayerPrefs.GetInt("PlayerExp");
        playerLevel = PlayerPrefs.GetInt("PlayerLevel", 1);
        piggyBankCoins = Convert.ToInt64(PlayerPrefs.GetString("PiggyBankCoins", "0"));
    }

    private void Logger(string str)
    {
        if (!IsLog) return;
        Debug.Log("DataManager -> " + str);
    }
}
