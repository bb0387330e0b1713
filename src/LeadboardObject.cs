/*
 * Fills one leaderboard row (icon, place, name and score) each time PlayerData is assigned. If a
 * FacebookManager instance exists and the user is logged in to Facebook, a coroutine waits for the
 * data, its friend data and the friend's picture, then fills the row. Otherwise the row is filled
 * at once. In both paths, the local player's row, as judged by NetworkManager.IsYou, shows its
 * name in red.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Facebook.Unity;

public class LeadboardObject : MonoBehaviour
{
    public Image icon;
    public TextMeshProUGUI place, playerName, score;

    private LeadboardPlayerData playerData;

    public LeadboardPlayerData PlayerData
    {
        get
        {
            return playerData;
        }

        set
        {
            playerData = value;
            // The row refreshes only through this setter, so the icon and text fields must already
            // be linked. Each assignment starts a new fill.
            setupIcon();
        }
    }

    private void setupIcon()
    {
        if(FacebookManager.Instance != null && FB.IsLoggedIn)
        {
            StartCoroutine(waitForFacebookPicture());
        }
        else
        {
            setRandomFriendImage();
        }       
    }

    private IEnumerator waitForFacebookPicture() //Nastavime Facebook obrazok hraca v leaderboarde
    {
        // WaitUntil checks once per frame, so the row stays unchanged for as long as the data
        // takes to arrive.
        yield return new WaitUntil(() => PlayerData != null);
        yield return new WaitUntil(() => PlayerData.friendData != null);

        if(PlayerData.friendData.Picture == null)
        {
            // With no picture loaded, the login-success handling is run again and friend pictures
            // are requested before the wait below.
            FacebookManager.Instance.FacebookLoginSuccessful();
            FacebookManager.Instance.GetFriendsPicture();
        }

        yield return new WaitUntil(() => PlayerData.friendData.Picture != null);

        PlayerData.picture = PlayerData.friendData.Picture;
        icon.sprite = PlayerData.picture;

        place.text = string.Empty + PlayerData.position;
        playerName.text = PlayerData.Name;
        score.text = string.Empty + PlayerData.score;

        if(NetworkManager.Instance.IsYou(PlayerData.userID))
        {
            // On this path the local player is always labelled YOU, without the stored user name
            // used in the other path.
            playerName.text = "YOU";
            playerName.color = Color.red;
        }
    }

    private void setRandomFriendImage()
    {
        try
        {
            // Any failure here, such as unset PlayerData or friend data, is caught below and
            // logged rather than passed to the caller.
            place.text = PlayerData.position.ToString();
            playerName.text = PlayerData.Name;
            score.text = string.Empty + PlayerData.score;

            if (NetworkManager.Instance.IsYou(PlayerData.userID))
            {
                // The local player takes the first sprite from InitScript's list instead of a
                // Facebook picture.
                PlayerData.picture = InitScript.Instance.RandomFriendsSprites[0];

                icon.sprite = PlayerData.picture;
                string name = PlayerPrefs.GetString("UserName", string.Empty);
                if (string.IsNullOrEmpty(name))
                {
                    playerName.text = "YOU";
                }
                else
                {
                    playerName.text = name;
                }

                playerName.color = Color.red;
            }
            else
            {
                PlayerData.picture = PlayerData.friendData.Picture;

                icon.sprite = PlayerData.picture;
            }
        }
        catch(System.Exception e)
        {
            // An inner exception is logged in place of the one that wraps it.
            if(e.InnerException != null)
            {
                Debug.LogException(new System.Exception("SetRandomFriendImageException", e.InnerException));
            }
            else
            {
                Debug.LogException(new System.Exception("SetRandomFriendImageException", e));
            }
        }
    }
}
