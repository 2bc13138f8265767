/*
 * Keeps ad-related state in PlayerPrefs: a speed-up flag, a switch for whether speed-up is
 * enabled, three per-ad counters and three saved times. Flags are stored as the ints 0 and 1, and
 * times are stored as strings. Each LoadAfterShowAdTimeN checks the matching showAdNCount to
 * decide whether a missing time may fall back to the current time. No value is cached, so every
 * read and write goes straight to PlayerPrefs.
 */
using UnityEngine;
using System;

public class AdDataController : SingletonComponent<AdDataController> {
    public bool gameSpeedUp
    {
        get
        {
            // Any stored value other than 0 reads as true; with no key, the default 0 makes this
            // false.
            if (PlayerPrefs.GetInt("GameSpeedUp", 0) == 0)
            {
                return false;
            }
            return true;
        }
        set
        {
            if (value)
            {
                PlayerPrefs.SetInt("GameSpeedUp", 1);
            }
            else
            {
                PlayerPrefs.SetInt("GameSpeedUp", 0);                
            }
        }
    }

    public bool isGameSpeedUpEnabled
    {
        get
        {
            // Unlike gameSpeedUp, the default here is 1, so speed-up counts as enabled until
            // something stores false.
            if (PlayerPrefs.GetInt("GameSpeedUpEnabled", 1) == 0)
            {
                return false;
            }
            return true;
        }
        set
        {
            if (value)
            {
                PlayerPrefs.SetInt("GameSpeedUpEnabled", 1);
            }
            else
            {
                PlayerPrefs.SetInt("GameSpeedUpEnabled", 0);                
            }
        }
    }

    public int showAd1Count
    {
        get
        {
            return PlayerPrefs.GetInt("ShowAd1Count", 0);
        }
        set
        {
            PlayerPrefs.SetInt("ShowAd1Count", value);
        }
    }
    public int showAd2Count
    {
        get
        {
            return PlayerPrefs.GetInt("ShowAd2Count", 0);
        }
        set
        {
            PlayerPrefs.SetInt("ShowAd2Count", value);
        }
    }
    public int showAd3Count
    {
        get
        {
            return PlayerPrefs.GetInt("ShowAd3Count", 0);
        }
        set
        {
            PlayerPrefs.SetInt("ShowAd3Count", value);
        }
    }

    public void SaveAfterShowAdTime1(DateTime dateTime)
    {
        // DateTime.ToString and Convert.ToDateTime both use the current culture's format, so a
        // saved time reads back only under a culture that can parse that text.
        PlayerPrefs.SetString("SaveAfterShowAdTime1", dateTime.ToString());
    }
    public DateTime LoadAfterShowAdTime1()
    {
        DateTime dateTime;
        
        // With a count of 0 or less and no saved time, the default string is the current time, so
        // the result is simply now.
        if (showAd1Count <= 0)
        {
            string str = PlayerPrefs.GetString("SaveAfterShowAdTime1", DateTime.Now.ToString());            
            dateTime = Convert.ToDateTime(str);
        }
        else
        {
            // Once the count is positive no fallback is given, so a time must have been saved
            // before the count rose; an empty string does not convert to a DateTime.
            string str = PlayerPrefs.GetString("SaveAfterShowAdTime1");            
            dateTime = Convert.ToDateTime(str);
        }
        return dateTime;
    }

    public void SaveAfterShowAdTime2(DateTime dateTime)
    {
        PlayerPrefs.SetString("SaveAfterShowAdTime2", dateTime.ToString());
    }

    public DateTime LoadAfterShowAdTime2()
    {
        DateTime dateTime;

        // Same rule as LoadAfterShowAdTime1, driven by showAd2Count.
        if (showAd2Count <= 0)
        { 
            string str = PlayerPrefs.GetString("SaveAfterShowAdTime2", DateTime.Now.ToString());
            dateTime = Convert.ToDateTime(str);
        }
        else
        {
            string str = PlayerPrefs.GetString("SaveAfterShowAdTime2");
            dateTime = Convert.ToDateTime(str);
        }
        return dateTime;
    }

    public void SaveAfterShowAdTime3(DateTime dateTime)
    {
        PlayerPrefs.SetString("SaveAfterShowAdTime3", dateTime.ToString());
    }

    public DateTime LoadAfterShowAdTime3()
    {
        DateTime dateTime;

        if (showAd3Count <= 0)
        {
            string str = PlayerPrefs.GetString("SaveAfterShowAdTime3", DateTime.Now.ToString());
            dateTime = Convert.ToDateTime(str);
        }
        else
        {
            string str = PlayerPrefs.GetString("SaveAfterShowAdTime3");
            dateTime = Convert.ToDateTime(str);
        }
        return dateTime;
    }
}
