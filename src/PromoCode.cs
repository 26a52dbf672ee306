/*
 * Shows a centred text field and an Enter button for redeeming promo codes. Each of the four
 * passwordN strings is both a code to match and the PlayerPrefs key of its own used flag, where 0
 * means unused and 1 means used. A match on an unused code adds the paired AwardN through
 * player_sc.MoneyAdd and sets the flag. Every outcome goes as a text message to a
 * PromoEnterPassword method on InpManager.
 */
using System;
using UnityEngine;

[Serializable]
public class PromoCode : MonoBehaviour
{
    public GUIStyle GUistyle;
    public sc_player player_sc;
    public Transform InpManager;
    public string Code;
    public string password1;
    public string password2;
    public string password3;
    public string password4;
    public int Award1;
    public int Award2;
    public int Award3;
    public int Award4;

    public PromoCode()
    {
        this.Code = string.Empty;
    }

    public virtual void Start()
    {
        // On the first run "startNewGame" is missing or 0, so it becomes 1 and all four flags are
        // set to 0; each code can then be redeemed once until PlayerPrefs are cleared.
        if (!PlayerPrefs.HasKey("startNewGame"))
        {
            PlayerPrefs.SetInt("startNewGame", 0);
        }
        if (PlayerPrefs.GetInt("startNewGame") == 0)
        {
            PlayerPrefs.SetInt("startNewGame", 1);
            PlayerPrefs.SetInt(this.password1, 0);
            PlayerPrefs.SetInt(this.password2, 0);
            PlayerPrefs.SetInt(this.password3, 0);
            PlayerPrefs.SetInt(this.password4, 0);
        }
        // A password whose key is still missing starts as unused.
        if (!PlayerPrefs.HasKey(this.password1))
        {
            PlayerPrefs.SetInt(this.password1, 0);
        }
        if (!PlayerPrefs.HasKey(this.password2))
        {
            PlayerPrefs.SetInt(this.password2, 0);
        }
        if (!PlayerPrefs.HasKey(this.password3))
        {
            PlayerPrefs.SetInt(this.password3, 0);
        }
        if (!PlayerPrefs.HasKey(this.password4))
        {
            PlayerPrefs.SetInt(this.password4, 0);
        }
    }

    public virtual void OnGUI()
    {
        // TextField returns the edited text, so writing it back to Code on each OnGUI call is what
        // keeps typed input. On a 1920x1080 screen the field spans x 760 to 1160 and y 510 to 570,
        // and the button sits right under it at y 570 to 620.
        this.Code = GUI.TextField(new Rect(Screen.width / 2 - 200,
                              Screen.height / 2 - 30, 400, 60), this.Code, this.GUistyle);
        if (GUI.Button(new Rect(Screen.width / 2 - 150,
                        Screen.height / 2 + 30, 300, 50), "Enter"))
        {
            // Codes are tried from 1 to 4 with case-sensitive string equality, so if two passwords
            // hold the same text only the earlier one can ever match.
            if (this.Code == this.password1)
            {
                // Money is added before the flag becomes 1; entering the same code again later
                // gives "Promo already used!".
                if (PlayerPrefs.GetInt(this.password1) == 0)
                {
                    this.player_sc.MoneyAdd(this.Award1);
                    PlayerPrefs.SetInt(this.password1, 1);
                    this.InpManager.SendMessage("PromoEnterPassword", "Promo Correct!");
                }
                else
                {
                    this.InpManager.SendMessage("PromoEnterPassword", "Promo already used!");
                }
            }
            else if (this.Code == this.password2)
            {
                if (PlayerPrefs.GetInt(this.password2) == 0)
                {
                    this.player_sc.MoneyAdd(this.Award2);
                    PlayerPrefs.SetInt(this.password2, 1);
                    this.InpManager.SendMessage("PromoEnterPassword", "Promo Correct!");
                }
                else
                {
                    this.InpManager.SendMessage("PromoEnterPassword", "Promo already used!");
                }
            }
            else if (this.Code == this.password3)
            {
                if (PlayerPrefs.GetInt(this.password3) == 0)
                {
                    this.player_sc.MoneyAdd(this.Award3);
                    PlayerPrefs.SetInt(this.password3, 1);
                    this.InpManager.SendMessage("PromoEnterPassword", "Promo Correct!");
                }
                else
                {
                    this.InpManager.SendMessage("PromoEnterPassword", "Promo already used!");
                }
            }
            else if (this.Code == this.password4)
            {
                if (PlayerPrefs.GetInt(this.password4) == 0)
                {
                    this.player_sc.MoneyAdd(this.Award4);
                    PlayerPrefs.SetInt(this.password4, 1);
                    this.InpManager.SendMessage("PromoEnterPassword", "Promo Correct!");
                }
                else
                {
                    this.InpManager.SendMessage("PromoEnterPassword", "Promo already used!");
                }
            }
            else
            {
                this.InpManager.SendMessage("PromoEnterPassword", "Promo Incorrect!");
            }
        }
    }
}
