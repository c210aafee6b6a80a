/*
 * Displays an invitation to a custom two-player game taken from a chat thread message and lets the
 * player answer it. Init fills in the date and the localized text and toggles the buttons. Accept
 * and Reject both send a reply signal to the game hub; once that completes, they remove the
 * persisted notification and destroy this entry. Accepting also plays the loading and menu
 * transitions in sequence and then opens the game through the menu screen manager. Init has to run
 * first, because both answers read the cached invite.
 */
using System;
using Assets._GarvoVoLibs.Net.Net;
using garvoVo.BaseLogic.BaseModel;
using garvoVo.BaseLogic.garvoVoMessaging;
using garvoVo.BaseLogic.garvoVoMessaging.Signals;
using garvoVo.BaseLogic.garvoVoMessaging.Signals.Chat;
using garvoVo.BaseLogic.garvoVoMessaging.Signals.Matchmaking;
using garvoVo.BaseLogic.Profile;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;
using Social = Assets._GarvoVoLibs.Net.Net.Social;

public class GameInviteNotificationBase<TGame, TPlayer, TStatistics> : MonoBehaviour
    where TGame : IBaseGame<TGame, TPlayer, TStatistics>
    where TPlayer : IBasePlayer<TPlayer, TStatistics>
    where TStatistics : IGameStatistics
{
    public Text ContentText;
    public Text DateTimeText;

    [SerializeField]
    public Button AcceptButton;
    [SerializeField]
    public Button RejectButton;

    [NonSerialized]
    private NotifyCustomTwoPlayerGameCreated customgamemessage;
    private ChatThreadMessage message;
    public void Init(ChatThreadMessage m, bool showbuttons)
    {
        AcceptButton.gameObject.SetActive(showbuttons);
        RejectButton.gameObject.SetActive(showbuttons);


        message = m;
        DateTimeText.text = message.TimeUTC.ToLongDateString();

        // The notification is cast with as, so a message carrying a different notification type
        // leaves customgamemessage null.
        customgamemessage = message.Notification as NotifyCustomTwoPlayerGameCreated;
        // The localized template receives the creator name as argument 0 and the localized game
        // prefix as argument 1.
        ContentText.text = string.Format(ScriptLocalization.Get("GameInviteNotification"), customgamemessage.CreatorName, ScriptLocalization.Get(customgamemessage.GamePrefix));
    }

    public void Accept()
    {
        MessageManager.GameHub.CustomGameReply(new CustomGameReplySignal(true, customgamemessage.GameId)).Done(
            signal =>
                {
                    Social.RemovePersistedNotification(new RemovePersistedNotificationSignal(customgamemessage.MessageID, customgamemessage.CreatorID)).Done(
                        _ => Destroy(gameObject));

                    // The transition chain starts as soon as the reply completes and does not wait
                    // for the notification removal.
                    zfMonoBehaviourSingleton<zfTransitionQueueManager>.Instance.Play("ToLoadingScreen", () =>
                    {
                        zfMonoBehaviourSingleton<zfTransitionQueueManager>.Instance.Play("MenuStart", () =>
                        {
                            MenuScreenManagerBase<TGame, TPlayer, TStatistics>.Instance.RunningClicked(customgamemessage.GameId);
                        });
                    });
                });
    }

    public void Reject()
    {
        MessageManager.GameHub.CustomGameReply(new CustomGameReplySignal(false, customgamemessage.GameId)).Done(
            signal =>
            {
                Social.RemovePersistedNotification(new RemovePersistedNotificationSignal(customgamemessage.MessageID, customgamemessage.CreatorID)).Done(
                    _ => Destroy(gameObject));
            });
    }
}
