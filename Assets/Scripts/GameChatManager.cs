/*
 * Runs the in-game chat panel. Start clears old lines and routes the input field's end-of-edit
 * event to SendChat. Setup stores the local player's name, index, ids and chat permission. AddChat
 * clones the per-seat template into the scroll content. Sent messages go to the game hub and are
 * echoed locally through AddChat without the new-message cue, while incoming ones can raise that
 * cue through NewChat until HideAnims clears it. Setup has to run before SendChat, because the
 * signal uses the stored ids.
 */
using System;
using System.Collections.Generic;
using _GarvoVoLibs;
using garvoVo.BaseLogic.garvoVoMessaging.Signals.Chat;
using UnityEngine;
using UnityEngine.Assertions.Must;
using UnityEngine.UI;

public class GameChatManager : zfMonoBehaviourSingleton<GameChatManager>
{
    public Transform ContentTransform;
    public GameChatElement Player1ChatElement;
    public GameChatElement Player2ChatElement;
    public GameChatElement Player3ChatElement;
    public GameChatElement Player4ChatElement;
    public GameChatElement Player5ChatElement;

    public InputField InputField;
    public ScrollRect ChatScrollRect;
    public Button ChatButton;
    public Image AvailableCharMessageImage;

    string localPlayerName;
    Guid localPlayerId;
    Guid gameID;
    int localPlayerIndex;
    /// <summary>
    /// Set only by Setup; while false, SendChat logs and drops the message instead of sending or
    /// echoing it.
    /// </summary>
    bool canchat;

    public bool Shown;
    
    public void Start()
    {
        Clear();

        var submitevent = new InputField.SubmitEvent();
        submitevent.AddListener(SendChat);
        InputField.onEndEdit = submitevent;
    }

    public void Setup(string localplayername, Guid gameID, int localplayerIndex, bool canchat, Guid localPlayerId)
    {
        localPlayerName = localplayername;
        this.gameID = gameID;
        localPlayerIndex = localplayerIndex;
        this.canchat = canchat;
        this.localPlayerId = localPlayerId;
    }

    public void Clear()
    {
        // Children are gathered into a list first so the content transform is not changed while it
        // is being enumerated.
        List<GameObject> children = new List<GameObject>();
        foreach (Transform child in ContentTransform)
            children.Add(child.gameObject);

        foreach (var child in children)
            Destroy(child);
        HideAnims();

    }
    

    public void AddChat(string content, int playerindex, string playername, bool shownewmessage)
    {
        // An empty message adds no line and raises no cue.
        if (content == String.Empty)
            return;

        if (shownewmessage)
            NewChat();

        GameObject go = null;
        // Seat index 0 to 4 picks the matching template, e.g. index 2 clones Player3ChatElement.
        switch (playerindex)
        {
            case 0:
                go = Instantiate(Player1ChatElement.gameObject);
                break;
            case 1:
                go = Instantiate(Player2ChatElement.gameObject);
                break;
            case 2:
                go = Instantiate(Player3ChatElement.gameObject);
                break;
            case 3:
                go = Instantiate(Player4ChatElement.gameObject);
                break;
            case 4:
                go = Instantiate(Player5ChatElement.gameObject);
                break;
            default:
                break;
        }
        go.transform.SetParent(ContentTransform);
        go.transform.localScale = new Vector3(1,1,1);
        go.transform.localPosition = new Vector3(1, 1, 1);

        go.GetComponent<GameChatElement>().Init(content, playername);

        // Normalized position (0,0) is the bottom of the scroll view, where the newest line sits.
        Run.After(0.1f, () => ChatScrollRect.normalizedPosition = new Vector2(0, 0));
    }

    public void SendChat(string content)
    {
        // This exact text opens the bug report window and is neither sent nor shown in the chat.
        if (content == "ixmetiasendbug")
        {
            zfMonoBehaviourSingleton<ReportBugManager>.Instance.Show();
            return;
        }
        if(content == String.Empty)
            return;

        // The field is cleared for any non-empty text before the permission check, so a message
        // refused because canchat is false is still wiped from the input.
        InputField.text = String.Empty;

        ChatInGameSignal convo;

        if (canchat)
        {
            convo = new ChatInGameSignal
            {
                ChatThreadMessage = new garvoVo.BaseLogic.Profile.ChatThreadMessage()
                {
                Sender = localPlayerId,
                ChatThreadId = gameID.ToString(),
                Message = content
                }, 

                GameId = gameID
            };

            MessageManager.GameHub.ChatInGame(convo);
        }
        else
        {
            Db.Log("Dont know who wants to chat");
            return;
        }

        AddChat(content, localPlayerIndex, localPlayerName, false);
    }

    public void NewChat()
    {
        // The unread cue appears only while the chat button is usable and the panel isn't shown;
        // the image and the animator are each optional.
        if (ChatButton.interactable && !Shown)
        {
            if (AvailableCharMessageImage != null)
                AvailableCharMessageImage.gameObject.SetActive(true);
            if (ChatButton.GetComponent<Animator>() != null)
                ChatButton.GetComponent<Animator>().SetBool("Running", true);
        }
    }

    public void HideAnims()
    {
        if (AvailableCharMessageImage != null)
            AvailableCharMessageImage.gameObject.SetActive(false);
        if (ChatButton.GetComponent<Animator>() != null)
            ChatButton.GetComponent<Animator>().SetBool("Running", false);
    }
}
