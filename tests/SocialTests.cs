/*
 * Covers the rating prompt, friend avatars, picture downloads and friend request notifications.
 * The prompt is answered with MNPopup.Tap and a button index, and its effects are read from the
 * captured log and the saved cookie. Picture loading runs against a local HttpListener, so that
 * test plays frames until the images arrive. Pictures are cached in the static
 * Friend.sFriendPictures by user id, and tests fill it in advance to avoid downloads.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

public class SocialTests : SceneTest
{
    [Fact]
    public void RatingPromptAsksOnceAndOpensTheLinks()
    {
        // The prompt only prints its question, so the test matches it in the log.
        MobileNativePopup.Get.AskUsersOpinion();
        Assert.Contains("Do you like your experience", Log.ToString());

        // "Not so much" stops all prompts, then offers the feedback mail.
        MNPopup.Tap(1);
        Assert.True(DataAccess.LoadCookie().AlreadyRated);
        // After the refusal, button 0 of the follow-up dialog opens a mailto link.
        MNPopup.Tap(0);
        Assert.Contains("OpenURL: mailto:", Log.ToString());

        // Clearing the log leaves only what the next two calls print. With AlreadyRated saved,
        // neither may show a dialog.
        Log.GetStringBuilder().Clear();
        MobileNativePopup.Get.AskUsersOpinion();
        MobileNativePopup.Get.RateUs();
        Assert.DoesNotContain("Dialog", Log.ToString());

        // Rating opens the store page and is remembered; reminding is not.
        Player.MyCookieData.AlreadyRated = false;
        // Button 2 leaves AlreadyRated false. Button 0 opens the store page for BundleId and saves
        // AlreadyRated to the cookie.
        MobileNativePopup.Get.RateUs();
        MNPopup.Tap(2);
        Assert.False(Player.MyCookieData.AlreadyRated);
        MobileNativePopup.Get.RateUs();
        MNPopup.Tap(0);
        Assert.Contains("OpenURL: market://details?id=" + MobileNativePopup.Get.BundleId, Log.ToString());
        Assert.True(DataAccess.LoadCookie().AlreadyRated);
    }

    [Fact]
    public void FriendAvatarShowsPictureNameAndState()
    {
        UIAvatar avatar = Find<UIAvatar>();
        // With a sprite already cached under the user id, Init uses it without a download.
        Sprite cached = new Sprite();
        Friend.sFriendPictures["u1"] = cached;

        avatar.Init(new Friend { UserId = "u1", NameWithoutTag = "Kim", IsReady = true });
        Assert.Same(cached, avatar.Avatar.sprite);
        Assert.Equal("Kim", avatar.Tooltip.text);
        Assert.True(avatar.CheckYes.activeSelf);
        Assert.False(avatar.WaitingAnim.activeSelf);

        // The same friend again only updates the state.
        avatar.Init(new Friend { UserId = "u1", NameWithoutTag = "Other", IsReady = false });
        // Init with the same user id keeps the old name and only switches the ready tick and the
        // waiting animation.
        Assert.Equal("Kim", avatar.Tooltip.text);
        Assert.False(avatar.CheckYes.activeSelf);
        Assert.True(avatar.WaitingAnim.activeSelf);

        // Clear is expected to stop the waiting animation.
        avatar.Clear();
        Assert.False(avatar.WaitingAnim.activeSelf);

        // A group avatar waits until the friend is grouped and marks the leader.
        UIAvatar group = Named("GroupAvatar").GetComponent<UIAvatar>();
        // A leader who is not yet grouped shows the leader mark and plays the dots animation. Once
        // grouped, both are hidden.
        group.Init(new Friend { UserId = "u1", Leader = true });
        Assert.True(group.LeaderSprite.activeSelf);
        Assert.Equal("A_UI_Dots", group.WaitingAnim.GetComponentInChildren<Animator>().CurrentState);
        group.Init(new Friend { UserId = "u1", IsGrouped = true });
        Assert.False(group.WaitingAnim.activeSelf);
        Assert.False(group.LeaderSprite.activeSelf);
    }

    [Fact]
    public void FriendPicturesAreDownloadedAndCached()
    {
        // Binding to port 0 lets the system pick a free port, which the HttpListener takes once
        // the probe has stopped.
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        string server = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
        probe.Stop();

        using (HttpListener listener = new HttpListener())
        {
            listener.Prefixes.Add(server);
            listener.Start();
            string asked = null;
            // The background task answers exactly two requests, three bytes each, and records
            // their paths. A third request would get no answer.
            Task.Run(() =>
            {
                for (int i = 0; i < 2; i++)
                {
                    HttpListenerContext context = listener.GetContext();
                    asked += context.Request.Url.AbsolutePath + ";";
                    context.Response.Close(new byte[] { 1, 2, 3 }, false);
                }
            });

            // The Facebook template gets the friend's Facebook id, 42 here, in place of {0}.
            Friend.FacebookPictureUrl = server + "fb/{0}";
            UIAvatar avatar = Find<UIAvatar>();
            avatar.Init(new Friend { UserId = "u-url", ImageURL = server + "pic.png" });
            NotificationManager.Get.AddNotif(RequestEnum.FriendRequest, "u-fb", "Bob", "42", "");
            UIInfo info = Find<UIInfo>();

            // Polls up to 200 times, sleeping 10 ms and playing one frame each time, until both
            // avatars have left their defaults. The asserts then compare them with the cache
            // entries stored under each user id.
            for (int i = 0; i < 200 && (avatar.Avatar.sprite == avatar.DefaultAvatar || info.Avatar.sprite == null); i++)
            {
                Thread.Sleep(10);
                Engine.Frame(FRAME);
            }
            Assert.Contains("/pic.png;", asked);
            Assert.Contains("/fb/42;", asked);
            Assert.Same(Friend.sFriendPictures["u-url"], avatar.Avatar.sprite);
            Assert.Same(Friend.sFriendPictures["u-fb"], info.Avatar.sprite);
        }
    }

    [Fact]
    public void FriendRequestsShowTheirPanelAndAreAnswered()
    {
        UIFriendNotif notif = Find<UIFriendNotif>();
        // u8 waits in the player's request list so the test can see declining it remove it.
        Player.RequestFriends.Add(new Friend { UserId = "u8" });
        Friend.sFriendPictures["u7"] = new Sprite();

        // The fourth argument is the Facebook id. u7's picture is already cached, so no download
        // starts.
        NotificationManager.Get.AddNotif(RequestEnum.FriendRequest, "u7", "Bob", "fb7", "");
        Assert.True(notif.FriendRequest.activeSelf);
        Assert.False(notif.FriendOnline.activeSelf);
        Assert.Equal("Bob", notif.FriendRequest.GetComponent<UIInfo>().Name.text);

        // Accepting passes the id to SocialManager and disables the notification.
        notif.Accept();
        Assert.Equal("u7", SocialManager.Get.Requested[0]);
        Assert.False(notif.enabled);

        // The next request takes the notification's place.
        NotificationManager.Get.AddNotif(RequestEnum.FriendOnline, "u8", "Kim", "", "");
        Assert.True(notif.enabled);
        Assert.True(notif.FriendOnline.activeSelf);
        Assert.False(notif.FriendRequest.activeSelf);
        Assert.Equal("Kim", notif.Message.text);

        // Declining records the id, empties the request list and plays the close animation.
        notif.Decline();
        Assert.Equal("u8", SocialManager.Get.Declined[0]);
        Assert.Empty(Player.RequestFriends);
        Assert.Equal("A_UI_NotificationClose", notif.NotificationAnim.CurrentState);
    }
}
