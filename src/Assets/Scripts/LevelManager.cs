/*
 * Tracks ad pacing for three game types and the timed unlock state of 23 named stickers, through a
 * lazily created singleton. Each isShow…AD method counts calls and returns true on every third. A
 * sticker is unlocked by calling Setcurrentsticker and then SetStickerUnlock, which stores
 * DateTime.Now as a string both in PlayerPrefs and in the Allsticker cache. A sticker counts as
 * unlocked while less than one whole day has passed since that time. isStickerLock reads
 * PlayerPrefs directly. GetSticker reads the cache, which holds empty strings until initialized
 * loads the saved values.
 */
using System;
using System.Collections.Generic;
using UnityEngine;



public class LevelManager
{

    /// <summary>
    /// Call counters for the ad checks, each cycling through 0, 1 and 2.
    /// </summary>
    private int cardGameNum = 0;
    private int puzzleGameNum = 0;
    private int colorgameNum = 0;
    /// <summary>
    /// Sticker that SetStickerUnlock will act on; callers set it with Setcurrentsticker first.
    /// </summary>
    private string currentsticker= string.Empty;

    private static LevelManager _instance;
    public static LevelManager instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new LevelManager();
            }
            return _instance;
        }

    }


    /// <summary>
    /// In-memory copy of each sticker's unlock time string, where an empty string means no unlock
    /// has been recorded.
    /// </summary>
    Dictionary<string, string> Allsticker;


    /// <summary>
    /// Fills the cache with the 23 known sticker names and empty values. Saved times are loaded
    /// only when initialized is called.
    /// </summary>
    public LevelManager()
    {
        Dictionary<string, string> temp = new Dictionary<string, string>();
        temp.Add("Toy_6", string.Empty);
        temp.Add("Toy_5", string.Empty);
        temp.Add("Toy_1", string.Empty);
        temp.Add("Toy_9", string.Empty);
        temp.Add("Animal_3", string.Empty);
        temp.Add("Animal_2", string.Empty);
        temp.Add("Animal_7", string.Empty);
        temp.Add("Animal_11", string.Empty);
        temp.Add("Planet_6", string.Empty);
        temp.Add("Planet_7", string.Empty);
        temp.Add("Planet_11", string.Empty);
        temp.Add("Planet_10", string.Empty);
        temp.Add("Planet_9", string.Empty);
        temp.Add("Food_11", string.Empty);
        temp.Add("Food_2", string.Empty);
        temp.Add("Food_9", string.Empty);
        temp.Add("Food_1", string.Empty);
        temp.Add("Food_3", string.Empty);
        temp.Add("Food_5", string.Empty);
        temp.Add("Dinosaur_1", string.Empty);
        temp.Add("Dinosaur_4", string.Empty);
        temp.Add("Dinosaur_2", string.Empty);
        temp.Add("Dinosaur_8", string.Empty);
        Allsticker = temp;
    }

    /// <summary>
    /// Worked example: with cardGameNum at 0, the first call returns false and leaves 1, the second
    /// returns false and leaves 2, and the third returns true and resets to 0. So every third call
    /// returns true. The puzzle and color checks below behave the same way with their own counters.
    /// </summary>
    public bool isShowcardGameAD()
    {
        if (cardGameNum < 2)
        {
            cardGameNum++;
            return false;
        }
        else {
            cardGameNum = 0;
            return true;
        }
    }

    public bool isShowpuzzleGameAD()
    {
        if (puzzleGameNum < 2)
        {
            puzzleGameNum++;
            return false;
        }
        else
        {
            puzzleGameNum = 0;
            return true;
        }
    }

    public bool isShowcolorGameAD()
    {
        if (colorgameNum < 2)
        {
            colorgameNum++;
            return false;
        }
        else
        {
            colorgameNum = 0;
            return true;
        }
    }



    public void Setcurrentsticker(string name)
    {
        currentsticker = name;
    }

    /// <summary>
    /// Clear runs before the adds because Dictionary.Add throws on a key that is already present.
    /// PlayerPrefs.GetString returns an empty string for a key never saved, which CalculateTime
    /// treats as not unlocked.
    /// </summary>
    public void initialized()
    {
        Allsticker.Clear();
        Allsticker.Add("Toy_6", PlayerPrefs.GetString("Toy_6"));
        Allsticker.Add("Toy_5", PlayerPrefs.GetString("Toy_5"));
        Allsticker.Add("Toy_1", PlayerPrefs.GetString("Toy_1"));
        Allsticker.Add("Toy_9", PlayerPrefs.GetString("Toy_9"));
        Allsticker.Add("Animal_3", PlayerPrefs.GetString("Animal_3"));
        Allsticker.Add("Animal_2", PlayerPrefs.GetString("Animal_2"));
        Allsticker.Add("Animal_7", PlayerPrefs.GetString("Animal_7"));
        Allsticker.Add("Animal_11", PlayerPrefs.GetString("Animal_11"));
        Allsticker.Add("Planet_6", PlayerPrefs.GetString("Planet_6"));
        Allsticker.Add("Planet_7", PlayerPrefs.GetString("Planet_7"));
        Allsticker.Add("Planet_11", PlayerPrefs.GetString("Planet_11"));
        Allsticker.Add("Planet_10",PlayerPrefs.GetString("Planet_10"));
        Allsticker.Add("Planet_9", PlayerPrefs.GetString("Planet_9"));
        Allsticker.Add("Food_11", PlayerPrefs.GetString("Food_11"));
        Allsticker.Add("Food_2", PlayerPrefs.GetString("Food_2"));
        Allsticker.Add("Food_9", PlayerPrefs.GetString("Food_9"));
        Allsticker.Add("Food_1", PlayerPrefs.GetString("Food_1"));
        Allsticker.Add("Food_3", PlayerPrefs.GetString("Food_3"));
        Allsticker.Add("Food_5", PlayerPrefs.GetString("Food_5"));
        Allsticker.Add("Dinosaur_1",PlayerPrefs.GetString("Dinosaur_1"));
        Allsticker.Add("Dinosaur_4",PlayerPrefs.GetString("Dinosaur_4"));
        Allsticker.Add("Dinosaur_2", PlayerPrefs.GetString("Dinosaur_2"));
        Allsticker.Add("Dinosaur_8", PlayerPrefs.GetString("Dinosaur_8"));

    }

    /// <summary>
    /// Returns true when the saved time for a known sticker is less than a day old, and false for a
    /// name not in the list. It reads PlayerPrefs on every call instead of the cache.
    /// </summary>
    public bool isStickerLock(string stickername)
    {
        switch (stickername)
        {
            case "Toy_6":
                return CalculateTime(PlayerPrefs.GetString("Toy_6"));
            case "Toy_5":
                return CalculateTime(PlayerPrefs.GetString("Toy_5"));
            case "Toy_1":
                return CalculateTime(PlayerPrefs.GetString("Toy_1"));
            case "Toy_9":
                return CalculateTime(PlayerPrefs.GetString("Toy_9"));
            case "Animal_3":
                return CalculateTime(PlayerPrefs.GetString("Animal_3"));
            case "Animal_2":
                return CalculateTime(PlayerPrefs.GetString("Animal_2"));
            case "Animal_7":
                return CalculateTime(PlayerPrefs.GetString("Animal_7"));
            case "Animal_11":
                return CalculateTime(PlayerPrefs.GetString("Animal_11"));
            case "Planet_6":
                return CalculateTime(PlayerPrefs.GetString("Planet_6"));
            case "Planet_7":
                return CalculateTime(PlayerPrefs.GetString("Planet_7"));
            case "Planet_11":
                return CalculateTime(PlayerPrefs.GetString("Planet_11"));
            case "Planet_10":
                return CalculateTime(PlayerPrefs.GetString("Planet_10"));
            case "Planet_9":
                return CalculateTime(PlayerPrefs.GetString("Planet_9"));
            case "Food_11":
                return CalculateTime(PlayerPrefs.GetString("Food_11"));
            case "Food_2":
                return CalculateTime(PlayerPrefs.GetString("Food_2"));
            case "Food_9":
                return CalculateTime(PlayerPrefs.GetString("Food_9"));
            case "Food_1":
                return CalculateTime(PlayerPrefs.GetString("Food_1"));
            case "Food_3":
                return CalculateTime(PlayerPrefs.GetString("Food_3"));
            case "Food_5":
                return CalculateTime(PlayerPrefs.GetString("Food_5"));
            case "Dinosaur_1":
                return CalculateTime(PlayerPrefs.GetString("Dinosaur_1"));
            case "Dinosaur_4":
                return CalculateTime(PlayerPrefs.GetString("Dinosaur_4"));
            case "Dinosaur_2":
                return CalculateTime(PlayerPrefs.GetString("Dinosaur_2"));
            case "Dinosaur_8":
                return CalculateTime(PlayerPrefs.GetString("Dinosaur_8"));
            default:
                return false;
        }
    }



    /// <summary>
    /// The timestamp is written with the current culture's DateTime format, and CalculateTime
    /// parses it back with the same culture.
    /// </summary>
    public void SetStickerUnlock()
    {
        switch (currentsticker)
        {
            case "Toy_6":
                PlayerPrefs.SetString("Toy_6", System.DateTime.Now.ToString());
                break;
            case "Toy_5":
                PlayerPrefs.SetString("Toy_5",System.DateTime.Now.ToString());
                break;
            case "Toy_1":
                PlayerPrefs.SetString("Toy_1", System.DateTime.Now.ToString());
                break;
            case "Toy_9":
                PlayerPrefs.SetString("Toy_9", System.DateTime.Now.ToString());
                break;
            case "Animal_3":
                PlayerPrefs.SetString("Animal_3", System.DateTime.Now.ToString());
                break;
            case "Animal_2":
                PlayerPrefs.SetString("Animal_2", System.DateTime.Now.ToString());
                break;
            case "Animal_7":
                PlayerPrefs.SetString("Animal_7", System.DateTime.Now.ToString());
                break;
            case "Animal_11":
                PlayerPrefs.SetString("Animal_11", System.DateTime.Now.ToString());
                break;
            case "Planet_6":
                PlayerPrefs.SetString("Planet_6", System.DateTime.Now.ToString());
                break;
            case "Planet_7":
                PlayerPrefs.SetString("Planet_7", System.DateTime.Now.ToString());
                break;
            case "Planet_11":
                PlayerPrefs.SetString("Planet_11", System.DateTime.Now.ToString());
                break;
            case "Planet_10":
                PlayerPrefs.SetString("Planet_10", System.DateTime.Now.ToString());
                break;
            case "Planet_9":
                PlayerPrefs.SetString("Planet_9", System.DateTime.Now.ToString());
                break;
            case "Food_11":
                PlayerPrefs.SetString("Food_11", System.DateTime.Now.ToString());
                break;
            case "Food_2":
                PlayerPrefs.SetString("Food_2", System.DateTime.Now.ToString());
                break;
            case "Food_9":
                PlayerPrefs.SetString("Food_9", System.DateTime.Now.ToString());
                break;
            case "Food_1":
                PlayerPrefs.SetString("Food_1", System.DateTime.Now.ToString());
                break;
            case "Food_3":
                PlayerPrefs.SetString("Food_3", System.DateTime.Now.ToString());
                break;
            case "Food_5":
                PlayerPrefs.SetString("Food_5", System.DateTime.Now.ToString());
                break;
            case "Dinosaur_1":
                PlayerPrefs.SetString("Dinosaur_1", System.DateTime.Now.ToString());
                break;
            case "Dinosaur_4":
                PlayerPrefs.SetString("Dinosaur_4", System.DateTime.Now.ToString());
                break;
            case "Dinosaur_2":
                PlayerPrefs.SetString("Dinosaur_2", System.DateTime.Now.ToString());
                break;
            case "Dinosaur_8":
                PlayerPrefs.SetString("Dinosaur_8", System.DateTime.Now.ToString());
                break;
            default:
                break;
        }
        // The cache is updated for any name, even one the switch ignores. An unknown
        // currentsticker adds a new cache entry that is never written to PlayerPrefs.
        Allsticker[currentsticker] = System.DateTime.Now.ToString();
    }


    /// <summary>
    /// A name not in the cache returns true. Known names go through CalculateTime, so they read as
    /// false until initialized or SetStickerUnlock has filled in a time.
    /// </summary>
    public bool GetSticker(string name)
    {
        if (Allsticker.ContainsKey(name))
        {
            return CalculateTime(Allsticker[name]);
        }
        else {
            return true;
        }
    }

   

    /// <summary>
    /// Empty means never unlocked and returns false. Otherwise TimeSpan.Days counts whole days
    /// elapsed. For example, a time stored at 10:00 still gives 0 days, and so true, at 09:59 the
    /// next day, but gives 1 and so false from 10:00 onward. A stored time later than now gives a
    /// negative count, which also returns true. A string that Convert.ToDateTime can't parse throws
    /// FormatException.
    /// </summary>
    private bool CalculateTime(string time)
    {
        if (time == string.Empty)
        {
            return false;
        }
        else {
            if ((DateTime.Now - System.Convert.ToDateTime(time)).Days < 1)
            {
                return true;

            }
            else
            {
                return false;
            }
        }
    }




}
