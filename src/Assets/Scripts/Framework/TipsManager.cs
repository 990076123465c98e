/*
 * Keeps in-memory counters and one-shot flags that decide whether a help tip should appear for
 * each mini-game and level. It is a lazily created singleton, so every caller shares the same
 * state for the life of the process. Nothing here writes the values to storage, so they start
 * fresh on each launch. Each Get…Tip method shown returns true for the first three calls and false
 * after that. Each Getlevel… method and GetmainTip returns true only on its first call. The
 * isshowTips switch is kept apart and is read through GetisShowTips; the per-tip getters don't
 * consult it.
 */
using UnityEngine;

public class TipsManager {

    /// <summary>
    /// Per-game counters start at 0 and count how many times the matching getter has answered true;
    /// the getters stop raising them at 3.
    /// </summary>
    private int stickerTip;
    private int colorTip;
    private int cardgameTip;
    private int drivegameTip;
    private int snowgameTip;
    private int transportgameTip;
    private int colorPullTip;
    private int stickerPullTip;
    private int traingameTip;

    /// <summary>
    /// Global tip switch, on by default and changed only through SetisShowTips.
    /// </summary>
    private bool isshowTips = true;

    /// <summary>
    /// One-shot flag for GetmainTip: true until that method is first called.
    /// </summary>
    private bool mainTip=true;


    /// <summary>
    /// One-shot flags, one per level: each starts true and is cleared by its getter on first read,
    /// so it reports true exactly once.
    /// </summary>
    private bool level1Transportgame = true;
    private bool level2Transportgame = true;
    private bool level3Transportgame = true;
    private bool level4Transportgame = true;
    private bool level5Transportgame = true;


    /// <summary>
    /// The fuel and coal flags work the same way, one each for levels 1 and 2.
    /// </summary>
    private bool level1fuelgame = true;
    private bool level1coalgame = true;
    private bool level2fuelgame = true;
    private bool level2coalgame = true;

    /// <summary>
    /// Machine and office flags for levels 1 and 2, each read once through its own getter.
    /// </summary>
    private bool level1securitymachine = true;
    private bool level1ticketmachine = true;
    private bool level1tickeoffice = true;

    private bool level2securitymachine = true;
    private bool level2ticketmachine = true;
    private bool level2tickeoffice = true;


    /// <summary>
    /// Train, puzzle and track flags; puzzle has levels 1 to 5, while train and track have only
    /// levels 1 and 2.
    /// </summary>
    private bool level1traingame = true;
    private bool level1puzzlegame = true;
    private bool level1trackgame = true;

    private bool level2traingame = true;
    private bool level2puzzlegame = true;
    private bool level2trackgame = true;
    private bool level3puzzlegame = true;
    private bool level4puzzlegame = true;
    private bool level5puzzlegame = true;



    /// <summary>
    /// Drive-game flags for levels 1 and 2.
    /// </summary>
    private bool level1drivegame = true;
    private bool level2drivegame = true;
    /// <summary>
    /// Backing field for the singleton, filled on the first read of instance.
    /// </summary>
    private static TipsManager _instance;
    /// <summary>
    /// The class is a plain object, not a MonoBehaviour, so the instance isn't tied to any scene
    /// and keeps its counters across scene loads.
    /// </summary>
    public static TipsManager instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new TipsManager();
            }
            return _instance;
        }

    }


    public bool GetisShowTips()
    {
        return isshowTips;
    }

    public void SetisShowTips(bool  isshow)
    {
        isshowTips = isshow;
    }


    /// <summary>
    /// Worked example: stickerTip starts at 0, and calls one to three see 0, 1 and 2, return true
    /// and leave it at 3. A fourth call sees 3 and returns false without incrementing, so the
    /// counter never grows past 3. The other counter getters below follow this pattern, each with
    /// its own field.
    /// </summary>
    public bool GetStickergameTip()
    {
        if (stickerTip < 3)
        {
            stickerTip++;
            return true;
        }
        else
        {
            return false;
        }
    }

    public bool GetcolorgameTip()
    {
        if (colorTip < 3)
        {
            colorTip++;
            return true;
        }
        else
        {
            return false;
        }
    }


    public bool GetcardgameTip()
    {
        if (cardgameTip < 3)
        {
            cardgameTip++;
            return true;
        }
        else
        {
            return false;
        }
    }

    public bool GetdrivegameTip()
    {
        if (drivegameTip < 3)
        {
            drivegameTip++;
            return true;
        }
        else
        {
            return false;
        }
    }

    public bool GetsnowgameTip()
    {
        if (snowgameTip < 3)
        {
            snowgameTip++;
            return true;
        }
        else
        {
            return false;
        }
    }

    public bool GettransportgameTip()
    {
        if (transportgameTip < 3)
        {
            transportgameTip++;
            return true;
        }
        else
        {
            return false;
        }
    }

    public bool GetcolorPullgameTip()
    {
        if (colorPullTip < 3)
        {
            colorPullTip++;
            return true;
        }
        else
        {
            return false;
        }
    }

    public bool GetstickerPullgameTip()
    {
        if (stickerPullTip < 3)
        {
            stickerPullTip++;
            return true;
        }
        else
        {
            return false;
        }
    }

    public bool GetTraingameTip()
    {
        if (traingameTip < 3)
        {
            traingameTip++;
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// One-shot pattern: the flag is cleared in the same call that returns true, so a caller that
    /// reads it and then doesn't show the tip has still used it up. The Getlevel… methods and
    /// GetmainTip below all work this way.
    /// </summary>
    public bool Getlevel1fuelgame()
    {
        if (level1fuelgame)
        {
            level1fuelgame = false;
            return true;
        }
        else {
            return false; 
        }
    }

    public bool Getlevel1coalgame()
    {
        if (level1coalgame)
        {
            level1coalgame = false;
            return true;
        }
        else
        {
            return false;
        }
    }


    public bool Getlevel2fuelgame()
    {
        if (level2fuelgame)
        {
            level2fuelgame = false;
            return true;
        }
        else
        {
            return false;
        }
    }

    public bool Getlevel2coalgame()
    {
        if (level2coalgame)
        {
            level2coalgame = false;
            return true;
        }
        else
        {
            return false;
        }
    }



    /// <summary>
    /// Transport levels 1 to 5 each have their own flag and getter.
    /// </summary>
    public bool Getlevel1Transportgame()
    {
        if (level1Transportgame)
        {
            level1Transportgame = false;
            return true;
        }
        else
        {
            return false;
        }
    }


    public bool Getlevel2Transportgame()
    {
        if (level2Transportgame)
        {
            level2Transportgame = false;
            return true;
        }
        else
        {
            return false;
        }
    }

    public bool Getlevel3Transportgame()
    {
        if (level3Transportgame)
        {
            level3Transportgame = false;
            return true;
        }
        else
        {
            return false;
        }
    }

    public bool Getlevel4Transportgame()
    {
        if (level4Transportgame)
        {
            level4Transportgame = false;
            return true;
        }
        else
        {
            return false;
        }
    }

    public bool Getlevel5Transportgame()
    {
        if (level5Transportgame)
        {
            level5Transportgame = false;
            return true;
        }
        else
        {
            return false;
        }
    }


    /// <summary>
    /// Flags for the security machine, ticket machine and ticket office are kept separately for
    /// each level.
    /// </summary>
    public bool Getlevel1securitymachine()
    {
        if (level1securitymachine)
        {
            level1securitymachine = false;
            return true;
        }
        else
        {
            return false;
        }
    }

    public bool Getlevel1ticketmachine()
    {
        if (level1ticketmachine)
        {
            level1ticketmachine = false;
            return true;
        }
        else
        {
            return false;
        }
    }

    public bool Getlevel1tickeoffice()
    {
        if (level1tickeoffice)
        {
            level1tickeoffice = false;
            return true;
        }
        else
        {
            return false;
        }
    }


    public bool Getlevel2securitymachine()
    {
        if (level2securitymachine)
        {
            level2securitymachine = false;
            return true;
        }
        else
        {
            return false;
        }
    }

    public bool Getlevel2ticketmachine()
    {
        if (level2ticketmachine)
        {
            level2ticketmachine = false;
            return true;
        }
        else
        {
            return false;
        }
    }

    public bool Getlevel2tickeoffice()
    {
        if (level2tickeoffice)
        {
            level2tickeoffice = false;
            return true;
        }
        else
        {
            return false;
        }
    }


    /// <summary>
    /// Train, puzzle and track getters for the listed levels, each reading and clearing its own
    /// flag.
    /// </summary>
    public bool Getlevel1traingame()
    {
        if (level1traingame)
        {
            level1traingame = false;
            return true;
        }
        else
        {
            return false;
        }
    }

    public bool Getlevel1puzzlegame()
    {
        if (level1puzzlegame)
        {
            level1puzzlegame = false;
            return true;
        }
        else
        {
            return false;
        }
    }

    public bool Getlevel1trackgame()
    {
        if (level1trackgame)
        {
            level1trackgame = false;
            return true;
        }
        else
        {
            return false;
        }
    }


    public bool Getlevel2traingame()
    {
        if (level2traingame)
        {
            level2traingame = false;
            return true;
        }
        else
        {
            return false;
        }
    }

    public bool Getlevel2puzzlegame()
    {
        if (level2puzzlegame)
        {
            level2puzzlegame = false;
            return true;
        }
        else
        {
            return false;
        }
    }
    public bool Getlevel3puzzlegame()
    {
        if (level3puzzlegame)
        {
            level3puzzlegame = false;
            return true;
        }
        else
        {
            return false;
        }
    }

    public bool Getlevel4puzzlegame()
    {
        if (level4puzzlegame)
        {
            level4puzzlegame = false;
            return true;
        }
        else
        {
            return false;
        }
    }

    public bool Getlevel5puzzlegame()
    {
        if (level5puzzlegame)
        {
            level5puzzlegame = false;
            return true;
        }
        else
        {
            return false;
        }
    }


    public bool Getlevel2trackgame()
    {
        if (level2trackgame)
        {
            level2trackgame = false;
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Drive-game one-shot getters for levels 1 and 2.
    /// </summary>
    public bool Getlevel1drivegame()
    {
        if (level1drivegame)
        {
            level1drivegame = false;
            return true;
        }
        else
        {
            return false;
        }
    }

    public bool Getlevel2drivegame()
    {
        if (level2drivegame)
        {
            level2drivegame = false;
            return true;
        }
        else
        {
            return false;
        }
    }


    /// <summary>
    /// Same one-shot rule as the level getters: true on the first call only.
    /// </summary>
    public bool GetmainTip()
    {
        if (mainTip)
        {
            mainTip = false;
            return true;
        }
        else
        {
            return false;
        }
    }








}
