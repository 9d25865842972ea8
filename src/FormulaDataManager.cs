/*
 * Holds every persistent game number and the upgrade formulas. Each property reads and writes
 * PlayerPrefs directly with no in-memory copy, so values survive restarts and every read goes to
 * storage. Levels U1 to U4 default to 1, and money and best score are stored as truncated
 * whole-number strings. The lookup methods turn a level into an upgrade value (getUpgradeValue) or
 * a displayed effect (getDescriptionValue), and the idle earnings rate is derived from the U4
 * effect.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class FormulaDataManager
{
    private static FormulaDataManager Instance;

    /// <summary>
    /// Created eagerly through the private constructor, so the instance exists before any
    /// MonoBehaviour uses it.
    /// </summary>
    public static FormulaDataManager instance = new FormulaDataManager();
    FormulaDataManager()
    {

    }

    public double getMoneyFromMemory()
    {
        return MONEY;
    }

    public void saveMoneyToMemory(double amount)
    {
        MONEY = amount;
    }
	
    public double getIdleWinningMultiplier()
    {
        // 0.000277… is 1/3600. A U4 effect of 180 (level 1 or 2) therefore yields 0.05, and
        // GameManager multiplies that by elapsed seconds, so one hour gives 180.
        return ((0.0002777777777777778 * getDescriptionValue(4)));
    }

    // type is 1,2,3,4 for U1,U2,U3,U4
    public double getUpgradeValue(int type)
    {
        // An unknown type keeps level 1 and so returns 200.
        int _level = 1;
        switch (type)
        {
            case 1:
                _level = U1_LEVEL;
                break;
            case 2:
                _level = U2_LEVEL;
                break;
            case 3:
                _level = U3_LEVEL;
                break;
            case 4:
                _level = U4_LEVEL;
                break;
        }
        // A table covers levels 1 to 20. From level 21 up the value grows by 206 per level from
        // 2914, so 21 gives 3120 and 22 gives 3326.
        switch (_level)
        {
            case 1:
                return 200;
            case 2:
                return 232;
            case 3:
                return 269;
            case 4:
                return 312;
            case 5:
                return 362;
            case 6:
                return 420;
            case 7:
                return 487;
            case 8:
                return 565;
            case 9:
                return 655;
            case 10:
                return 760;
            case 11:
                return 882;
            case 12:
                return 1023;
            case 13:
                return 1187;
            case 14:
                return 1377;
            case 15:
                return 1597;
            case 16:
                return 1853;
            case 17:
                return 2149;
            case 18:
                return 2493;
            case 19:
                return 2892;
            case 20:
                return 2914;
        }
        return 206 * (_level - 20) + 2914;
    }

    // type is 1,2,3,4 for U1,U2,U3,U4
    public double getDescriptionValue(int type)
    {
        List<int> _rememberList = new List<int>()
        {
            17,
            25,
            55,
            40,
            42,
            13,
            47,
            57,
            37,
            53,
            49,
            33,
            12,
            34,
            0
        };

        // Types up to 3 give level × 10; 0 or a negative type reads as level 1. Any other type
        // uses U4_LEVEL whatever its value.
        if (type <= 3)
        {
            return getUpgradeLevel(type) * 10;
        }
        else
        {
            switch (U4_LEVEL)
            {
                case 1:
                    return 180;
                case 2:
                    return 180;
                case 3:
                    return 240;
                case 4:
                    return 300;
                case 5:
                    return 360;
                case 6:
                    return 420;
                case 7:
                    return 480;
                case 8:
                    return 540;
                case 9:
                    return 600;
                case 10:
                    return 720;
                case 11:
                    return 840;
                case 12:
                    return 1020;
                case 13:
                    return 1140;
                case 14:
                    return 1320;
                case 15:
                    return 1560;
                case 16:
                    return 1800;
                case 17:
                    return 2100;
                case 18:
                    return 2460;
                case 19:
                    return 2880;
                case 20:
                    return 2980;
                case 21:
                    return 3120;
            }

            // Past level 21 the value is getUpgradeValue(4) minus an offset from the list, rounded
            // down to tens. Example at level 22: 22 % 15 = 7 picks 57, and integer 57 / 10 + 1 = 6
            // gives an offset of 60. Then truncate((3326 − 60) / 10) × 10 = 3260.
            double _offsetBaseValue = (_rememberList[U4_LEVEL % _rememberList.Count] / 10 + 1) * 10;

            return System.Math.Truncate((getUpgradeValue(4) - _offsetBaseValue) / 10) * 10;
        }
    }

    public int getUpgradeLevel(int type)
    {
        switch (type)
        {
            case 1:
                return U1_LEVEL;
            case 2:
                return U2_LEVEL;
            case 3:
                return U3_LEVEL;
            case 4:
                return U4_LEVEL;
        }
        // An unknown type reads as level 1.
        return 1;
    }

    /// <summary>
    /// Increments the stored level for types 1 to 4; other types change nothing, and no money is
    /// deducted here.
    /// </summary>
    public void updateLevel(int type)
    {
        switch (type)
        {
            case 1:
                U1_LEVEL++;
                break;
            case 2:
                U2_LEVEL++;
                break;
            case 3:
                U3_LEVEL++;
                break;
            case 4:
                U4_LEVEL++;
                break;
        }
    }

    public double getNextDistanceForTarget()
    {
        // Returns the next multiple of 500 strictly above the best score: 0 gives 500, 1234 gives
        // 1500, and exactly 1000 gives 1500.
        int _level = (int)(BEST_SCORE / 500f);
        return (_level + 1) * 500;
    }

    #region Settings

    public double MONEY
    {
        get
        {
            return double.Parse(PlayerPrefs.GetString("MONEY", "0"));
        }
        set
        {
            // Fractions are dropped on save, so 99.9 is stored as 99.
            PlayerPrefs.SetString("MONEY", System.Math.Truncate(value).ToString());
        }
    }

    public double BEST_SCORE
    {
        get
        {
            return double.Parse(PlayerPrefs.GetString("BEST_SCORE", "0"));
        }
        set
        {
            PlayerPrefs.SetString("BEST_SCORE", System.Math.Truncate(value).ToString());
        }
    }

    public int U1_LEVEL
    {
        get
        {
            return PlayerPrefs.GetInt("U1_LEVEL", 1);
        }
        set
        {
            PlayerPrefs.SetInt("U1_LEVEL", value);
        }
    }

    public int U2_LEVEL
    {
        get
        {
            return PlayerPrefs.GetInt("U2_LEVEL", 1);
        }
        set
        {
            PlayerPrefs.SetInt("U2_LEVEL", value);
        }
    }

    public int U3_LEVEL
    {
        get
        {
            return PlayerPrefs.GetInt("U3_LEVEL", 1);
        }
        set
        {
            PlayerPrefs.SetInt("U3_LEVEL", value);
        }
    }
    public int U4_LEVEL
    {
        get
        {
            return PlayerPrefs.GetInt("U4_LEVEL", 1);
        }
        set
        {
            PlayerPrefs.SetInt("U4_LEVEL", value);
        }

    }

    #endregion
}
